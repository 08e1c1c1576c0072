/*
 * A sound limit asset that gates allocations by a maximum live count and by a random minimum delay
 * between successful allocations. TryAlloc checks both limits in that order, and on success it
 * counts the allocation and schedules the earliest next one. Release gives a count back. The
 * counters are not serialized, and Reset, which Unity calls when the asset is reset in the editor,
 * zeroes them.
 */
using System;

using UnityEngine;

using Object = UnityEngine.Object;

namespace Renvefen.Framework
{
    [CreateAssetMenu(menuName = "Renvefen/Audio/Sound Limit")]
    public sealed class SoundLimit : ScriptableObject, IVerify
    {
        public enum MaxCountResolution
        {
            None,
            StopOldest,
            StopFarthest
        }


        //  PUBLIC
        //
        public bool maxCountEnabled
        {
            get { return m_MaxCountEnabled; }
        }

        public int maxCount
        {
            get { return m_MaxCount; }
        }
        
        public MaxCountResolution maxCountResolution
        {
            get { return m_MaxCountResolution; }
        }

        public FloatRange delay
        {
            get { return m_Delay; }
        }

        public bool volumeScaleEnabled
        {
            get { return m_VolumeScaleEnabled; }
        }

        public float volumeScale
        {
            get { return m_VolumeScale; }
        }


        //  INTERNAL
        //
        internal bool TryAlloc()
        {
            // Each limit only applies when its enabled flag is set, and a rejected call changes no
            // state.
            if (m_MaxCountEnabled && m_AllocCount >= m_MaxCount)
            {
                return false;
            }

            if (m_DelayEnabled && m_AllocTime > Time.realtimeSinceStartup)
            {
                return false;
            }

            m_AllocCount += 1;
            // The next allowed time is drawn fresh on each success and checked against real time.
            // At 10 s with a drawn delay of 0.3, calls succeed again from 10.3 s on.
            m_AllocTime = Time.realtimeSinceStartup + m_Delay.Random();
            return true;
        }

        internal void Release()
        {
            // Every successful TryAlloc needs exactly one Release, or the live count drifts and
            // the max count limit rejects at the wrong point.
            m_AllocCount -= 1;
        }

        //
        //  MONO
        //
        void Reset()
        {
            m_AllocTime = 0;
            m_AllocCount = 0;
        }


        //  IVERIFY
        //
        public void Verify(VerifyArgs args)
        {
        }


        //  SERIALIZED INTERNAL
        //
        [SerializeField]
        [Tooltip("The amount of attenuation to apply to older sound instances in this limit group. This reduces volume of older sound in a limit group as new sounds play.")]
        private float m_VolumeScale = 0.8f;

        [SerializeField]
        [Tooltip("Play a sound of this group only, if the specified delay elapsed between uses.")]
        private FloatRange m_Delay = new FloatRange() { min = 0.25f, max = 0f };

        /// <summary>
        /// The Clamp attribute keeps the value non-negative; 0 with the limit enabled rejects every
        /// allocation.
        /// </summary>
        [SerializeField]
        [Tooltip("Play a sound of this group only, if the total number of active sounds of this group, does not exceed this value.")]
        [Clamp(0, Int32.MaxValue)]
        private int m_MaxCount = 1;

        [SerializeField]
        [Tooltip("Which concurrency resolution policy to use if max count is reached.")]
        private MaxCountResolution m_MaxCountResolution = MaxCountResolution.StopOldest;


        //  SERIALIZED INTERNAL
        //
        [Header("Volume Scale")]
        [SerializeField]
        private bool m_VolumeScaleEnabled;

        [Header("Delay")]
        [SerializeField]
        private bool m_DelayEnabled;

        [Header("Max Count")]
        [SerializeField]
        private bool m_MaxCountEnabled;


        //  INTERNAL STATE
        //
        private int m_AllocCount;
        /// <summary>
        /// Real time since startup before which TryAlloc fails while the delay limit is enabled.
        /// </summary>
        private float m_AllocTime;
    }
}
