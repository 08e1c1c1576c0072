using UnityEngine;
using System;

[Serializable]
public class SoundEntry
{
	public ESound		sound;
	public AudioClip	clip;
}

// plays the game's sounds on its AudioSource, one clip per ESound; silent while the sound option is off
public class SoundPlayer : MonoBehaviour
{
	public SoundEntry[]	sounds;

	public static SoundPlayer Instance { get; private set; }

	AudioSource source;

	void Awake()
	{
		Instance = this;
		source = GetComponent<AudioSource>();
	}

	public void Play(ESound _sound)
	{
		if(Options.playSounds == false)
			return;

		for(int i = 0; i < sounds.Length; i++)
		{
			if(sounds[i].sound == _sound)
			{
				source.PlayOneShot(sounds[i].clip);
				return;
			}
		}
	}

	public void Play(ESound _sound, string _variant)
	{
		Play(_sound);
	}

	// the sounds are not placed in space: the position is not used
	public void Play(ESound _sound, Vector3 _pos)
	{
		Play(_sound);
	}
}
