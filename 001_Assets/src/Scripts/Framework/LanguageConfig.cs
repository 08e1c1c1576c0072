/*
 * Asset that lists language entries, each tying a LocaString to one or more LanguageId values and
 * an availability flag. The languages property builds a fresh list of only the available entries
 * on every read. FindLanguage searches every entry, available or not, and falls back to the first
 * entry when no entry lists the id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Renvefen.Framework
{
    [CreateAssetMenu(menuName = "Renvefen/Framework/Language Config")]
    public class LanguageConfig : ScriptableObject, IVerify
    {
        /// <summary>
        /// A single entry in the language configuration.
        /// An entry represents a single language but may support one or more languages, because languages may depend on a common base language from which it inherits.
        /// </summary>
        [Serializable]
        public class Entry
        {
            [FormerlySerializedAs("comment")]
            [Tooltip("An editor only comment for this entry")]
            [SerializeField] private string m_Comment;
            [Tooltip("A reference the loca text asset that represents the language")]
            public LocaString languageString;
            /// <summary>
            /// FindLanguage matches the requested id against every id in this array.
            /// </summary>
            [Tooltip("Choose which languages represent the 'control'. For examaple, an 'English' control might represent two languages: EN_US and EN_GB.")]
            public LanguageId[] languages;
            [Tooltip("Whether to provide this language in the game")]
            public bool available = true;
        }

        /// <summary>
        /// Order matters: FindLanguage returns the first entry that lists a given id, and entry 0
        /// doubles as the fallback.
        /// </summary>
        [SerializeField] private Entry[] m_Languages = new Entry[0];

        public List<Entry> languages
        {
            get
            {
                // A new list is allocated on each read, so callers may change it without touching
                // m_Languages.
                List<Entry> entries = new List<Entry>(m_Languages.Length);
                for (int index = 0; index < m_Languages.Length; index++)
                {
                    if (m_Languages[index].available == false)
                    {
                        continue;
                    }
                    entries.Add(m_Languages[index]);
                }
                return entries;
            }
        }
        
        public Entry FindLanguage(LanguageId language)
        {
            for (int entryIndex = 0, maxEntryIndex = m_Languages.Length; entryIndex < maxEntryIndex; entryIndex++)
            {
                var entry = m_Languages[entryIndex];

                for (int languageIndex = 0, maxLanguageIndex = entry.languages.Length; languageIndex < maxLanguageIndex;
                     languageIndex++)
                {
                    if (entry.languages[languageIndex] == language)
                    {
                        return entry;
                    }
                }
            }
            
            // Reached when no entry lists the id, for example FR with entries for only DE and
            // EN_US; entry 0 is then returned whatever its available flag.
            return m_Languages[0];
        }

        public void Verify(VerifyArgs args)
        {
        }
    }
}
