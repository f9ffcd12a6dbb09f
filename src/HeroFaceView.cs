/*
 * Builds the row of hero face buttons and tracks the selected hero in a static ID shared by every
 * instance and by the static left/right helpers. Refresh destroys the old buttons and may
 * preselect a hero from a saved series index. It then creates one button per avatar, with grid IDs
 * starting at 1. OnGridReposition focuses the selected button. OnGridLerpFinish selects the button
 * at the given focus index and passes its hero ID to the event target, the model view and the
 * description view.
 */
using UnityEngine;
using System.Collections;

using ION.Share;
using ION.Rule;
using ION.Simulation;

public class HeroFaceView : MonoBehaviour
{
    public GameObject PrefabFaceButton;
    public UIDragObject DragObjectScriptSample;
    public UIGrid Grid_Face;

    public GameObject EventTarget;
    public HeroModelView heroModelView;
    public HeroDescriptionView heroDescriptionView;
    public string functionName = "OnSelect_Hero";

    /// <summary>
    /// Face button objects in inventory iteration order; element i holds the button whose grid ID
    /// is i + 1.
    /// </summary>
    private ArrayList m_FaceButtons = new ArrayList();
    /// <summary>
    /// Grid ID to focus after repositioning: 1 by default, or the ID of the selected hero's button.
    /// </summary>
    private int m_nFocusCount = 0;
    /// <summary>
    /// Static, so the selection survives this view being rebuilt and is shared with OnClick_Left
    /// and OnClick_Right.
    /// </summary>
    static private CSimulationIdentity s_heroID;

    public static bool IsSelected { get { return s_heroID != null; } }
    public static CSimulationIdentity HeroID
    {
        get
        {
            // When nothing is selected outside test mode, reading this getter selects the first
            // avatar the inventory yields. With an empty inventory it stays null.
            if (!IsSelected && NGUI_Main.IsTest == false)
            {
                foreach (CClientAvatar avatar in CClientSimulationComponent.Instance.Land.AvatarInventory.IterateContent())
                {
                    s_heroID = avatar.Self;
                    break;
                }
            }

            return s_heroID;
        }

        set
        {
            s_heroID = value;
        }
    }

    public static CClientAvatar Hero
    {
        get
        {
            if (NGUI_Main.IsTest == true)
            {
                return null;
            }

            CClientAvatar avatar = null;
            // Reading HeroID here can itself select the first avatar when nothing is selected yet.
            CClientSimulationComponent.Instance.Land.AvatarInventory.LookupContent<CClientAvatar>(HeroID, out avatar);

            return avatar;
        }
    }

    public int HeroCount
    {
        // Counts the buttons built by the last Refresh, not the avatars in the inventory. It is
        // zero in test mode because Refresh clears the buttons before returning.
        get { return m_FaceButtons.Count; }
    }

    private bool m_bStarted = false;
    private Vector3 m_gridFristPosition;

    void Start()
    {
        // This guard lets Refresh call Start early without recording the grid's start position
        // twice.
        if (m_bStarted)
        {
            return;
        }

        m_bStarted = true;

        m_gridFristPosition = Grid_Face.transform.localPosition;
        Grid_Face.SetStartPosition(m_gridFristPosition);
    }

    public void Hide()
    {
        if (heroModelView != null)
        {
            heroModelView.Hide();
        }
    }

    public void Init()
    {
        Refresh();
        if (heroDescriptionView != null)
        {
            heroDescriptionView.HeroID = HeroID;
        }
    }

    public void Refresh()
    {
        if (m_bStarted == false)
        {
            Start();
        }

        // Old buttons are destroyed before the test-mode check, so test mode ends with an empty
        // row.
        Clear();

        if (NGUI_Main.IsTest == true)
        {
            return;
        }

        Grid_Face.ResetPosition();

        CClientLand land = CClientSimulationComponent.Instance.Land;

		//시리즈 용사 출전 처리
        uint SeriesIndex = UISavedValue.ShortCutData_SeriesIndex;
        // A non-zero saved series index selects the first avatar whose kind is in that series'
        // kind list, then resets the index to 0 so it applies only once. If the table or the
        // series entry is missing, Refresh returns with no buttons built and the index unchanged.
        if (SeriesIndex != 0)
        {
            CSeriesDataTable oSeriesTable = null;
            if (CClientShareComponent.Instance.LookupTable<CSeriesDataTable>(TABLE_TYPE.SERIES_DATA, ref oSeriesTable) == false)
            {
                return;
            }

            CSeriesData seriesData = null;

            if (oSeriesTable.LookupData(SeriesIndex, ref seriesData) == false)
            {
                return;
            }

            foreach (CClientAvatar avatar in land.AvatarInventory.IterateContent())
            {
                // KindIndex를 가지면 된다!
                if (seriesData.KindList.Contains(avatar.KindIndex) == true)
                {
                    // If no avatar matches, the previous selection stays.
                    HeroID = avatar.Self;

                    break;
                }
            }

            UISavedValue.ShortCutData_SeriesIndex = 0;
        }

        // 얼굴 버튼
        int nIdCounter = 1;
        // Focus defaults to the first button and is overwritten below when the selected hero's
        // button is found.
        m_nFocusCount = nIdCounter;
        foreach (CClientAvatar avatar in land.AvatarInventory.IterateContent())
        {
            GameObject FaceObject = NGUITools.AddChild(Grid_Face.gameObject, PrefabFaceButton);
            Vector3 pos = FaceObject.transform.localPosition;
            pos.x -= 2000;
            FaceObject.transform.localPosition = pos;
            House_FaceButton face = FaceObject.GetComponent<House_FaceButton>();
            face.HeroID = avatar.Self;

            UIButton_GridFocus grid = FaceObject.GetComponent<UIButton_GridFocus>();
            grid.targetGrid = Grid_Face;
            grid.ID = nIdCounter;

            // Example: with three avatars and the selected hero second, that hero's button gets ID
            // 2 and m_nFocusCount becomes 2.
            if ( ( HeroID != null ) && ( avatar.Self.IsSame(HeroID) ) )
            {
                m_nFocusCount = nIdCounter;
            }

            // 드래그용 오브젝트
            UIDragObject dragObject = FaceObject.AddComponent<UIDragObject>();
            // Each button gets its own drag component, configured by Copy from
            // DragObjectScriptSample.
            dragObject.Copy(DragObjectScriptSample);

            m_FaceButtons.Add(FaceObject);
            ++nIdCounter;
        }

        // Only the layout is requested here; the focus index is applied in OnGridReposition.
        Grid_Face.repositionNow = true;
    }

