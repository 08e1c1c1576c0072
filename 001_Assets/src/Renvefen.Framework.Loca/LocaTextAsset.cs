/*
 * A ScriptableObject that holds one text per language and resolves it at runtime. Resolution picks
 * the language field, or English when AllUseEnglish is set, then expands $(this:xx) tokens with
 * this asset's other translations. Next it replaces substitute keys with other assets' text,
 * resolved recursively, and finally fills $(Platform) and $(PlatformGroup). A nested receiver
 * clears a per-asset cached string on every loaded asset when a language change message arrives.
 */
namespace Renvefen.Framework
{
    using System;
    using UnityEngine;

    [CreateAssetMenu(menuName = "Renvefen/Localized Text")]
    public sealed class LocaTextAsset :
        ScriptableObject,
        IVerify
    {
        [Serializable]
        struct SubstituteEntry
        {
            public string key;
            public LocaTextAsset text;
        }

        /// <summary>
        /// When set, GetStringInternal returns an empty string before any lookup, so even the
        /// "&lt;language: name&gt;" marker is not shown.
        /// </summary>
        [Tooltip("Use an empty string rather than the text. This might be useful for optional texts, such as tooltips, that you would like to wire, but don't provide an actual text just yet.")]
        [SerializeField]
        bool Empty;

        /// <summary>
        /// Forces the English text for every language; the token and substitute expansions still
        /// run on it afterwards.
        /// </summary>
        [SerializeField]
        bool AllUseEnglish;

        [Space(8)]
        [Tooltip("American / English")]
        [TextArea(1, 10)]
        [SerializeField]
        String EN_US;

        [Tooltip("German")]
        [TextArea(1, 10)]
        [SerializeField]
        String DE;

        [Tooltip("French")]
        [TextArea(1, 10)]
        [SerializeField]
        String FR;

        [Tooltip("Spanish")]
        [TextArea(1, 10)]
        [SerializeField]
        String ES;

        [Tooltip("Italian")]
        [TextArea(1, 10)]
        [SerializeField]
        String IT;

        [Tooltip("Portuguese")]
        [TextArea(1, 10)]
        [SerializeField]
        String PT;

        [Tooltip("Russian")]
        [TextArea(1, 10)]
        [SerializeField]
        String RU;

        [Tooltip("Japanese")]
        [TextArea(1, 10)]
        [SerializeField]
        String JA;

        [Tooltip("Chinese Simplified")]
        [TextArea(1, 10)]
        [SerializeField]
        String ZH_S;

        String m_CachedString;

        /// <summary>
        /// When true, GetString returns the asset's name instead of any text.
        /// </summary>
        static bool s_ShowIdentifier;

        /// <summary>
        /// Each entry names a key to find in the text and another asset whose text, in the same
        /// language, replaces it. Keys written as $(Platform:X) or $(PlatformGroup:X) are handled
        /// specially in GetStringInternal.
        /// </summary>
        [Tooltip("Substitutes allow to reuse other existing loca assets and paste them in another loca asset at runtime.")]
        [SerializeField]
        SubstituteEntry[] m_Substitutes = new SubstituteEntry[0];

        void ResetCache()
        {
            m_CachedString = null;
        }

        public static String GetString(LocaTextAsset asset)
        {
            return GetString(asset, LanguageUtility.gameLanguage);
        }

        static String GetString(LocaTextAsset asset, LanguageId language)
        {
            const bool cache = false;

            if(asset == null)
            {
                // A missing asset yields the literal "<null>" instead of throwing, so an
                // unassigned reference shows up in place of text.
                return "<null>";
            }

            if(s_ShowIdentifier)
            {
                return asset.name;
            }

            // cache is a constant false, so this branch and the store below are skipped, and every
            // call resolves the text anew.
            if(cache && asset.m_CachedString != null)
            {
                return asset.m_CachedString;
            }

            var result = GetStringInternal(asset, language);

            if(cache)
            {
                asset.m_CachedString = result;
            }

            return result;
        }

        static String GetStringInternal(LocaTextAsset asset, LanguageId language)
        {
            if(asset.Empty)
            {
                return string.Empty;
            }

            var platform = PlatformUtility.platformString;
            var platformGroup = PlatformUtility.platformGroupString;
            string result = GetOriginalString(asset, language);

            if(asset.AllUseEnglish)
            {
                result = asset.EN_US;
            }

            // Each $(this:xx) token, matched in any letter case, becomes this asset's text in that
            // language, letting one translation embed another; a null field inserts an empty
            // string.
            result = result.Replace("$(this:de)", asset.DE, StringComparison.OrdinalIgnoreCase);
            result = result.Replace("$(this:fr)", asset.FR, StringComparison.OrdinalIgnoreCase);
            result = result.Replace("$(this:es)", asset.ES, StringComparison.OrdinalIgnoreCase);
            result = result.Replace("$(this:it)", asset.IT, StringComparison.OrdinalIgnoreCase);
            result = result.Replace("$(this:pt)", asset.PT, StringComparison.OrdinalIgnoreCase);
            result = result.Replace("$(this:en)", asset.EN_US, StringComparison.OrdinalIgnoreCase);
            result = result.Replace("$(this:ru)", asset.RU, StringComparison.OrdinalIgnoreCase);
            result = result.Replace("$(this:ja)", asset.JA, StringComparison.OrdinalIgnoreCase);
            result = result.Replace("$(this:zh_s)", asset.ZH_S, StringComparison.OrdinalIgnoreCase);

            if(asset.m_Substitutes != null)
            {
                for(int i = 0; i < asset.m_Substitutes.Length; ++i)
                {
                    var substitute = asset.m_Substitutes[i];

                    // key may be rewritten by the platform check, so it is restored from the entry
                    // before the group check below.
                    var key = substitute.key;

                    // When X in a $(Platform:X) key equals the current platform string, the key is
                    // renamed to $(Platform), so this substitute fills the generic $(Platform)
                    // token. On other platforms the literal key stays, and it only matches that
                    // exact text.
                    if(key.StartsWith("$(Platform:", StringComparison.OrdinalIgnoreCase))
                    {
                        var platformAttributeString = String.Format("$(Platform:{0})", platform);
                        if(string.Equals(platformAttributeString, substitute.key, StringComparison.OrdinalIgnoreCase))
                        {
                            key = "$(Platform)";
                        }
                    }

                    // The substitute is resolved through GetString in the same language, so its
                    // own tokens and substitutes are expanded too.
                    result = result.Replace(key, GetString(substitute.text, language), StringComparison.OrdinalIgnoreCase);

                    key = substitute.key;

                    if(key.StartsWith("$(PlatformGroup:", StringComparison.OrdinalIgnoreCase))
                    {
                        var platformGroupAttributeString = String.Format("$(PlatformGroup:{0})", platformGroup);
                        if(string.Equals(platformGroupAttributeString, substitute.key, StringComparison.OrdinalIgnoreCase))
                        {
                            key = "$(PlatformGroup)";
                        }
                    }

                    // Each entry is applied twice, once with the platform-adjusted key and once
                    // with the group-adjusted key; for an ordinary key both passes use the same
                    // key.
                    result = result.Replace(key, GetString(substitute.text, language), StringComparison.OrdinalIgnoreCase);
                }
            }

            // $(Platform) and $(PlatformGroup) tokens that no matching substitute consumed are
            // filled with the platform names themselves.
            result = result.Replace("$(Platform)", PlatformUtility.platformString, StringComparison.OrdinalIgnoreCase);
            result = result.Replace("$(PlatformGroup)", PlatformUtility.platformGroupString, StringComparison.OrdinalIgnoreCase);

            // A null language field passes unchanged through every Replace and ends here, so a
            // blank German text, for example, shows as "<DE: assetName>".
            if(String.IsNullOrEmpty(result))
            {
                result = String.Format("<{0}: {1}>", language, asset.name);
            }

            return result;
        }

        static String GetOriginalString(LocaTextAsset asset, LanguageId language)
        {
            // Any other id, EN_EU included, falls back to the American English text.
            switch(language)
            {
                case LanguageId.DE: return asset.DE;
                case LanguageId.FR:
                case LanguageId.FR_CA: return asset.FR;
                case LanguageId.ES:
                case LanguageId.ES_MX: return asset.ES;
                case LanguageId.IT: return asset.IT;
                case LanguageId.PT: return asset.PT;
                case LanguageId.RU: return asset.RU;
                case LanguageId.JA: return asset.JA;
                case LanguageId.ZH_CN:
                case LanguageId.ZH_TW: return asset.ZH_S;

                case LanguageId.EN_US:
                case LanguageId.EN_EU:
                default: return asset.EN_US;
            }
        }

        void OnValidate()
        {
            // Blank inspector fields are stored as null, which resolution treats like empty text.
            if(String.IsNullOrEmpty(EN_US)) EN_US = null;
            if(String.IsNullOrEmpty(DE)) DE = null;
            if(String.IsNullOrEmpty(FR)) FR = null;
            if(String.IsNullOrEmpty(ES)) ES = null;
            if(String.IsNullOrEmpty(IT)) IT = null;
            if(String.IsNullOrEmpty(PT)) PT = null;
            if(String.IsNullOrEmpty(RU)) RU = null;
            if(String.IsNullOrEmpty(JA)) JA = null;
            if(String.IsNullOrEmpty(ZH_S)) ZH_S = null;
        }

        public void Verify(VerifyArgs args)
        {
        }

        /// <summary>
        /// Created and subscribed to language changes before the first scene loads; on each message
        /// it clears the cached string of every loaded LocaTextAsset.
        /// </summary>
        class ResetCacheInternal :
            IMessageReceiver<LanguageChangedMessage>,
            IMessageReceiver<PlatformChangedMessage>
        {
            static ResetCacheInternal s_Instance;

            [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
            static void InitializeOnLoad()
            {
                s_Instance = new ResetCacheInternal();
                Message.PermanentSubscribe<LanguageChangedMessage>(s_Instance);
            }

            static void ResetCache()
            {
                // FindObjectsOfTypeAll includes assets that no scene object references, so every
                // loaded instance drops its cache.
                var assets = Resources.FindObjectsOfTypeAll<LocaTextAsset>();
                for(int i = 0; i < assets.Length; ++i)
                {
                    assets[i].ResetCache();
                }
            }

            public void OnReceiveMessage(LanguageChangedMessage message)
            {
                ResetCache();
            }

            public void OnReceiveMessage(PlatformChangedMessage message)
            {
                ResetCache();
            }
        }
    }
}
