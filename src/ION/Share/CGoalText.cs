/*
 * Holds a goal's display text, a name and a description, along with a SHORT_CUT_TYPE and two
 * untyped data values that go with it; nothing shown here fills it.
 */
using System;

namespace ION.Share
{
    /// <summary>
    /// 목표에 대한 텍스트 입니다.
    /// </summary>
    public class CGoalText
    {
        string m_strName;
        string m_strDescription;
        ION.Rule.SHORT_CUT_TYPE m_ShortcutType;
        /// <summary>
        /// Typed as object, so any value can be stored, and readers have to cast it back to the
        /// type that was stored.
        /// </summary>
        object m_ShotcutData;
        object m_ShotcutData2;
        public CGoalText() { }
        public string Name
        {
            set { m_strName = value; }
            get { return m_strName; }
        }
        public string Description
        {
            set { m_strDescription = value; }
            get { return m_strDescription; }
        }
        public ION.Rule.SHORT_CUT_TYPE ShortcutType
        {
            set { m_ShortcutType = value; }
            get { return m_ShortcutType; }
        }
        /// <summary>
        /// Declared with System.Object, which is the same type as the object keyword used for the
        /// field.
        /// </summary>
        public Object ShotcutData
        {
            set { m_ShotcutData = value; }
            get { return m_ShotcutData; }
        }
        public object ShotcutData2
        {
            set { m_ShotcutData2 = value; }
            get { return m_ShotcutData2; }
        }
    }
}
