/*
 * Tests EffectManager's pooled effects, built from a prefab with an EffectRoot and with particle,
 * trail and sound modules, and advanced through PlayerLoop. A handle from Acquire controls one
 * play: the instance appears on Play, runs its modules, passes through a stop phase and is then
 * deactivated into the pool, where the next Acquire can reuse it. Sounds are checked through
 * SoundTests' cues and play log and by counting SoundInstance objects. The timings below follow
 * from the prefab's 1 s duration and 0.5 s stop duration.
 */
using Renvefen.Framework;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests.Framework
{
	public class EffectTests : FrameworkTest
	{
		public EffectTests()
		{
			Obj("Listener", null, typeof(AudioListener));
		}

		// an effect prefab: 1 s playing, 0.5 s stopping, with its particle, trail and sound modules
		static GameObject Prefab(bool _loop = false, float _delay = 0f, SoundCue _cue = null)
		{
			GameObject prefab = PlayerLoop.CreatePrefab("Fx");
			GameObject sparks = new GameObject("Sparks");
			sparks.transform.SetParent(prefab.transform, false);
			GameObject trail = new GameObject("Trail");
			trail.transform.SetParent(prefab.transform, false);
			sparks.AddComponent<ParticleSystem>();
			// The prefab's trail is set to destroy itself; the played instance is expected to have
			// this turned off.
			trail.AddComponent<TrailRenderer>().autodestruct = true;
			trail.AddComponent<TrailEffectModule>();
			EffectRoot root = prefab.AddComponent<EffectRoot>();
			// The private EffectRoot fields are written by reflection; a FloatRange with equal min
			// and max gives a fixed play delay.
			Set(root, "m_Duration", 1f);
			Set(root, "m_StopDuration", 0.5f);
			Set(root, "m_Loop", _loop);
			Set(root, "m_PlayDelay", new FloatRange { min = _delay, max = _delay });
			prefab.AddComponent<ParticleEffectModule>();
			Set(prefab.AddComponent<SoundEffectModule>(), "m_SoundCue", _cue);
			return prefab;
		}

		static EffectRoot Playing(out ParticleSystem _particles)
		{
			// Each test that calls this has one effect in the scene, so the first EffectRoot found
			// is the played one.
			EffectRoot effect = Object.FindObjectOfType<EffectRoot>();
			_particles = effect.GetComponentInChildren<ParticleSystem>();
			return effect;
		}

		[Fact]
		public void AcquiredEffectPlaysStopsAndGoesBackToThePool()
		{
			GameObject prefab = Prefab(_cue: SoundTests.Cue(new SoundConfig { inClip = SoundTests.Clip("whoosh", 2f) }));
			EffectHandle handle = EffectManager.Acquire(prefab, new Vector3(1f, 0f, 0f), Quaternion.identity);
			// Acquire alone neither plays nor shows an instance.
			Assert.False(handle.isPlaying);
			Assert.Empty(Object.FindObjectsOfType<EffectRoot>());
			handle.Play();
			EffectRoot effect = Playing(out ParticleSystem particles);
			Assert.True(handle.isPlaying);
			Assert.True(particles.isPlaying);
			Assert.Equal("whoosh", SoundTests.Played());
			Assert.Equal(new Vector3(1f, 0f, 0f), effect.transform.position);
			Assert.False(effect.GetComponentInChildren<TrailRenderer>().autodestruct);
			// After 1.1 s the 1 s duration is over: the effect has stopped but stays active for
			// its 0.5 s stop phase; at 1.7 s in all it is inactive.
			PlayerLoop.RunFor(1.1f);
			Assert.False(handle.isPlaying);
			Assert.False(particles.isPlaying);
			Assert.True(effect.gameObject.activeSelf);
			PlayerLoop.RunFor(0.6f);
			Assert.False(effect.gameObject.activeSelf);
			// The pooled instance serves the next Acquire, and the first handle no longer reports
			// playing.
			EffectHandle again = EffectManager.Acquire(prefab, Vector3.zero, Quaternion.identity);
			again.Play();
			Assert.Same(effect, Object.FindObjectOfType<EffectRoot>());
			Assert.True(again.isPlaying);
			Assert.False(handle.isPlaying);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void DelayedEffectPlaysItsModulesAfterTheDelayUnlessStoppedBefore(bool _stopDuringDelay)
		{
			EffectHandle handle = EffectManager.Acquire(Prefab(_delay: 0.5f), Vector3.zero, Quaternion.identity);
			handle.Play();
			EffectRoot effect = Playing(out ParticleSystem particles);
			// At 0.3 s the handle is playing but the 0.5 s delay still holds the particles back;
			// at 0.6 s they play, unless Stop came during the delay, in which case the instance is
			// already inactive, sooner than the 0.5 s stop duration.
			PlayerLoop.RunFor(0.3f);
			Assert.True(handle.isPlaying);
			Assert.False(particles.isPlaying);
			if (_stopDuringDelay)
				handle.Stop();
			PlayerLoop.RunFor(0.3f);
			Assert.Equal(!_stopDuringDelay, particles.isPlaying);
			Assert.Equal(!_stopDuringDelay, effect.gameObject.activeSelf);
		}

		[Fact]
		public void LoopingEffectPlaysUntilStoppedButIsRefusedAsOneShot()
		{
			GameObject prefab = Prefab(_loop: true);
			EffectHandle looping = EffectManager.Acquire(prefab, Vector3.zero, Quaternion.identity);
			looping.Play();
			string log = Logged(() => EffectManager.PlayOneShot(prefab, Vector3.zero, Quaternion.identity));
			Assert.Contains("configured to be a looping effect", log);
			// Five seconds is far beyond the 1 s duration, yet the loop keeps playing, and the
			// refused one-shot added no instance to the scene.
			PlayerLoop.RunFor(5f);
			Assert.True(looping.isPlaying);
			Assert.Single(Object.FindObjectsOfType<EffectRoot>());
		}

		// refused with an error, and the instance goes back to the pool (which does not grow)
		[Fact]
		public void PrefabWithoutEffectRootIsRefused()
		{
			GameObject prefab = PlayerLoop.CreatePrefab("NoFx");
			string log = Logged(() =>
			{
				for (int i = 0; i < 3; i++)
					EffectManager.Acquire(prefab, Vector3.zero, Quaternion.identity);
			});
			Assert.Contains("it has no 'EffectRoot' Component", log);
			Assert.Equal(2, GameObject.Find("Zzz_EffectManager").transform.childCount);
		}

		// an effect's sound that ended is the next one-shot's instance: it plays on when the effect goes back to the pool
		[Fact]
		public void OneShotOnTheInstanceAnEffectsSoundEndedPlaysPastTheEffect()
		{
			EffectManager.Acquire(Prefab(_cue: SoundTests.Cue(new SoundConfig { inClip = SoundTests.Clip("tick", 0.2f) })), Vector3.zero, Quaternion.identity).Play();
			// Waits, for at most 30 frames, until the 0.2 s tick has ended and no SoundInstance is
			// left in the scene.
			for (int frame = 0; frame < 30 && Object.FindObjectsOfType(FrameworkType("SoundInstance")).Length > 0; frame++)
				PlayerLoop.RunFrame();
			SoundManager.PlayOneShot(SoundTests.Cue(new SoundConfig { inClip = SoundTests.Clip("meow", 2f) }), Vector3.zero);
			// After 1.5 s the effect has run its 1 s and its 0.5 s stop, yet the 2 s meow is still
			// the one SoundInstance found.
			PlayerLoop.RunFor(1.5f);
			Assert.Single(Object.FindObjectsOfType(FrameworkType("SoundInstance")));
		}

		[Fact]
		public void StoppingAnEffectEndsItsLoopingSoundAsAuthored()
		{
			SoundCue cue = SoundTests.Cue(new SoundConfig { loopClip = SoundTests.Clip("hum", 1f), outClip = SoundTests.Clip("click", 0.2f) });
			// The effect is placed at (5, 0, 0), and after 2 s its looping sound is found at that
			// same position.
			EffectHandle handle = EffectManager.Acquire(Prefab(_loop: true, _cue: cue), new Vector3(5f, 0f, 0f), Quaternion.identity);
			handle.Play();
			PlayerLoop.RunFor(2f);
			Object sound = Object.FindObjectOfType(FrameworkType("SoundInstance"));
			Assert.Equal(new Vector3(5f, 0f, 0f), ((Component)sound).transform.position);
			// Stop ends the hum loop with the 0.2 s click; 2 s later both are logged in that order
			// and no SoundInstance remains.
			handle.Stop();
			PlayerLoop.RunFor(2f);
			Assert.Equal("hum,click", SoundTests.Played());
			Assert.Empty(Object.FindObjectsOfType(FrameworkType("SoundInstance")));
		}
	}
}
