/*
 * Resolves and caches the player's language as a LanguageId. systemLanguage maps
 * Application.systemLanguage to an ISO-style code and converts it through CodeToLanguageId,
 * computing it only on first read. gameLanguage starts out as the system language and can be
 * overridden; each real change is broadcast as a LanguageChangedMessage through Message.Send so
 * receivers can react.
 */
using UnityEngine;

namespace Renvefen.Framework
{
    public static class LanguageUtility
    {
        /// <summary>
        /// LanguageId.Undefined marks "not read yet"; every return path of CodeToLanguageId yields
        /// a named id, so after the first read the cached value is reused.
        /// </summary>
        private static LanguageId s_CachedSystemLanguage;
        
        /// <summary>
        /// Undefined means no game language has been chosen; setting it back to Undefined makes the
        /// next read fall back to the system language again.
        /// </summary>
        private static LanguageId s_CachedGameLanguage;

        public static LanguageId gameLanguage
        {
            get
            {
                // Game language set already?
                if (s_CachedGameLanguage != LanguageId.Undefined)
                {
                    return s_CachedGameLanguage;
                }
                
                // The default game language is the system language
                s_CachedGameLanguage = systemLanguage;

                return s_CachedGameLanguage;
            }
            set
            {
                // If the cached language is already value, just return
                if (s_CachedGameLanguage == value)
                {
                    return;
                }

                // The cache is updated before the message is sent, so receivers that read
                // gameLanguage see the new value.
                s_CachedGameLanguage = value;

                var message = new LanguageChangedMessage();
                
                Message.Send(message);
            }
        }
        
        /// <summary>
        /// Read-only and lazily computed via GetSystemLanguage, unlike gameLanguage which also has
        /// a setter.
        /// </summary>
        public static LanguageId systemLanguage
        {
            get
            {
                if (s_CachedSystemLanguage != LanguageId.Undefined)
                {
                    return s_CachedSystemLanguage;
                }
                
                s_CachedSystemLanguage = GetSystemLanguage();

                return s_CachedSystemLanguage;
            }
        }

        private static LanguageId GetSystemLanguage()
        {
            // https://docs.unity3d.com/ScriptReference/SystemLanguage.html
            string isoCode = "en-us";
            // isoCode starts as "en-us", so any system language without a case below, such as
            // Swedish, resolves to EN_US.
            SystemLanguage systemLanguage = Application.systemLanguage;
            switch (systemLanguage)
            {
                case SystemLanguage.German:
                {
                    isoCode = "de";
                    break;
                }
                case SystemLanguage.English:
                {
                    // We can not detect EN_US versus EN_GB
                    isoCode = "en";
                    break;
                }
                case SystemLanguage.Spanish:
                {
                    isoCode = "es";
                    break;
                }
                case SystemLanguage.French:
                {
                    isoCode = "fr";
                    break;
                }
                case SystemLanguage.Italian:
                {
                    isoCode = "it";
                    break;
                }
                case SystemLanguage.Japanese:
                {
                    isoCode = "ja";
                    break;
                }
                case SystemLanguage.Korean:
                {
                    isoCode = "ko";
                    break;
                }
                case SystemLanguage.Dutch:
                {
                    isoCode = "nl";
                    break;
                }
                case SystemLanguage.Portuguese:
                {
                    isoCode = "pt";
                    break;
                }
                case SystemLanguage.Russian:
                {
                    isoCode = "ru";
                    break;
                }
                case SystemLanguage.ChineseSimplified:
                {
                    isoCode = "zh-hans";
                    break;
                }
                // Plain Chinese yields "zh", which CodeToLanguageId maps to ZH_CN, the same result
                // as ChineseSimplified.
                case SystemLanguage.Chinese:
                {
                    isoCode = "zh";
                    break;
                }
                case SystemLanguage.ChineseTraditional:
                {
                    isoCode = "zh-hant";
                    break;
                }
            }
                
            return CodeToLanguageId(isoCode);
        }
        
        private static LanguageId CodeToLanguageId(string isoCode)
        {
            string code = isoCode;

            // Null or empty codes return EN_US before any string work is done.
            if (string.IsNullOrEmpty(isoCode))
            {
                return LanguageId.EN_US;
            }

            // Lowercasing and trimming let input such as " EN-GB " match the lowercase cases
            // below.
            code = code.ToLower().Trim();

            // Everything from the first null character on is dropped, so "de\0xx" becomes "de".
            if (code.Contains("\0"))
            {
                code = code.Substring(0, code.IndexOf('\0'));
            }

            // Check exact match
            switch (code)
            {
                case "de": return LanguageId.DE;
                case "en": return LanguageId.EN_US; // Warning here, we cannot differentiate between en-US and en-GB; and EN is a valid ISO code for the whole family of English languages!
                case "en-gb": return LanguageId.EN_GB;
                case "en-us": return LanguageId.EN_US;
                case "es": return LanguageId.ES; 
                case "es-419": return LanguageId.ES_MX;
                case "fr": return LanguageId.FR;
                case "fr-ca": return LanguageId.FR_CA;
                case "it": return LanguageId.IT;
                case "ja": return LanguageId.JA;
                case "ko": return LanguageId.KO;
                case "nl": return LanguageId.NL;
                case "pt": return LanguageId.PT;
                case "ru": return LanguageId.RU;
                case "zh": return LanguageId.ZH_CN; // Warning! There are two variations of Chinese ISO codes: (zh-Hans) and (zh-Hant).
                case "zh-cn": return LanguageId.ZH_CN;
                case "zh-hans": return LanguageId.ZH_CN;
                case "zh-hant": return LanguageId.ZH_TW;
                case "zh-tw": return LanguageId.ZH_TW;

                default:
                {
                    // Fallback #2. If the language does not exist, try to strip anything after a "-" character
                    // For example, "en-au" returns "en", and "pt-001" returns "pt".
                    if (isoCode.IndexOf('-') != -1)
                    {
                        // The cut is taken from the original isoCode rather than the normalized
                        // code, and the recursive call normalizes again: "FR-BE" is cut to "FR",
                        // lowercased to "fr" and gives FR, while "zh-hant-hk" is cut at its first
                        // dash to "zh" and gives ZH_CN.
                        isoCode = isoCode.Substring(0, isoCode.IndexOf('-'));

                        return CodeToLanguageId(isoCode);
                    }
                    break;
                }
            }

            // Reached when the code has no dash and matches no case, for example "sv"; each
            // recursion removes a dash, so the recursion always ends.
            return LanguageId.EN_US;
        }
    }
}
