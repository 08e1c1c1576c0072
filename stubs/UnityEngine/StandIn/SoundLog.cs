// Stand-in for the sound output: AudioSource.Play and PlayOneShot write what started playing here, and the
// player prints and clears the lines on `look`.
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
	public static class SoundLog
	{
		public static readonly List<string> lines = new List<string>();

		internal static void Started(AudioClip _clip, Component _source)
		{
			lines.Add("started playing " + _clip.name + " on " + _source.gameObject.name);
		}
	}
}
