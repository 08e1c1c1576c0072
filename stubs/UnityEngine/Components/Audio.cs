// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: no sound is made; a source is playing for its
// clip's length of game time after Play (until Stop when looping), and what starts is written to SoundLog.
using UnityEngine.Audio;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Logarithmic
	}

	public class AudioClip : Object
	{
		// seconds; the player sets it when it makes a clip
		public float length { get; set; }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	public class AudioSource : Behaviour, IEngineTick
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public AudioMixerGroup outputAudioMixerGroup;
		public bool bypassEffects;
		public bool bypassListenerEffects;
		public bool bypassReverbZones;
		public float dopplerLevel = 1f;
		public bool ignoreListenerPause;
		public float maxDistance = 500f;
		public float minDistance = 1f;
		public float panStereo;
		public int priority = 128;
		public float reverbZoneMix = 1f;
		public AudioRolloffMode rolloffMode;
		public float spatialBlend;
		public float spread;
		// playback position in seconds
		public float time;

		bool m_Playing;

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		// as Unity: a disabled source does not play
		public void Play()
		{
			if (clip == null || !isActiveAndEnabled)
			{
				return;
			}
			m_Playing = true;
			SoundLog.Started(clip, this);
		}

		public void PlayOneShot(AudioClip _clip)
		{
			if (_clip != null && isActiveAndEnabled)
			{
				SoundLog.Started(_clip, this);
			}
		}

		public void Stop()
		{
			m_Playing = false;
			time = 0f;
		}

		void OnEnable()
		{
			if (playOnAwake)
			{
				Play();
			}
		}

		void OnDisable()
		{
			Stop();
		}

		void IEngineTick.EngineTick(float _deltaTime)
		{
			if (!m_Playing || (AudioListener.pause && !ignoreListenerPause))
			{
				return;
			}
			time += _deltaTime;
			if (clip == null || time >= clip.length)
			{
				if (loop && clip != null && clip.length > 0f)
				{
					time %= clip.length;
				}
				else
				{
					Stop();
				}
			}
		}
	}
}
