/*
 * Maps a figure ID to a two-slot array of attach-node paths indexed by armed type. An ArmedType
 * whose numeric value is 1 selects slot 0, and a value of 2 selects slot 1.
 */
using System.Collections;

namespace ION.Rule
{
    public class EquipInfoTable
    {
        private static Hashtable m_Dic;

        public EquipInfoTable() { }
        static EquipInfoTable()
        {
            m_Dic = new Hashtable();
            RegistAllData();
        }

        public static string FindAttachNode(uint figureID, ION.Rule.ArmedType eArmedType)
        {
            if (m_Dic.ContainsKey(figureID))
            {
                // An unregistered figure gives string.Empty, but a registered figure whose slot
                // was never set gives null. An ArmedType value other than 1 or 2 throws
                // IndexOutOfRangeException.
                return (m_Dic[figureID] as string[])[(int)eArmedType - 1];
            }

            return string.Empty;
        }

        private static void REGIST_DATA(uint figureID, ArmedType eArmedType, string path)
        {
            string[] pathes;
            if (m_Dic.ContainsKey(figureID))
            {
                pathes = (m_Dic[figureID] as string[]);
            }
            else
            {
                pathes = new string[2];
                m_Dic.Add(figureID, pathes);
            }

            // A later call for the same figure and armed type overwrites the earlier path.
            pathes[(int)eArmedType - 1] = path;
        }

        private static void RegistAllData()
        {
        }
    }
}