    private void Clear()
    {
        foreach (GameObject gameObject in m_FaceButtons)
        {
            // DestroyImmediate removes the objects within this call, so the old buttons are gone
            // from the grid before new ones are added.
            DestroyImmediate(gameObject);
        }

        m_FaceButtons.Clear();
    }

    /// <summary>
    /// 그리드가 보내는 메시지
    /// </summary>
    void OnGridLerpFinish(int focusIndex)
    {
        // Grid IDs start at 1, so focus index 1 maps to list element 0.
        GameObject objet = m_FaceButtons[focusIndex - 1] as GameObject;
        OnSelect_Hero(objet);
    }

    /// <summary>
    /// 그리드가 보내는 메시지
    /// </summary>
    void OnGridReposition()
    {
        Grid_Face.SetFocusIndex(m_nFocusCount);
    }

    void OnSelect_Hero(GameObject obj)
    {
        // The selection is taken from the button's HeroID. It is sent to the event target under
        // functionName without requiring a receiver, and to both views, which rebuild on their
        // next Update.
        House_FaceButton button = obj.GetComponent<House_FaceButton>();
        HeroID = button.HeroID;

        if (EventTarget != null)
        {
            EventTarget.SendMessage(functionName, HeroID, SendMessageOptions.DontRequireReceiver);
        }

        if (heroModelView != null)
        {
            heroModelView.HeroID = HeroID;
        }

        if (heroDescriptionView != null)
        {
            heroDescriptionView.HeroID = HeroID;
        }
    }

    public void SetGaugeDesriptionType(HeroDescriptionView.GAUGE_TYPE eGaugeType)
    {
        heroDescriptionView.GaugeType = eGaugeType;
    }

    /// <summary>
    /// Moves the selection to the previous avatar in iterator order, wrapping from the first to the
    /// last, and returns true only if the selection changed. Example: with 3 avatars and the hero
    /// at index 0, the index goes to -1 and then wraps to 2. A hero not in the list also starts
    /// from 0 and wraps to the last avatar. With one avatar, it returns false.
    /// </summary>
    public static bool OnClick_Left()
    {
        int index = 0;

        CClientLand land = CClientSimulationComponent.Instance.Land;
        CAvatarIterator it = land.AvatarInventory.Iterator();
        for (int i = 0, cnt = it.AvatarList.Count; i < cnt; i++)
        {
            var avatar = it.AvatarList[i];
            if (avatar.Self.IsSame(HeroID))
            {
                index = i;
                break;
            }
        }
        --index;
        if (index < 0)
        {
            index = it.AvatarList.Count - 1;
        }
        
        CClientAvatar clientAvatar = it.AvatarList[index];
        if (clientAvatar.Self.IsSame(HeroID) == false)
        {
            HeroID = clientAvatar.Self;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Mirror of OnClick_Left that moves to the next avatar, wrapping from last to first. Example:
    /// with 3 avatars and the hero at index 2, the index goes to 3 and then wraps to 0. A hero not
    /// in the list starts from 0 and moves to index 1 when there are at least two avatars.
    /// </summary>
    public static bool OnClick_Right()
    {
        int index = 0;

        CClientLand land = CClientSimulationComponent.Instance.Land;
        CAvatarIterator it = land.AvatarInventory.Iterator();
        for (int i = 0, cnt = it.AvatarList.Count; i < cnt; i++)
        {
            var avatar = it.AvatarList[i];
            if (avatar.Self.IsSame(HeroID))
            {
                index = i;
                break;
            }
        }
        ++index;
        if (index >= it.AvatarList.Count)
        {
            index = 0;
        }
        CClientAvatar clientAvatar = it.AvatarList[index];
        if (clientAvatar.Self.IsSame(HeroID) == false)
        {
            HeroID = clientAvatar.Self;
            return true;
        }

        return false;
    }
}
