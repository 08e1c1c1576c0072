using UnityEngine;

// the shelter's background sound while playing: a looping AudioSource on the same object
public class AtmoSoundPlayer : MonoBehaviour
{
	static AtmoSoundPlayer instance;

	AudioSource source;

	void Awake()
	{
		instance = this;
		source = GetComponent<AudioSource>();
	}

	public static void SetEnabled(bool _enabled)
	{
		if(_enabled && Options.playSounds)
			instance.source.Play();
		else
			instance.source.Stop();
	}
}
