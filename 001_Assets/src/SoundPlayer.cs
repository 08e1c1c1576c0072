using UnityEngine;
using System;
using Renvefen.Framework;

[Serializable]
public class SoundEntry
{
	public ESound		sound;
	public SoundCue		cue;
}

// plays the game's sounds through the framework's SoundManager, one cue per ESound; silent while the sound option is off
public class SoundPlayer : MonoBehaviour
{
	public SoundEntry[]	sounds;

	public static SoundPlayer Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	public void Play(ESound _sound)
	{
		Play(_sound, transform.position);
	}

	public void Play(ESound _sound, string _variant)
	{
		Play(_sound);
	}

	public void Play(ESound _sound, Vector3 _pos)
	{
		if(Options.playSounds == false)
			return;

		for(int i = 0; i < sounds.Length; i++)
		{
			if(sounds[i].sound == _sound)
			{
				SoundManager.PlayOneShot(sounds[i].cue, _pos);
				return;
			}
		}
	}
}
