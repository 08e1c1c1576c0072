/*
 * Runs SoundManager, SoundHandle, SoundLimit, SoundMixer and AnimatorEventReceiver under a stepped
 * player loop. Cues are built in memory, and time moves only through PlayerLoop.RunFor and
 * RunFrame. Results are read from SoundLog and from the number of live SoundInstance objects.
 * One-shots and acquired handles draw on the manager's instances, so several tests check that
 * instances come back once their clips end or they are stopped.
 */
using System.Collections.Generic;
using System.Linq;
using Renvefen.Framework;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.StandIn;
using Xunit;

namespace Tests.Framework
{
	public class SoundTests : FrameworkTest
	{
		public SoundTests()
		{
			// Every test starts with a listener at the origin; the spatial tests move it or
			// replace it.
			Obj("Listener", null, typeof(AudioListener));
		}

		// a cue of one variation
		internal static SoundCue Cue(params SoundConfig[] _configs)
		{
			return Cue(new[] { _configs });
		}

		static SoundCue Cue(SoundConfig[][] _variations)
		{
			SoundCue cue = ScriptableObject.CreateInstance<SoundCue>();
			Set(cue, "m_Variations", _variations.Select(c => new SoundCue.Variation { configs = c.ToList() }).ToList());
			return cue;
		}

		internal static AudioClip Clip(string _name, float _length)
		{
			return new AudioClip { name = _name, length = _length };
		}

		// the clips started so far, in order
		internal static string Played()
		{
			// Splits each SoundLog line on spaces and keeps its third word, which the asserts
			// compare with clip names.
			return string.Join(",", SoundLog.lines.Select(l => l.Split(' ')[2]));
		}

		static int ActiveSounds()
		{
			// Counts live SoundInstance objects, found by type name; a sound counts until it goes
			// back to the manager.
			return Object.FindObjectsOfType(FrameworkType("SoundInstance")).Length;
		}

		static SoundCue InLoopOut()
		{
			return Cue(new SoundConfig { inClip = Clip("in", 0.5f), loopClip = Clip("loop", 1f), outClip = Clip("out", 0.5f) });
		}

		[Fact]
		public void OneShotsPlayOnTheirOwnInstancesWhichReturnWhenDone()
		{
			// The second round checks that the twelve instances returned in the first round serve
			// again.
			for (int round = 0; round < 2; round++)
			{
				SoundLog.lines.Clear();
				for (int i = 0; i < 12; i++)
					SoundManager.PlayOneShot(Cue(new SoundConfig { inClip = Clip("meow" + i, 0.5f) }), Vector3.zero);
				Assert.Equal(12, SoundLog.lines.Count);
				Assert.Equal(12, ActiveSounds());
				// One second outlasts every 0.5 s clip, so all twelve instances have returned.
				PlayerLoop.RunFor(1f);
				Assert.Equal(0, ActiveSounds());
			}
		}

		// a sound switched off with its parent goes back to the manager once: two later sounds play on two instances
		[Fact]
		public void SoundSwitchedOffWithItsParentIsFreedOnce()
		{
			GameObject holder = Obj("Holder", null);
			SoundHandle handle = SoundManager.Acquire(Cue(new SoundConfig { inClip = Clip("purr", 2f) }), Vector3.zero);
			handle.SetParent(holder.transform, false);
			handle.Play();
			holder.SetActive(false);
			PlayerLoop.RunFor(0.1f);
			SoundManager.PlayOneShot(Cue(new SoundConfig { inClip = Clip("a", 1f) }), Vector3.zero);
			SoundManager.PlayOneShot(Cue(new SoundConfig { inClip = Clip("b", 1f) }), Vector3.zero);
			PlayerLoop.RunFor(0.5f);
			// a and b are 1 s long and still playing half a second in, so exactly two instances
			// are live.
			Assert.Equal(2, ActiveSounds());
		}

		// each acquire plays the cue's next variation: all its configs together
		[Fact]
		public void CueVariationsTakeTurns()
		{
			SoundCue cue = Cue(new[]
			{
				new[] { new SoundConfig { inClip = Clip("a", 1f) } },
				new[] { new SoundConfig { inClip = Clip("b", 1f) }, new SoundConfig { inClip = Clip("c", 1f) } }
			});
			for (int i = 0; i < 3; i++)
				SoundManager.PlayOneShot(cue, Vector3.zero);
			// The three plays trace as variation 0 (a), then variation 1 (b and c together), then
			// variation 0 again (a).
			Assert.Equal("a,b,c,a", Played());
		}

		static float Volume()
		{
			return ((Component)Object.FindObjectsOfType(FrameworkType("SoundInstance"))[0]).GetComponent<AudioSource>().volume;
		}

