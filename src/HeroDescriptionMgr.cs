/*
 * Shows the name, level and experience gauge of one hero avatar in the UI. Setting HeroID only
 * records the id and raises a flag. The next Update looks the avatar up in the land's avatar
 * inventory and writes the labels, so several assignments within one frame cause a single refresh.
 */
using UnityEngine;

public class HeroDescriptionMgr : MonoBehaviour {

    public UILabel Text_HeroName;
    public UILabel Text_HeroLevel;
    public LabelMoverMgr NameMoverMgr;
    public GaugeBar_NormalType gaugeXP;

    private ION.Simulation.CSimulationIdentity m_idHero;
    private bool m_bRefresh = false;

    public ION.Simulation.CSimulationIdentity HeroID
    {
        set
        {
            if (value == null)
                return;

            // When the ids match, the existing reference is kept, but the refresh flag is still
            // raised, so assigning the same hero again still redraws it.
            if(m_idHero==null || !m_idHero.IsSame(value))
                m_idHero = value;

            m_bRefresh = true;
        }
        get
        {
            return m_idHero;
        }
    }

    void Update()
    {
        if (m_bRefresh)
        {
            Refresh();
            m_bRefresh = false;
        }
    }

    void Refresh()
    {
        ION.Simulation.CClientLand land = ION.Simulation.CClientSimulationComponent.Instance.Land;
        ION.Rule.CDebugRule.Assert("", null != land);

        ION.Simulation.CClientAvatar rAvatar = null;
        
        if (land.AvatarInventory.LookupContent<ION.Simulation.CClientAvatar>(m_idHero, out rAvatar))
        {
            string strName = UIHelper.GetAvatarName(rAvatar);

            if (null != NameMoverMgr)
            {
                NameMoverMgr.SetText(strName);
                NameMoverMgr.DoOnWhenSizeOver();
            }
            else
            {
                Text_HeroName.text = strName;
            }

            Text_HeroLevel.text = string.Format("Lv. {0}", rAvatar.Level);

            gaugeXP.Set( rAvatar.Xp );
        }
    }
}
