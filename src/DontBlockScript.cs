/*
 * Maps block indexes to background resource paths, using a static table filled once by the static
 * constructor and read through FindData. An index that is not listed, such as 11 or 12, gives an
 * empty string rather than null.
 */
using System.Collections.Generic;

public class DontBlockScript
{
    static Dictionary<int, string> m_Dic;

    static DontBlockScript()
    {
        m_Dic = new Dictionary<int, string>();
        RegistAllData();
    }

    public static string FindData(int BlockIndex)
    {
        if (m_Dic.ContainsKey(BlockIndex))
        {
            return m_Dic[BlockIndex];
        }
        return string.Empty;
    }

    private static void REGIST_DATA(int BlockIndex, string path)
    {
        // Dictionary.Add throws on a repeated index, so each index can be registered only once; a
        // duplicate in RegistAllData would make static initialization fail.
        m_Dic.Add(BlockIndex, path);
    }

    private static void RegistAllData()
    {
        REGIST_DATA(7, "Background/Myspace/bgblock07");
        REGIST_DATA(8, "Background/Myspace/bgblock08");
        REGIST_DATA(9, "Background/Myspace/bgblock09");
        REGIST_DATA(10, "Background/Myspace/bgblock10");
        REGIST_DATA(13, "Background/Myspace/bgblock13");
        REGIST_DATA(14, "Background/Myspace/bgblock14");
        REGIST_DATA(15, "Background/Myspace/bgblock15");
        REGIST_DATA(16, "Background/Myspace/bgblock16");
        REGIST_DATA(19, "Background/Myspace/bgblock19");
        REGIST_DATA(20, "Background/Myspace/bgblock20");
        REGIST_DATA(22, "Background/Myspace/bgblock22");
        REGIST_DATA(25, "Background/Myspace/bgblock25");
        REGIST_DATA(26, "Background/Myspace/bgblock26");
        REGIST_DATA(27, "Background/Myspace/bgblock27");
        REGIST_DATA(28, "Background/Myspace/bgblock28");
    }
}