		// each clip plays at its own volume
		[Fact]
		public void AcquiredCuePlaysInLoopAndOnStopOutInTurn()
		{
			SoundHandle handle = SoundManager.Acquire(Cue(new SoundConfig { inClip = Clip("in", 0.5f), inVolume = 0.2f,
				loopClip = Clip("loop", 1f), loopVolume = 0.8f, outClip = Clip("out", 0.5f), outVolume = 0.5f }), Vector3.zero);
			Assert.Equal("", Played());
			handle.Play();
			Assert.Equal(0.2f, Volume(), 3);
			PlayerLoop.RunFor(3f);
			// After 3 s the 0.5 s in clip has given way to the loop, which is logged once however
			// many passes it makes.
			Assert.Equal("in,loop", Played());
			Assert.Equal(0.8f, Volume(), 3);
			Assert.True(handle.isLoop);
			handle.Stop(SoundStopMode.AsAuthored);
			PlayerLoop.RunFor(0.8f);
			// Stopped as authored, the loop gives way to the out clip within 0.8 s; 1.2 s more is
			// enough for that clip to end and the instance to return.
			Assert.Equal("in,loop,out", Played());
			Assert.Equal(0.5f, Volume(), 3);
			PlayerLoop.RunFor(1.2f);
			Assert.Equal(0, ActiveSounds());
		}

		// hard: fades out at once, whatever the clip; as authored during the in clip: the in clip ends it
		[Theory]
		[InlineData(SoundStopMode.Hard, 1f, "in,loop")]
		[InlineData(SoundStopMode.AsAuthored, 0.2f, "in")]
		public void StopEndsTheSoundWithoutTheRestOfItsClips(SoundStopMode _mode, float _stopAt, string _played)
		{
			SoundHandle handle = SoundManager.Acquire(InLoopOut(), Vector3.zero);
			handle.Play();
			PlayerLoop.RunFor(_stopAt);
			handle.Stop(_mode);
			// Hard at 1 s, after the loop began, or AsAuthored at 0.2 s, inside the 0.5 s in clip:
			// either way the instance is gone within 0.5 s, and in the 2 s after that no further
			// clip starts.
			PlayerLoop.RunFor(0.5f);
			Assert.Equal(0, ActiveSounds());
			PlayerLoop.RunFor(2f);
			Assert.Equal(_played, Played());
		}

		[Fact]
		public void DelayedSoundStartsAfterItsDelayUnlessStoppedBefore()
		{
			// min and max are equal, so the delay is exactly 0.5 s.
			FloatRange delay = new FloatRange { min = 0.5f, max = 0.5f };
			SoundManager.PlayOneShot(Cue(new SoundConfig { inClip = Clip("late", 1f), delay = delay }), Vector3.zero);
			SoundHandle stopped = SoundManager.Acquire(Cue(new SoundConfig { inClip = Clip("never", 1f), delay = delay }), Vector3.zero);
			stopped.Play();
			PlayerLoop.RunFor(0.4f);
			stopped.Stop(SoundStopMode.AsAuthored);
			// At 0.4 s neither sound has started, and never is stopped while it is still waiting.
			Assert.Equal("", Played());
			PlayerLoop.RunFor(0.2f);
			Assert.Equal("late", Played());
			Assert.Equal(1, ActiveSounds());
		}

		[Fact]
		public void SoundLimitCapsHowManyPlayAndHowOften()
		{
			SoundLimit count = ScriptableObject.CreateInstance<SoundLimit>();
			Set(count, "m_MaxCountEnabled", true);
			Set(count, "m_MaxCount", 2);
			SoundLimit rate = ScriptableObject.CreateInstance<SoundLimit>();
			Set(rate, "m_DelayEnabled", true);
			Set(rate, "m_Delay", new FloatRange { min = 0.5f, max = 0.5f });
			SoundCue counted = Cue(new SoundConfig { inClip = Clip("count", 0.5f), limit = count });
			SoundCue rated = Cue(new SoundConfig { inClip = Clip("rate", 0.1f), limit = rate });
			for (int i = 0; i < 3; i++)
			{
				SoundManager.PlayOneShot(counted, Vector3.zero);
				SoundManager.PlayOneShot(rated, Vector3.zero);
			}
			// The loop traces as follows: count plays, rate plays, and count plays as the second
			// one allowed. Then rate is refused inside its 0.5 s delay, count is refused at its
			// max of 2, and rate is refused again.
			Assert.Equal("count,rate,count", Played());
			PlayerLoop.RunFor(0.6f);
			SoundManager.PlayOneShot(counted, Vector3.zero);
			SoundManager.PlayOneShot(rated, Vector3.zero);
			// 0.6 s later both 0.5 s count clips have ended and the rate delay has passed, so each
			// plays once more.
			Assert.Equal("count,rate,count,count,rate", Played());
		}

