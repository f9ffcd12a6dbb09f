/*
 * Shows a marker over a land block chosen for expansion and keeps the hero camera zoomed out on a
 * fixed tile while it is shown. Passing an object saves the camera distance and command target on
 * first appearance, parents the marker to the block and plays a zoom-out sound. Passing null
 * restores both values, detaches and hides the marker, and plays zoom-in. Confirming asks the
 * simulation to send a land extension for the stored block index.
 */
using ION.Rule;
using UnityEngine;
using ION.Simulation;

public class Tile_Expand : MonoBehaviour
{
    Transform m_NameCardNode;
	/// <summary>
	/// -100 marks no block selected; OnExpand_CANCEL stores the same value.
	/// </summary>
	int m_nCurDontBlockIndex = -100;
	GameObject m_TargetDontBlockObject = null;

    float m_SaveCameraBackwardValue = 0.0f;
    Vector3 m_SaveTargetPos = Vector3.zero;

	bool m_bSendServer = false;

	public int CurDontBlockIndex
	{
		get { return m_nCurDontBlockIndex; }

		set { m_nCurDontBlockIndex = value; }
	}

	public bool IsSending
	{
		get { return m_bSendServer; }

		set { m_bSendServer = value; }
	}

	protected CClientSimulationComponent SimulationComponent
	{
		get { return CClientSimulationComponent.Instance; }
	}

	void Awake()
	{
        // Starts hidden, so SetExpandBlock treats the first selection as inactive and saves the
        // camera state.
        m_NameCardNode = CSnapshotRule.This.FindChildNodeRecursively(gameObject, "Attach_Head");

        gameObject.SetActive(false);
	}

	void Start()
	{
	}

	public void SetExpandBlock(int idxBlock, GameObject obj)
	{
		if (obj != null)
		{
			if (false == gameObject.active)
			{
                CameraControl cameraControl = GameMain.ms_ElpisHero.GetComponentInChildren<CameraControl>();

                // Saved only when no block was targeted, so the stored distance is the one from
                // before any zoom-out.
                if (m_TargetDontBlockObject == null && cameraControl)
                {
                    m_SaveCameraBackwardValue = cameraControl.CameraBackwardTarget;
                }

                m_SaveTargetPos = ElpisCommandController.ElpisCommandControl.ElpisTargetPos;

                ION_GameSoundManager.PlaySoundOneshot("Sound/FX/Town Event/ZoomOut");
            }

			gameObject.SetActive(true);

            if (transform.parent != obj.transform)
			{
				transform.parent = obj.transform;
				transform.localPosition = Vector3.zero;
			}
            
		}
        else
        {
            CameraControl cameraControl = GameMain.ms_ElpisHero.GetComponentInChildren<CameraControl>();
            cameraControl.CameraBackwardTarget = m_SaveCameraBackwardValue;

            ElpisCommandController.ElpisCommandControl.ElpisTargetPos = m_SaveTargetPos;

            transform.parent = null;
            gameObject.SetActive(false);

            ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/Town Event/ZoomIn");
        }

        m_nCurDontBlockIndex = idxBlock;
		m_TargetDontBlockObject = obj;
	}

    public Vector3 GetNameCardPos()
    {
        return m_NameCardNode.transform.position;
    }

    void Update()
    {
        if (gameObject.active)
        {
            CameraControl cameraControl = GameMain.ms_ElpisHero.GetComponentInChildren<CameraControl>();

            if (cameraControl)
            {
                // Reapplied every frame while shown, overriding any other change: the distance is
                // 1.5 times the maximum zoom-out, aimed at tile (15, 15).
                cameraControl.CameraBackwardTarget = cameraControl.ZoomOutMaxValue * 1.5f;
                ElpisCommandController.ElpisCommandControl.ElpisTargetPos = TileMap.GetTileCenterPoint(15, 15);
            }
        }
    }

    public void OnExpand_CANCEL()
	{
		SetExpandBlock(-100, null);
	}

	public void OnExpand_OK(uint idxItem, MONEY_TYPE eMoneyType)
	{		
		CClientLand land = SimulationComponent.Land;
		// When the land cannot extend, only the sending flag is cleared and nothing is sent.
		if (land.IsExtendBlock() == true)
		{
			if (false == SimulationComponent.SendLandExtend(idxItem, (uint)CurDontBlockIndex, eMoneyType))
			{
				CDebugRule.Error();
			}
		}
		else
		{
			IsSending = false;
		}

	}
}
