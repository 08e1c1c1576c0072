/*
 * Plays one sound configuration on a pooled object through its own AudioSource, moving through an
 * in clip, a looping clip and an out clip. Setup loads the first clip the config has and sets the
 * starting state. Update then waits out the optional start delay and advances from clip to clip as
 * each finishes. It fades the sound out when the stop mode no longer lets the current phase
 * finish. When the state reaches Completed the object deactivates itself, and OnDisable releases
 * the config and hands the instance back to SoundManager's free pool.
 */
using System;

using UnityEngine;
using UnityEngine.Audio;

using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;

namespace Renvefen.Framework
{
    //  SoundInstance
    //
    [AddComponentMenu("")]
    [ClassComment("This is an internal class.")]
    internal sealed class SoundInstance : MonoBehaviour, IRuntimeInspector
    {
        /// <summary>
        /// None means not set up; In, Loop and Out name the clip being played; Completed makes the
        /// next Update deactivate the object.
        /// </summary>
        private enum State
        {
            None,
            In,
            Loop,
            Out,
            Completed
        }

        //  PUBLIC
        //

        /// <summary>
        /// The sounds unique id, is set during 'SoundManager.Acquire' and is
        /// used to check if the sound has been returned/reused.
        /// </summary>
        internal int m_Id = -1;

        /// <summary>
        /// The config that defines the sound.
        /// </summary>
        internal SoundConfig m_Config;

        /// <summary>
        /// Sounds age in realtime seconds.
        /// </summary>
        internal float m_Age;

        /// <summary>
        /// Volume defined manually via script.
        /// </summary>
        public float scriptingVolume
        {
            // Clamped to 0..1, and only applied to the AudioSource by UpdateVolume, which runs in
            // Update once the start delay is over.
            get { return m_ScriptingVolume; }
            set { m_ScriptingVolume = Mathf.Clamp01(value); }
        }

        /// <summary>
        /// Volume defined by the sound.Dampen class.
        /// </summary>
        internal float dampenVolume
        {
            get { return m_DampenVolume; }
            // A value at or below 0.01 ends the sound in the next Update that runs past the delay.
            set { m_DampenVolume = Mathf.Clamp01(value); }
        }

        /// <summary>
        /// Set if this sound has/will play a loop clip.
        /// </summary>
        public bool isLoop
        {
            get { return m_Config == null ? false : m_Config.loopClip != null; }
        }

