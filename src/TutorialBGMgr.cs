/*
 * Moves the tutorial focus marker and picks which of four arrow animations to play from the
 * target's position relative to the UI camera. Focus targets can be a UI world position, a unit
 * with a given role, or a unit by index; unit targets are projected from the render camera into UI
 * space, and a missing unit or camera falls back to the clear position.
 */
using UnityEngine;

using ION.Rule;
using ION.Simulation;


public class TutorialBGMgr : MonoBehaviour
{
    public Transform posClear;
    public AnimationAgent animationFocus;

    /// <summary>
    /// Resolved lazily by FindCamera, since SetPosition can be called before Start.
    /// </summary>
    UnityEngine.Camera uiCamera = null;

    string[] m_focusAnimationString = new string[]
    {
        "focus_arrow_1",
        "focus_arrow_2",
        "focus_arrow_3",
        "focus_arrow_4"
    };

    void Start()
    {
        FindCamera();
    }

    void Update()
    {
    }

    void FindCamera()
    {
        if (uiCamera == null)
        {
            uiCamera = NGUI_Main.Instance.NGUIMainCamera.camera;
        }
    }

    #region Interface

    /// <summary>
    /// Moves the marker to posClear, which serves as the resting spot when nothing is focused.
    /// </summary>
    public void Clear()
    {
        SetPosition(posClear.position);
    }

    public void SetPosition(Vector3 pos)
    {
        FindCamera();


        Vector3 posCamera = uiCamera.transform.position;

        // 카메라X : 좌 > 포커스X : 좌
        bool bIsLeft = pos.x < posCamera.x;

        // 카메라Y : 위 > 포커스Y : 위
        bool bIsTop = pos.y > posCamera.y;

        // 위치값
        int nQuadrantIndex = ((bIsLeft ? 1 : 0) * 1) + ((bIsTop ? 1 : 0) * 2);

        // Left adds 1 and top adds 2, so a target left of and above the camera gives 3 and plays
        // focus_arrow_4, while right and below gives 0 and plays focus_arrow_1.
        animationFocus.UIAnimation_Play(m_focusAnimationString[nQuadrantIndex]);


        transform.position = pos;
    }

    /// <summary>
    /// Finds the unit's scene object from its snapshot; if the object or the render camera is
    /// missing, the marker goes back to the clear position.
    /// </summary>
    void SetPosition(CClientUnit rUnit)
    {
        FindCamera();


        GameObject goFocus = ION_ObjectManager.FindObject(rUnit.Snapshot);
        if (goFocus != null)
        {
            Vector3 posUnit = goFocus.transform.position;

            
            Camera rRenderCamera = CSnapshotRule.FindRenderCamera();
            if (rRenderCamera == null)
            {
                Clear();
                return;
            }

            posUnit = rRenderCamera.WorldToViewportPoint(posUnit);


            // Viewport 0..1 coordinates are scaled to the base screen size and shifted by half, so
            // the origin sits at the centre; viewport (0.5, 0.5) becomes local (0, 0).
            posUnit.x *= CScreenRule.SCREEN_BASE_WIDTH;
            posUnit.y *= CScreenRule.SCREEN_BASE_HEIGHT;

            posUnit.x -= CScreenRule.SCREEN_BASE_WIDTH_HALF;
            posUnit.y -= CScreenRule.SCREEN_BASE_HEIGHT_HALF;

            posUnit.z = 0;


            transform.localPosition = posUnit;

            // Feeds the resulting world position back through the Vector3 overload so the arrow
            // direction is chosen the same way.
            SetPosition(transform.position);
        }
        else
        {
            // 실패 처리
            Clear();
        }
    }

    public void SetPosition(UNIT_ROLE_TYPE eType)
    {
        FindCamera();


        CClientUnit rUnit = null;
        // Looks up a unit with this role in the current land; none found clears the focus.
        if (CClientSimulationComponent.Instance.Land.LookupUnit(eType, ref rUnit) == true)
        {
            SetPosition(rUnit);
        }
        else
        {
            Clear();
        }
    }

    public void SetPosition(uint idxUnit)
    {
        FindCamera();


        CClientUnit rUnit = null;
        // Looks up a unit by index; none found clears the focus.
        if (UIHelper.LookupUnitByIndex(idxUnit, ref rUnit) == true)
        {
            SetPosition(rUnit);
        }
        else
        {
            Clear();
        }
    }

    #endregion
}
