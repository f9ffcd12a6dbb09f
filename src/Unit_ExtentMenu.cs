/*
 * Keeps the expansion menu over the expand cursor every frame. The cursor's world position is
 * projected through the render camera to viewport space, scaled to the base screen size, shifted
 * by the half sizes so the centre is the origin, and raised by offsetY, keeping its own z.
 */
using UnityEngine;
using ION.Rule;

// 확장 메뉴 오브젝트의 Script 
public class Unit_ExtentMenu : MonoBehaviour
{
    private Vector3 posTarget;

    public float offsetY = 40f;                    // 좌표 보정


    void Start()
    {   
    }

    void Update()
    {
        SetPosition();
    }

    public void SetPosition()
    {
        Camera cam = ION.Rule.CSnapshotRule.FindRenderCamera();
        if (cam == null)
        {
            return;
        }

        posTarget = ElpisBaseLoad.ExpandCusor.GetNameCardPos();                            // 커서 포스 갱신

        posTarget = cam.WorldToViewportPoint(posTarget);
        posTarget.x *= CScreenRule.SCREEN_BASE_WIDTH;
        posTarget.y *= CScreenRule.SCREEN_BASE_HEIGHT;

        posTarget.x -= CScreenRule.SCREEN_BASE_WIDTH_HALF;
        posTarget.y -= (CScreenRule.SCREEN_BASE_HEIGHT_HALF - offsetY);

        posTarget.z = transform.localPosition.z;

        transform.localPosition = posTarget;
    }
}
