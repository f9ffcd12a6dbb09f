/*
 * Maps uint keys to weapon animation types through a static Hashtable that the static constructor
 * fills once, before the first lookup. Keys with no registered entry resolve to the empty-hand
 * type.
 */
using UnityEngine;
using System.Collections;

namespace ION.Rule
{
    /// <summary>
    /// 무기별 삼장 타입
    /// </summary>
    public class WeaponAniTypeDataScript
    {
        private static Hashtable m_Dic;

        public WeaponAniTypeDataScript() { }

        static WeaponAniTypeDataScript()
        {
            m_Dic = new Hashtable();
            RegistAllData();
        }

        public static WEAPON_ANI_TYPE FindData(uint key)
        {
            // A key with no registered entry returns WAT_EMPTY_HAND.
            if (m_Dic.ContainsKey(key))
            {
                return (WEAPON_ANI_TYPE)m_Dic[key];
            }
            return WEAPON_ANI_TYPE.WAT_EMPTY_HAND;
        }

        private static void REGIST_DATA(uint key, WEAPON_ANI_TYPE data)
        {
            // Hashtable.Add throws on a duplicate key, so each key can be registered only once.
            m_Dic.Add(key, (WEAPON_ANI_TYPE)data);
        }

        private static void RegistAllData()
        {
        }

    }
}