        /// <summary>
        /// True while the sound has been set up and has not completed yet.
        /// </summary>
        public bool isPlaying
        {
            // True from Setup through the whole start delay, before any audio is heard. False once
            // the state is Completed or when the instance was never set up.
            get
            {
                if (m_Config == null)
                {
                    return false;
                }

                switch (m_State)
                {
                    case State.None:
                    case State.Completed:
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        //   MONO
        //

        private void Awake()
        {
            // The AudioSource is added once and reused for every sound this instance plays.
            // playOnAwake is off, so activating the object does not start playback by itself.
            m_AudioSource = gameObject.AddComponent<AudioSource>();
            m_AudioSource.playOnAwake = false;
        }

        /// <summary>
        /// Runs on every deactivation, including the one in Update's Completed case and the one
        /// right after the pool creates the object. The config is only released when one was set
        /// up.
        /// </summary>
        private void OnDisable()
        {
            if (m_Config != null)
            {
                m_Config.RemoveInstance(this);
                m_Config.Release();
                m_Config = null;
            }

            // Resetting the state and id makes the returned instance read as not playing before it
            // is handed back to the pool.
            m_Id = -1;
            m_State = State.None;
            SoundManager.Return(this);
        }

        /// <summary>
        /// Setup is called from 'SoundManager' when a sound is acquired.
        /// </summary>
        internal void Setup(SoundConfig config, Vector3 position)
        {
            m_Config = config;
            m_Config.AddInstance(this);
            m_Age = 0f;
            m_Id = -1;
            m_DampenVolume = 1f;
            m_ScriptingVolume = 1f;
            // Every fade factor starts at full volume and all three finish flags are set, so by
            // default each phase plays to its end.
            m_StopVolumeMultiplier = 1f;
            m_ClipVolumeMultiplier = 1f;
            m_StopMode = SoundConfig.StopModeMask.FinishIn | SoundConfig.StopModeMask.FinishLoop | SoundConfig.StopModeMask.FinishOut;
            // The delay is drawn once per setup; audio only starts once it has counted down to
            // zero or below.
            m_RemainingPlayDelay = config.delay.Random();

            transform.position = position;
            m_AudioSource.outputAudioMixerGroup = config.audioMixerOutput;
            m_AudioSource.bypassEffects = config.bypassEffects;
            m_AudioSource.bypassListenerEffects = config.bypassListenerEffects;
            m_AudioSource.bypassReverbZones = config.bypassReverbZones;
            m_AudioSource.dopplerLevel = config.dopplerLevel;
            m_AudioSource.ignoreListenerPause = config.ignoreListenerPause;
            m_AudioSource.maxDistance = config.maxDistance;
            m_AudioSource.minDistance = config.minDistance;
            m_AudioSource.outputAudioMixerGroup = m_AudioSource.outputAudioMixerGroup;
            m_AudioSource.panStereo = config.stereoPan;
            m_AudioSource.pitch = config.pitch.Random();
            m_AudioSource.priority = config.priority;
            m_AudioSource.reverbZoneMix = config.reverbZoneMix;
            m_AudioSource.rolloffMode = config.volumeRolloff;
            m_AudioSource.spread = config.spread;
            m_AudioSource.spatialBlend = config.spatialBlend;

            // Only the first existing clip among in, loop and out is loaded here; later clips are
            // chained by Update. If the config has no clip at all, the state is not changed.
            if (config.inClip != null)
            {
                m_AudioSource.clip = config.inClip;
                // The start offset is a random fraction of the clip length, capped at 90% of it.
                // For a 2-second clip and a seek of 0.95, 1.9 s is clamped to 1.8 s.
                m_AudioSource.time = Mathf.Clamp(config.inClip.length * Mathf.Clamp01(config.inSeek.Random()), 0, config.inClip.length * 0.9f);
                m_AudioSource.loop = false;
                m_AudioSource.volume = config.inVolume;
                m_ClipVolumeMultiplier = config.inVolume;
                m_State = State.In;
            }
            else
            if (config.loopClip != null)
            {
                m_AudioSource.clip = config.loopClip;
                m_AudioSource.time = Mathf.Clamp(config.loopClip.length * Mathf.Clamp01(config.loopSeek.Random()), 0, config.loopClip.length * 0.9f);
                m_AudioSource.loop = true;
                m_AudioSource.volume = config.loopVolume;
                m_ClipVolumeMultiplier = config.loopVolume;
                m_State = State.Loop;
            }
            else
            if (config.outClip != null)
            {
                m_AudioSource.clip = config.outClip;
                // The out clip always starts from its beginning, unlike the in and loop clips.
                m_AudioSource.time = 0;
                m_AudioSource.loop = false;
                m_AudioSource.volume = config.outVolume;
                m_ClipVolumeMultiplier = config.outVolume;
                m_State = State.Out;
            }
        }

        public void Play()
        {
            // While a start delay is pending this does nothing; Update calls Play itself when the
            // delay runs out.
            if (m_RemainingPlayDelay <= 0)
            {
                m_AudioSource.Play();
            }
        }

        public void Stop(SoundStopMode mode)
        {
            // AsAuthored takes the config's own stop mode and Hard clears every finish flag; any
            // other mode keeps the flags already set.
            switch (mode)
            {
                case SoundStopMode.AsAuthored:
                {
                    m_StopMode = m_Config.stopMode;
                } break;

                case SoundStopMode.Hard:
                {
                    m_StopMode = 0;
                } break;
            }

            switch (m_State)
            {
                case State.In:
                {
                    // Stopping during the in clip drops the later phases. The in clip ends, or
                    // fades if its own flag is clear, and the sound then completes instead of
                    // moving on.
                    m_StopMode &= ~(SoundConfig.StopModeMask.FinishLoop | SoundConfig.StopModeMask.FinishOut);
                } break;

                case State.Loop:
                {
                    // Turning looping off lets the loop clip run to its end, after which Update
                    // moves to the out clip or completes.
                    m_AudioSource.loop = false;
                } break;
            }

            // A sound still waiting on its delay is never started: the delay is cleared and the
            // next Update deactivates it.
            if (m_RemainingPlayDelay > 0)
            {
                m_RemainingPlayDelay = -1;
                m_State = State.Completed;
            }
        }

        private void Update()
        {
            if (m_Config == null)
            {
                Dbg.Error(this, "'m_Config' must not be null, deactivating SoundInstance.");
                gameObject.SetActive(false);
                return;
            }

            // While the listener is paused nothing advances, not even age or the start delay,
            // unless the config ignores listener pause.
            if (AudioListener.pause == true && m_Config.ignoreListenerPause == false)
            {
                return;
            }

            // Sounds that ignore listener pause count unscaled time, so they keep running when the
            // time scale is zero.
            var dt = m_Config.ignoreListenerPause ? Time.unscaledDeltaTime : Time.deltaTime;

            m_Age += dt;

            if (m_RemainingPlayDelay > 0)
            {
                m_RemainingPlayDelay -= dt;
                if (m_RemainingPlayDelay <= 0)
                {
                    // Setting -1 keeps this branch from running again, and the block below then
                    // runs in the same frame.
                    m_RemainingPlayDelay = -1;
                    Play();
                }
            }

            if (m_RemainingPlayDelay <= 0)
            {
                const float VolumeStopMultiplier = 5;

                // A phase whose finish flag is clear fades by 5 × dt per frame. At 60 fps that is
                // about 0.083 per frame, so full volume drops below 0.01 after 12 frames, about
                // 0.2 s, and the sound completes.
                var t = VolumeStopMultiplier * dt;
                var mIn = (m_StopMode & SoundConfig.StopModeMask.FinishIn) != 0;
                var mLoop = (m_StopMode & SoundConfig.StopModeMask.FinishLoop) != 0;
                var mOut = (m_StopMode & SoundConfig.StopModeMask.FinishOut) != 0;

                switch (m_State)
                {
                    case State.In:
                    {
                        if (mIn == false)
                        {
                            m_StopVolumeMultiplier = Mathf.Clamp01(m_StopVolumeMultiplier - t);
                        }

                        if (mIn == true)
                        {
                            if (m_AudioSource.isPlaying == false)
                            {
                                // When the in clip ends, the loop clip follows if the loop phase
                                // may finish and the clip exists. Otherwise the out clip follows
                                // under the same rule, and failing both the sound completes.
                                if (mLoop == true && m_Config.loopClip != null)
                                {
                                    // The new clip's volume factor is applied before Play, so the
                                    // volume is already set when the clip starts.
                                    m_ClipVolumeMultiplier = m_Config.loopVolume;
                                    UpdateVolume();

                                    m_AudioSource.clip = m_Config.loopClip;
                                    m_AudioSource.time = Mathf.Clamp(m_Config.loopClip.length * Mathf.Clamp01(m_Config.loopSeek.Random()), 0, m_Config.loopClip.length * 0.9f);
                                    m_AudioSource.loop = true;
                                    m_AudioSource.Play();
                                    m_State = State.Loop;
                                }
                                else
                                if (mOut == true && m_Config.outClip != null)
                                {
                                    m_ClipVolumeMultiplier = m_Config.outVolume;
                                    UpdateVolume();

                                    m_AudioSource.clip = m_Config.outClip;
                                    m_AudioSource.time = 0;
                                    m_AudioSource.loop = false;
                                    m_AudioSource.Play();
                                    m_State = State.Out;
                                }
                                else
                                {
                                    m_State = State.Completed;
                                }
                            }
                        }
                    }
                    break;

                    case State.Loop:
                    {
                        if (mLoop == false)
                        {
                            m_StopVolumeMultiplier = Mathf.Clamp01(m_StopVolumeMultiplier - t);
                        }

                        if (mLoop == true)
                        {
                            if (m_AudioSource.isPlaying == false)
                            {
                                if (mOut == true && m_Config.outClip != null)
                                {
                                    m_ClipVolumeMultiplier = m_Config.outVolume;
                                    UpdateVolume();

                                    m_AudioSource.clip = m_Config.outClip;
                                    m_AudioSource.time = 0;
                                    m_AudioSource.loop = false;
                                    m_AudioSource.Play();
                                    m_State = State.Out;
                                }
                                else
                                {
                                    m_State = State.Completed;
                                }
                            }
                        }
                    }
                    break;

                    case State.Out:
                    {
                        if (mOut == false)
                        {
                            m_StopVolumeMultiplier = Mathf.Clamp01(m_StopVolumeMultiplier - t);
                        }

                        if (mOut == true)
                        {
                            if (m_AudioSource.isPlaying == false)
                            {
                                m_State = State.Completed;
                            }
                        }
                    }
                    break;

                    case State.Completed:
                    {
                        // The id is negated before deactivation; OnDisable then runs at once and
                        // sets it to -1.
                        m_Id = -m_Id;
                        gameObject.SetActive(false);
                    }
                    break;
                }

                // Applied every frame after the delay so fade and dampen changes reach the
                // AudioSource.
                UpdateVolume();

                // Either factor at 0.01 or below ends the sound, and the object is deactivated in
                // the following Update.
                if (m_StopVolumeMultiplier <= 0.01f)
                {
                    m_State = State.Completed;
                }

                if (m_DampenVolume <= 0.01f)
                {
                    m_State = State.Completed;
                }
            }
        }

        void UpdateVolume()
        {
            // For example, stop 0.5, clip 0.8, dampen 1 and scripting 0.5 give 0.5 × 0.8 × 1 × 0.5
            // = 0.2.
            var volume = m_StopVolumeMultiplier * m_ClipVolumeMultiplier * m_DampenVolume;
            m_AudioSource.volume = m_ScriptingVolume * volume;
        }

        //   RUNTIME INSPECTOR CALLBACKS
        //

        public void OnRuntimeInspectorGUI(RuntimeInspectorArgs args)
        {
        }

        //  PRIVATE
        //
        private State m_State = State.None;
        private float m_DampenVolume = 1;
        private float m_ScriptingVolume = 1;
        private float m_StopVolumeMultiplier = 1;
        private float m_ClipVolumeMultiplier = 1;
        /// <summary>
        /// Bit flags telling which of the in, loop and out phases may play to their end; a phase
        /// without its flag fades out.
        /// </summary>
        private SoundConfig.StopModeMask m_StopMode = 0;
        /// <summary>
        /// Positive while a start delay is pending; -1 once it has elapsed or was cancelled by
        /// Stop.
        /// </summary>
        private float m_RemainingPlayDelay = 0;
        private AudioSource m_AudioSource;
    }
}
