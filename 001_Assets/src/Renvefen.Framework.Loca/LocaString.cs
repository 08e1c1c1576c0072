/*
 * A serializable reference to a localized text asset, plus four integers that form a Hash128.
 * Conversion to string, ToString and Format all resolve the text through LocaTextAsset.GetString
 * in the current game language.
 */
namespace Renvefen.Framework
{
    using System;
    using UnityEngine;

    [Serializable]
    public struct LocaString
    {
        [SerializeField]
        int m_g;

        [SerializeField]
        int m_u;

        [SerializeField]
        int m_i;

        [SerializeField]
        int m_d;

        [SerializeField]
        LocaTextAsset m_Asset;

        public Hash128 hash
        {
            get
            {
                return new Hash128((uint)m_g, (uint)m_u, (uint)m_i, (uint)m_d);
            }
        }

        public bool valid 
        {
            get
            {
                // Validity depends only on the asset reference; the hash fields are not checked.
                return m_Asset != null;
            }
        }

        public static implicit operator String(LocaString s)
        {
            return LocaTextAsset.GetString(s.m_Asset);
        }

        public String Format(params object[] args)
        {
            var result = LocaTextAsset.GetString(m_Asset);
            // The localized text is the format pattern, so placeholders such as {0} inside each
            // translation receive args.
            return string.Format(result, args);
        }

        public override String ToString()
        {
            return LocaTextAsset.GetString(m_Asset);
        }
    }
}
