using UnityEngine;

// the menu music: a looping AudioSource on the same object
public class MusicTheme : MonoBehaviour
{
	static MusicTheme instance;

	AudioSource source;

	void Awake()
	{
		instance = this;
		source = GetComponent<AudioSource>();
	}

	public static void Play(bool _play)
	{
		if(_play == instance.source.isPlaying)
			return;

		if(_play)
			instance.source.Play();
		else
			instance.source.Stop();
	}
}
