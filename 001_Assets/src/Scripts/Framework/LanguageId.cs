/*
 * Language ids, some with a regional variant; Undefined is 0, the value an unset field holds.
 */
namespace Renvefen.Framework
{
    //  Language of the framework's localization.
    //
    public enum LanguageId
    {
        Undefined = 0,
        DE,
        EN_US,
        EN_GB,
        EN_EU,
        ES,
        ES_MX,
        FR,
        FR_CA,
        IT,
        JA,
        KO,
        NL,
        PT,
        RU,
        ZH_CN,
        ZH_TW
    }
}
