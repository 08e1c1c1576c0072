/*
 * Describes one sound of a cue variation. It holds optional in, loop and out clips with their
 * volumes and seek ranges, delay and pitch ranges, and which parts finish when the sound stops as
 * authored. It also holds the settings for the AudioSource that plays it. An optional SoundLimit
 * gates playing: TryAlloc succeeds when there is no limit or the limit's TryAlloc does, and
 * Release hands back to the limit. AddInstance and RemoveInstance keep the list of instances
 * playing this config.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Audio;

namespace Renvefen.Framework
{
    //  SoundConfig
    //
    /// <summary>
    /// One sound of a SoundCue variation: its in, loop and out clips, and how the AudioSource plays them.
    /// </summary>
    [Serializable]
    public sealed class SoundConfig
    {
        /// <summary>
        /// Bit values so modes combine: the default of all three is 1|2|4 = 7.
        /// </summary>
        [Flags]
        public enum StopModeMask
        {
            FinishIn = 1 << 0,
            FinishLoop = 1 << 1,
            FinishOut = 1 << 2
        }

        //  CLIPS
        //
        public AudioClip inClip;
        public float inVolume = 1;
        public FloatRange inSeek;

        public AudioClip loopClip;
        public float loopVolume = 1;
        public FloatRange loopSeek;

        public AudioClip outClip;
        public float outVolume = 1;

        //  PLAYBACK
        //
        public FloatRange delay;
        /// <summary>
        /// Min and max both default to 1, so the pitch stays at 1 unless the range is widened.
        /// </summary>
        public FloatRange pitch = new FloatRange() { min = 1, max = 1 };
        public StopModeMask stopMode = StopModeMask.FinishIn | StopModeMask.FinishLoop | StopModeMask.FinishOut;
        public SoundLimit limit;

        //  AUDIO SOURCE
        //
        public AudioMixerGroup audioMixerOutput;
        public bool bypassEffects;
        public bool bypassListenerEffects;
        public bool bypassReverbZones;
        public bool ignoreListenerPause;
        public float dopplerLevel = 1;
        public float minDistance = 1;
        public float maxDistance = 500;
        public AudioRolloffMode volumeRolloff;
        public float stereoPan;
        public float reverbZoneMix = 1;
        public float spread;
        public float spatialBlend;
        /// <summary>
        /// 128 is the AudioSource's own default, the middle of its 0 (highest) to 256 (lowest)
        /// range.
        /// </summary>
        public int priority = 128;

        //  INTERNAL
        //
        internal bool TryAlloc(Vector3 listenerPosition)
        {
            return limit == null || limit.TryAlloc();
        }

        internal void Release()
        {
            if (limit != null)
            {
                limit.Release();
            }
        }

        internal void AddInstance(SoundInstance instance)
        {
            m_Instances.Add(instance);
        }

        internal void RemoveInstance(SoundInstance instance)
        {
            m_Instances.Remove(instance);
        }

        //  PRIVATE
        //
        [NonSerialized]
        private List<SoundInstance> m_Instances = new List<SoundInstance>();
    }
}
