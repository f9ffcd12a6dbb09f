/*
 * Answers platform and language questions. It reads the market type from VersionSetting and the OS
 * version and locale from a platform utility singleton. It also maps Unity's SystemLanguage to
 * LOCALIZATION_TYPE, LOCALIZATION_TYPE to the LANGUAGE_FOR_GAME used for the wiki, and
 * RuntimePlatform to a one-letter code. Values a mapping does not list fall back to English, or to
 * '\0' for the platform code.
 */
using UnityEngine;


namespace ION.Rule {
    /// <summary>
    /// Class that has specification function.
    /// </summary>
    public class CSystemRule {

        public static MARKET_TYPE GetCurrentMarketType() {
            return VersionSetting.CURRENT_MARKET_TYPE;
        }

        public static string GetOSVersion() {
            return LittleLgendsUtillAndroid.This.GetOSVersion();
        }

        /// <summary>
        /// 프로젝트에서 사용하는 Locale record를 리턴한다.       
        /// 하위 시스템별 Lcoale을 고려해야한다. 
        /// </summary>
        public static string GetCurrentLocale() {
            return LittleLgendsUtillAndroid.This.GetCurrentLocale();
        }

        public static string GetCurrentLanguage() {
            // Returns the same fixed text on every platform, not a language name.
            return "Only Use IOS";
        }

        /// <summary>
        /// 위키용 언어
        /// </summary>
        /// <returns>Wiki language string</returns>
        public static string GetGameLanguage_Wiki( LOCALIZATION_TYPE eType ) {
            // The enum member name itself is the returned text, so KR yields "KOR".
            LANGUAGE_FOR_GAME eLanguageForGame = GetGameLanguageType_Wiki(eType);
            return eLanguageForGame.ToString();
        }

        public static LANGUAGE_FOR_GAME GetGameLanguageType_Wiki(LOCALIZATION_TYPE eType) {

            switch (eType) {
                case LOCALIZATION_TYPE.KR:
                    return LANGUAGE_FOR_GAME.KOR;
                case LOCALIZATION_TYPE.EN:
                    return LANGUAGE_FOR_GAME.ENG;
                case LOCALIZATION_TYPE.FR:
                    return LANGUAGE_FOR_GAME.FRE;
                case LOCALIZATION_TYPE.DE:
                    return LANGUAGE_FOR_GAME.GER;
                case LOCALIZATION_TYPE.JP:
                    return LANGUAGE_FOR_GAME.JPN;

                // CH and ZH map to separate codes; GetLocalizationType decides between them from
                // the locale.
                case LOCALIZATION_TYPE.CH:
                    return LANGUAGE_FOR_GAME.CHI;
                case LOCALIZATION_TYPE.ZH:
                    return LANGUAGE_FOR_GAME.ZHO;

                default:
                    return LANGUAGE_FOR_GAME.ENG;
            }
        }

        public static LOCALIZATION_TYPE GetLocalizationType(SystemLanguage systemLanguage) {
            switch (systemLanguage) {
                case SystemLanguage.Korean:
                    return LOCALIZATION_TYPE.KR;

                case SystemLanguage.English:
                    return LOCALIZATION_TYPE.EN;

                case SystemLanguage.French:
                    return LOCALIZATION_TYPE.FR;

                case SystemLanguage.German:
                    return LOCALIZATION_TYPE.DE;

                case SystemLanguage.Japanese:
                    return LOCALIZATION_TYPE.JP;

                // Unity reports a single Chinese value, so the locale string picks the variant.
                // Exactly "zh_TW", compared case-sensitively, gives CH; any other locale gives ZH.
                case SystemLanguage.Chinese:
                    Debug.Log("Language SystemLanguage.Chinese : " + CSystemRule.GetCurrentLocale());
                    if (CSystemRule.GetCurrentLocale().Equals("zh_TW")) {
                        return LOCALIZATION_TYPE.CH;
                    }
                    else {
                        return LOCALIZATION_TYPE.ZH;
                    }

                default:
                    return LOCALIZATION_TYPE.EN;
            }
        }

        public static char GetPlatformCharacter(RuntimePlatform platform) {
            switch (platform) {
                case RuntimePlatform.Android:
                    return 'A';

                case RuntimePlatform.IPhonePlayer:
                    return 'I';

                // Both web players share 'W'. Any platform not listed, editors included, returns
                // the null character.
                case RuntimePlatform.OSXWebPlayer:
                case RuntimePlatform.WindowsWebPlayer:
                    return 'W';

                default:
                    return '\0';
            }
        }
    }
}
