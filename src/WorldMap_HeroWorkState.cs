/*
 * Shows an avatar's work status label on the world map. SetData stores the avatar's identity and
 * asks UIHelper for the status string. It activates the object with that text only when the lookup
 * returns false, and hides it otherwise.
 */
using UnityEngine;
using ION.Rule;
using ION.Simulation;

public class WorldMap_HeroWorkState : MonoBehaviour
{
    public UILabel WorkType_TextWork;

    CSimulationIdentity m_idAvatar;

    public void SetData(CClientAvatar rAvatar)
    {
        m_idAvatar = rAvatar.Self;
        string sWorkStatus = string.Empty;

        bool isShowingStatusText = UIHelper.LookupAvatarStatusString(rAvatar, ref sWorkStatus, false);
        if (isShowingStatusText == false)
        {
            WorkType_TextWork.text = sWorkStatus;
            Show();
        }
        else
        {
            Hide();
        }
    }

    private void Show()
    {
        NGUITools.SetActive(gameObject, true);
    }

    private void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