		// a spatial one-shot plays only within 1.5 times its max distance of the listener
		[Theory]
		[InlineData(1f, 100f, 14f, true)]
		[InlineData(1f, 0f, 0f, false)]
		[InlineData(0f, 0f, 0f, true)]
		public void SpatialOneShotOutOfRangeStaysSilent(float _spatialBlend, float _x, float _z, bool _plays)
		{
			// With the listener at x = 100 and maxDistance 10, the range is 15. A sound at (100,
			// 0, 14) is 14 away and plays, while one at the origin is 100 away and stays silent.
			// With spatialBlend 0 the distance is not checked.
			Object.FindObjectOfType<AudioListener>().transform.position = new Vector3(100f, 0f, 0f);
			// Acquiring with no cue brings the manager up, and a frame passes before the one-shot.
			SoundManager.Acquire(null, Vector3.zero);
			PlayerLoop.RunFrame();
			SoundManager.PlayOneShot(Cue(new SoundConfig { inClip = Clip("far", 1f), spatialBlend = _spatialBlend, maxDistance = 10f }), new Vector3(_x, 0f, _z));
			Assert.Equal(_plays ? "far" : "", Played());
		}

		// a manager that woke before the listener finds it later, and measures from it
		[Fact]
		public void SpatialOneShotMeasuresFromAListenerThatCameLater()
		{
			Object.DestroyImmediate(Object.FindObjectOfType<AudioListener>().gameObject);
			SoundManager.Acquire(null, Vector3.zero);
			string log = Logged(() => PlayerLoop.RunFrame());
			Obj("Listener", null, typeof(AudioListener)).transform.position = new Vector3(100f, 0f, 0f);
			// The second frame runs with the new listener at x = 100, so the one-shot at the
			// origin is 100 away and out of range.
			log += Logged(() => PlayerLoop.RunFrame());
			SoundManager.PlayOneShot(Cue(new SoundConfig { inClip = Clip("far", 1f), spatialBlend = 1f, maxDistance = 10f }), Vector3.zero);
			Assert.Equal("", Played());
			Assert.DoesNotContain("Exception", log);
		}

		[Fact]
		public void SoundMixerSetsAndReadsTheVolumesOfAllMixers()
		{
			AudioMixer[] mixers = { new AudioMixer(), new AudioMixer() };
			SoundMixer.soundVolume = 0.5f;
			SoundMixer.masterVolume = 0f;
			foreach (AudioMixer mixer in mixers)
			{
				Assert.True(mixer.GetFloat("Sound Volume", out float db));
				// A linear volume of 0.5 becomes 20 * log10(0.5), about -6.02 dB, on each mixer.
				Assert.Equal(-6.02f, db, 2);
			}
			Assert.Equal(0.5f, SoundMixer.soundVolume, 4);
			// A master volume of 0 reads back as 0.0001, and musicVolume, never set, reads 1.
			Assert.Equal(0.0001f, SoundMixer.masterVolume, 4);
			Assert.Equal(1f, SoundMixer.musicVolume);
		}

		// a SoundCue plays, an effect prefab (with an EffectRoot) plays where the receiver is, anything else is ignored
		[Theory]
		[InlineData("cue")]
		[InlineData("effect")]
		[InlineData("other")]
		public void AnimatorEventReceiverPlaysCueOrEffectFromAnAnimationEvent(string _kind)
		{
			GameObject receiver = Obj("Cat", null, typeof(AnimatorEventReceiver));
			receiver.transform.position = new Vector3(1f, 2f, 3f);
			GameObject prefab = PlayerLoop.CreatePrefab("Sparkle");
			if (_kind == "effect")
				prefab.AddComponent<EffectRoot>();
			Object parameter = _kind == "cue" ? Cue(new SoundConfig { inClip = Clip("purr", 1f) }) : (Object)prefab;
			// The object travels in the event's objectReferenceParameter; the "other" case is the
			// prefab without an EffectRoot.
			receiver.SendMessage("OnAnimatorEvent", new AnimationEvent { objectReferenceParameter = parameter });
			Assert.Equal(_kind == "cue" ? "purr" : "", Played());
			EffectRoot[] effects = Object.FindObjectsOfType<EffectRoot>();
			Assert.Equal(_kind == "effect" ? 1 : 0, effects.Length);
			if (_kind == "effect")
				Assert.Equal(new Vector3(1f, 2f, 3f), effects[0].transform.position);
		}
	}
}
