using System;
using System.Collections.Generic;

using UnityEngine;

namespace Renvefen.Framework
{
    //  SoundCue
    //
    /// <summary>
    /// A sound asset made of variations; each variation is a list of SoundConfigs that play together.
    /// The variations take turns: every acquire plays the current one and moves on to the next.
    /// </summary>
    [CreateAssetMenu(menuName = "Renvefen/Audio/Sound Cue")]
    public sealed class SoundCue : ScriptableObject
    {
        [Serializable]
        public class Variation
        {
            public List<SoundConfig> configs = new List<SoundConfig>();
        }

        /// <summary>
        /// Adds the configs of the current variation to 'result'.
        /// </summary>
        public void GetSoundConfigs(List<SoundConfig> result)
        {
            if (m_Variations.Count > 0)
            {
                result.AddRange(m_Variations[m_Index % m_Variations.Count].configs);
            }
        }

        /// <summary>
        /// Moves on to the next variation.
        /// </summary>
        public void Next()
        {
            m_Index = (m_Index + 1) % Mathf.Max(1, m_Variations.Count);
        }

        //  SERIALIZED INTERNAL
        //
        [SerializeField]
        private List<Variation> m_Variations = new List<Variation>();

        //  INTERNAL STATE
        //
        private int m_Index;
    }
}
