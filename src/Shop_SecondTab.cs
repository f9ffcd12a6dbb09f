/*
 * Header for a shop sub-tab. Setting TabType stores it and writes the localized title looked up in
 * TabType2Title by the enum's integer value. Start adds a TutorialUnit with a tab-specific ID for
 * four of the function tab types.
 */
using UnityEngine;

public class Shop_SecondTab : MonoBehaviour
{
    //-- inspector Option
    public UILabel              TextTitle;
    private ION.Rule.TAB_TYPE     m_TabType;

    //-- member field
    private uint[] TabType2Title = {
                                       0                                    // none
                                       ,(uint)400050108                     // 트리형 기능
                                       ,(uint)400050109                     // 공통
                                       ,(uint)400050110                     // 숙련도
                                       ,(uint)400050111                     // 발전
                                       ,(uint)400050101                     // 인기
                                       ,(uint)400050102                     // 에너지
                                       ,(uint)400050103                     // 소환석
                                       ,(uint)400050104                     // 장비
                                       ,(uint)400050105                     // 보석
                                       ,(uint)400050106                     // 골드
                                       ,(uint)400050107                     // 코인
                                       ,(uint)400050100                     // 세트
                                    };

    //-- Property
    public  ION.Rule.TAB_TYPE TabType
    {
        set
        {
            m_TabType = value;
            TextTitle.text = GetTitle(value);
        }
        get { return m_TabType; }
    }
    //-- MonoBehaviour
    void Start()
    {
         // Start reads TabType, so the type has to be assigned before Unity runs Start for the
         // tutorial hook to match. Tab types not listed get no TutorialUnit.
         switch(TabType)
        {
        case ION.Rule.TAB_TYPE.TAB_FUNCTION_TREE:
            TutorialUnit trutorialUnit1 = gameObject.AddComponent<TutorialUnit>();
            trutorialUnit1.ID = "SHOP_FUNCTION_TREE";
            break;
        case ION.Rule.TAB_TYPE.TAB_FUNCTION_COMMON:
            TutorialUnit trutorialUnit2 = gameObject.AddComponent<TutorialUnit>();
            trutorialUnit2.ID = "SHOP_FUNCTION_COMMON";
            break;
        case ION.Rule.TAB_TYPE.TAB_FUNCTION_MASTERY:
            TutorialUnit trutorialUnit3 = gameObject.AddComponent<TutorialUnit>();
            trutorialUnit3.ID = "SHOP_FUNCTION_MASTERY";
            break;
        case ION.Rule.TAB_TYPE.TAB_FUNCTION_PROFIT:
            TutorialUnit trutorialUnit4 = gameObject.AddComponent<TutorialUnit>();
            trutorialUnit4.ID = "SHOP_FUNCTION_PROFIT";
            break;
        }
    }
    void Update()
    {
    }

    private string GetTitle(ION.Rule.TAB_TYPE TabType)
    {
        // Example: a TAB_TYPE whose integer value is 2 reads the third table entry.
        return UIHelper.STR(TabType2Title[(int)TabType]);
    }
}
