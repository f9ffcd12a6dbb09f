using UnityEngine;

namespace ION.Rule
{
    /// <summary>
    /// Where the client's files are, and reading them. Paths are resource paths without an
    /// extension ("Table/ConfigTree", "Table/Language/ActorTextTree_KR"), read through the asset
    /// manager as the rest of the client reads them.
    /// </summary>
    public class CPathRule
    {
        /// <summary>
        /// A data table of the folder strFolder ("Table").
        /// </summary>
        public static string PathTable(string strFolder, string strName)
        {
            return strFolder + "/" + strName;
        }

        /// <summary>
        /// A text table in the language eType: Table/Language/NAME_KR for Korean, and so on.
        /// </summary>
        public static string PathLanguage(LOCALIZATION_TYPE eType, string strName)
        {
            return "Table/Language/" + strName + "_" + eType.ToString();
        }

        /// <summary>
        /// The client's option file, kept beside the other saved data of the application.
        /// </summary>
        public static string PathOptionFile()
        {
            return Application.persistentDataPath + "/ClientOption.xml";
        }

        /// <summary>
        /// The file the log callback writes errors and warnings to.
        /// </summary>
        public static string PathLogFile()
        {
            return Application.persistentDataPath + "/ClientLog.txt";
        }

        /// <summary>
        /// The text of a data file, through the asset manager (the table archive when tables are
        /// bundled, else the bundles or Resources). A missing file gives an empty text.
        /// </summary>
        public static string ReadText(string strFileName)
        {
            TextAsset rAsset = GameMain.AssetManager.LoadTextAsset(strFileName);
            if (rAsset == null)
            {
                return CDebugRule.ErrorReturn(strFileName, string.Empty);
            }

            return rAsset.text;
        }

        /// <summary>
        /// The text of a file the patcher needs before any bundle is there: always from Resources.
        /// </summary>
        public static string ReadPatch(string strFileName)
        {
            TextAsset rAsset = Resources.Load(strFileName, typeof(TextAsset)) as TextAsset;
            if (rAsset == null)
            {
                return CDebugRule.ErrorReturn(strFileName, string.Empty);
            }

            return rAsset.text;
        }
    }
}
