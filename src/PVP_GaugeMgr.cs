/*
 * Drives the PvP score bar and the CP label. Refresh updates the CP text first, then sets the
 * slider to the hero team's share of all team points and shows the blue or red marker depending on
 * which side of one half the share falls. The static This reference is set in Awake and cleared in
 * OnDestroy.
 */
using UnityEngine;

using ION.Rule;
using ION.Simulation;

public class PVP_GaugeMgr : MonoBehaviour {

    public UISlider     pvpSlider   = null;
    public GameObject   BlueObject  = null;
    public GameObject   RedObject   = null;
    public UILabel      textCP      = null;

    #region static

    static PVP_GaugeMgr ms_This = null;
    public static PVP_GaugeMgr This { get { return ms_This; } }

    void Awake()
    {
        ms_This = this;
    }

    void OnDestroy()
    {
        ms_This = null;
    }

    #endregion

    #region Public

    public void Refresh()
    {
        RefreshCp();

		// CP is updated before these early returns, so it is shown even with no PvP manager, no
		// teams or no hero.
		if (PVPManager.This == null)
			return;

        if (PVPManager.This.TeamCount == 0)
            return;

        CClientAvatar rHero = CClientSimulationComponent.Instance.Hero;
        if (rHero == null)
            return;

        int longestPoint = 0;
        int curPoint = 0;

        for (int i = 0; i < PVPManager.This.TeamCount; ++i)
        {
            longestPoint += PVPManager.This.TeamPoints[i];

            // TeamIndex is 1-based against the 0-based TeamPoints array: TeamIndex 1 reads
            // TeamPoints[0]. A hero TeamIndex of 0 matches no team, so curPoint stays 0.
            if (i + 1 == rHero.TeamIndex)
            {
                curPoint = PVPManager.This.TeamPoints[i];
            }
        }

        // longestPoint holds the sum of all team points. Example: points 30 and 10 with the hero
        // on team 1 give 30/40 = 0.75, and no points at all puts the bar at 0.5.
        float fPercent = (longestPoint == 0) ? 0.5f : (float)curPoint / (float)longestPoint;

        pvpSlider.sliderValue = fPercent;
        pvpSlider.ForceUpdate();

        // Blue
        if (fPercent < 0.5f)
        {
            NGUITools.SetActive(BlueObject, true);
            NGUITools.SetActive(RedObject, false);
        }

        // Red
        else if (fPercent > 0.5f)
        {
            NGUITools.SetActive(BlueObject, false);
            NGUITools.SetActive(RedObject, true);
        }

        else
        {
            // A share of exactly 0.5, including the no-points case, hides both markers.
            NGUITools.SetActive(BlueObject, false);
            NGUITools.SetActive(RedObject, false);
        }
    }

    public void RefreshCp()
    {
        CClientLand rLand = CClientSimulationComponent.Instance.Land;
        textCP.text = UIHelper.MoneyNumber(rLand.Cp.Current);
    }

    # endregion
}
