/*
 * Shows one hero slot's name, level and status labels and its delete button. Dlg_HeroSelect fills
 * it with SetData for occupied slots and flips the delete button through SetEditMode.
 */
using UnityEngine;

using ION.Simulation;
using ION.Share;
using ION.Rule;

public class HeroDescription : MonoBehaviour
{
    public UILabel Text_KindName;
    public UILabel Text_Level;
    public UILabel Text_State;
    public GameObject objButtonDelete;

    // Use this for initialization
    void Start()
    {

    }
	
    // Update is called once per frame
    void Update()
    {
	
    }

    private void Clear()
    {
        UIHelper.ClearLabel(Text_KindName);
        UIHelper.ClearLabel(Text_Level);
        UIHelper.ClearLabel(Text_State);
    }

    /// <summary>
    /// Each label is optional, and a missing one is skipped. The level shows as, for example, "Lv.
    /// 12". The delete button always ends hidden.
    /// </summary>
    public void SetData(CClientAvatar rAvatar)
    {
        if (Text_KindName != null)
        {
            Text_KindName.text = UIHelper.GetAvatarName(rAvatar);
        }
        if (Text_Level != null)
        {
            Text_Level.text = string.Format("Lv. {0}", rAvatar.Level);
        }
        if (Text_State != null)
        {
            string strText = string.Empty;
            UIHelper.LookupAvatarStatusString(rAvatar, ref strText, false);
            Text_State.text = strText;
        }

        SetEditMode(false);
    }


    /// <summary>
    /// The delete button shows only while bEdit is true. A missing button is ignored.
    /// </summary>
    public void SetEditMode(bool bEdit)
    {
        if (objButtonDelete != null)
        {
            NGUITools.SetActive(objButtonDelete, bEdit);
        }
    }
}
