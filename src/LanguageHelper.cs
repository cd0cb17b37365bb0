/*
 * Maps the language Unity reports for the system to an uppercase two-letter code, and falls back
 * to EN for Unknown and for any language without a case.
 */
using UnityEngine;

public class LanguageHelper
{
    
    /// <summary>
    /// Reads Application.systemLanguage on every call, so the result follows the current device
    /// setting and is never cached.
    /// </summary>
    public static string Get2LetterISOCodeFromSystemLanguage()
    {
        SystemLanguage lang = Application.systemLanguage;
        // This default is used for any SystemLanguage value the switch does not list, so such a
        // language returns EN.
        string code = "EN";
        switch (lang)
        {
            case SystemLanguage.Afrikaans:
                {
                    code = "AF";
                    break;
                }
            case SystemLanguage.Arabic:
                {
                    code = "AR";
                    break;
                }
            case SystemLanguage.Basque:
                {
                    // EU is the Basque language code, not a region.
                    code = "EU";
                    break;
                }

            case SystemLanguage.Belarusian:
                {
                    code = "BY";
                    break;
                }

            case SystemLanguage.Bulgarian:
                {
                    code = "BG";
                    break;
                }

            case SystemLanguage.Catalan:
                {
                    code = "CA";
                    break;
                }

            case SystemLanguage.Chinese:
                {
                    // Every language Unity reports as Chinese gets the single code ZH, not the
                    // country code CN.
                    code = "ZH";
                    break;
                }

            case SystemLanguage.Czech:
                {
                    // This is the language code CS, not the Czech country code CZ.
                    code = "CS";
                    break;
                }

            case SystemLanguage.Danish:
                {
                    // DA, not the Danish country code DK.
                    code = "DA";
                    break;
                }

            case SystemLanguage.Dutch:
                {
                    // NL comes from the native name Nederlands.
                    code = "NL";
                    break;
                }

            case SystemLanguage.English:
                {
                    // This matches the default, so removing the case would not change the result.
                    code = "EN";
                    break;
                }

            case SystemLanguage.Estonian:
                {
                    // ET is the language code, while EE is the Estonian country code.
                    code = "ET";
                    break;
                }

            case SystemLanguage.Faroese:
                {
                    code = "FO";
                    break;
                }

            case SystemLanguage.Finnish:
                {
                    code = "FI";
                    break;
                }

            case SystemLanguage.French:
                {
                    code = "FR";
                    break;
                }

            case SystemLanguage.German:
                {
                    // DE comes from the native name Deutsch.
                    code = "DE";
                    break;
                }

            case SystemLanguage.Greek:
                {
                    // EL, not the Greek country code GR.
                    code = "EL";
                    break;
                }

            case SystemLanguage.Hebrew:
                {
                    // IW is the older ISO 639 code for Hebrew.
                    code = "IW";
                    break;
                }

            case SystemLanguage.Hungarian:
                {
                    code = "HU";
                    break;
                }

            case SystemLanguage.Icelandic:
                {
                    code = "IS";
                    break;
                }

            case SystemLanguage.Indonesian:
                {
                    // IN is the older ISO 639 code for Indonesian.
                    code = "IN";
                    break;
                }

            case SystemLanguage.Italian:
                {
                    code = "IT";
                    break;
                }

            case SystemLanguage.Japanese:
                {
                    // JA, not the Japanese country code JP.
                    code = "JA";
                    break;
                }

            case SystemLanguage.Korean:
                {
                    // KO, not the Korean country code KR.
                    code = "KO";
                    break;
                }

            case SystemLanguage.Latvian:
                {
                    code = "LV";
                    break;
                }

            case SystemLanguage.Lithuanian:
                {
                    code = "LT";
                    break;
                }

            case SystemLanguage.Norwegian:
                {
                    // A single code NO covers all Norwegian.
                    code = "NO";
                    break;
                }

            case SystemLanguage.Polish:
                {
                    code = "PL";
                    break;
                }

            case SystemLanguage.Portuguese:
                {
                    code = "PT";
                    break;
                }

            case SystemLanguage.Romanian:
                {
                    code = "RO";
                    break;
                }

            case SystemLanguage.Russian:
                {
                    code = "RU";
                    break;
                }

            case SystemLanguage.SerboCroatian:
                {
                    // SH is the ISO 639 code for Serbo-Croatian as a single language.
                    code = "SH";
                    break;
                }

            case SystemLanguage.Slovak:
                {
                    code = "SK";
                    break;
                }

            case SystemLanguage.Slovenian:
                {
                    // SL, not the Slovenian country code SI.
                    code = "SL";
                    break;
                }

            case SystemLanguage.Spanish:
                {
                    // ES comes from the native name Español.
                    code = "ES";
                    break;
                }

            case SystemLanguage.Swedish:
                {
                    // SV, not the Swedish country code SE.
                    code = "SV";
                    break;
                }

            case SystemLanguage.Thai:
                {
                    code = "TH";
                    break;
                }

            case SystemLanguage.Turkish:
                {
                    code = "TR";
                    break;
                }

            case SystemLanguage.Ukrainian:
                {
                    // UK here means Ukrainian, not the United Kingdom.
                    code = "UK";
                    break;
                }

            // Unknown maps explicitly to the same EN fallback.
            case SystemLanguage.Unknown:
                {
                    code = "EN";
                    break;
                }

            case SystemLanguage.Vietnamese:
                {
                    code = "VI";
                    break;
                }
        }

        // Always two uppercase letters, because every branch and the default assign one.
        return code;
    }

}
