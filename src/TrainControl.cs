/*
 * Moves a trainer actor into a facility for training or upgrading, and back out. The start methods
 * record the target and spawn warp effects at the trainer's spot and on the facility. They then
 * either destroy the trainer or parent it to the target and hand off to ActorController.
 * SetState(STATE_UNKOWN) is the exit path: it removes the upgrade effect, clears the facility's
 * trainer, unparents the object and re-enables rotation. Awake caches the transform that both
 * start methods read, so it must run before them.
 */
using UnityEngine;

[RequireComponent(typeof(TileMapMoveAgent))]
public class TrainControl : MonoBehaviour
{
    public enum STATE
    {
        STATE_UNKOWN = 0,
        STATE_GOING_TO_TRAIN,
		STATE_GOING_TO_UPGRADING,
		STATE_TRAINING,
        STATE_UPGRADING,
        STATE_RETURNING           // 나오는중
    }

    /// <summary>
    /// Taken from the training object in SetTraining; STATE_UNKOWN clears that facility's Trainer.
    /// </summary>
    private GameFacility m_Facility = null;
    private Transform m_TargetTransform = null;
    private Vector3 m_TargetPosition = Vector3.zero;
    private STATE m_CurState = STATE.STATE_UNKOWN;
    private TileMapMoveAgent m_MoveAgent = null;
    private AnimationAgent m_AniAgent = null;

    private float m_fSpeed = 0.0f;
    private float m_fRate = 0.0f;

    private Transform m_ThisTransform = null;

    private bool m_bRotate = false;

    public AnimationAgent AniAgent
    {
        set { m_AniAgent = value; }
    }

    public bool Rotate
    {
        get { return m_bRotate; }
        set { m_bRotate = value; }
    } 

    float m_fA = 2.0f;
    Vector3 m_Rotate = Vector3.zero;

    private bool m_bDestroy = false;
	/// <summary>
	/// Created in SetUpgrading only when none exists, and destroyed on STATE_UNKOWN or OnDestroy.
	/// </summary>
	private GameObject m_UpGradeEffect = null;


	void OnDestroy()
	{
		if (m_UpGradeEffect != null)
		{
			Destroy(m_UpGradeEffect);
		}
	}



	// 건설소에 갈때
	public void StartUpgrading(GameObject TrannigObject, Transform targetTransform)
	{
		// Read before any change, so the warp-start effect appears where the trainer stood.
		Vector3 currentPos = m_ThisTransform.position;
		m_TargetPosition = targetTransform.position;

		m_fRate = 0.0f;
		m_fSpeed = 0.0f;
		m_bDestroy = false;

		SetState(STATE.STATE_GOING_TO_UPGRADING);
		m_TargetTransform = targetTransform;

		GameObject effect = GameMain.ObjectFactory.CreateEffect(GameMain.AssetManager, TempEffect.WarpStartEffect.FxName);
		effect.transform.position = currentPos;

		// With a facility object, a building warp effect is attached to it, and the camera focuses
		// on it when the command controller exists.
		if (TrannigObject != null)
		{
			effect = GameMain.ObjectFactory.CreateEffect(GameMain.AssetManager, TempEffect.WarpBuildingEffect.FxName);
			ION.Rule.CSnapshotRule.AttachTo(TrannigObject.transform, effect.transform);

            if (ElpisCommandController.ElpisCommandControl != null)
            {
                ElpisCommandController.ElpisCommandControl.FocusCamera(TrannigObject);
            }
        }

        if (m_CurState == STATE.STATE_GOING_TO_UPGRADING)
        {
            SetUpgrading(m_TargetTransform);
            // SetUpgrading parents the trainer first, then the ActorController on this object runs
            // its upgrade behaviour.
            GetComponent<ActorController>().DoUpgrading();
		}
		// 돌아오는 중에 버튼을 누를수도있기때문
		else if (m_CurState == STATE.STATE_RETURNING)
		{
			SetState(STATE.STATE_UNKOWN);
		}
	}

	// targetTransform 으로 감
	public void StartTrain(GameObject TrannigObject, Transform targetTransform, bool bDestroy = false)
    {
		// With bDestroy set, the trainer is destroyed on arrival instead of entering training; the
		// warp effects are still spawned before that.
		Vector3 currentPos = m_ThisTransform.position;
        m_TargetPosition = targetTransform.position;

		m_fRate = 0.0f;
        m_fSpeed = 0.0f;
        m_bDestroy = bDestroy;

        SetState(STATE.STATE_GOING_TO_TRAIN);
        m_TargetTransform = targetTransform;

		GameObject effect = GameMain.ObjectFactory.CreateEffect(GameMain.AssetManager, TempEffect.WarpStartEffect.FxName);
		effect.transform.position = currentPos;

        if (TrannigObject != null)
        {
            effect = GameMain.ObjectFactory.CreateEffect(GameMain.AssetManager, TempEffect.WarpBuildingEffect.FxName);
			ION.Rule.CSnapshotRule.AttachTo(TrannigObject.transform, effect.transform);
        }

		if (m_CurState == STATE.STATE_GOING_TO_TRAIN)
        {
            if( m_bDestroy )
                GameObject.Destroy(gameObject);
            else
            {
                SetTraining(TrannigObject, m_TargetTransform);
                GetComponent<ActorController>().DoTraining();
            }
        }
		// 돌아오는 중에 버튼을 누를수도있기때문
        else if (m_CurState == STATE.STATE_RETURNING)
        {
			SetState(STATE.STATE_UNKOWN);
		}
	}




	/////////////////////////////////////////////

	void Awake()
	{
		m_ThisTransform = transform;
		m_MoveAgent = GetComponent<TileMapMoveAgent>();
	}

	void Start()
	{
		m_Rotate.y = 360.0f;
	}

	/// <summary>
	/// Halts the move agent's rotation, movement and random path finding before parenting. The
	/// trainer then snaps to the target's origin with no local rotation.
	/// </summary>
	public void SetTraining(GameObject trainingObject, Transform targetTransform)
	{
		m_TargetTransform = targetTransform;
		
		if (trainingObject != null)
		{
			m_Facility = trainingObject.GetComponent<GameFacility>();
		}

		// 건물에 도착하면 멈춰있어야하는데..
		// 돌아갔다가 건물에 도착하는 바람에 다시 움직인다.
		// 방법으로는
		// 1. 도착과 동시에 깨끗하게 스톱시키고 스테이트를 다시 변경한다.
		//   그러려면 리턴중에는 스테이트는 변경되지 않아야한다.
		//
		// 2. 지금하듯이 변경하지만 와이즈를 초기화해서 다시는 못움직이게한다.
		//   이건 트레이너가 파괴되지 않고 무한히 존재할수있다는 단점이 있다.
		TileMapMoveAgent m_MoveAgent = GetComponent<TileMapMoveAgent>();
		if (m_MoveAgent)
		{
			m_MoveAgent.Rotate = false;
			m_MoveAgent.DoMoveStop();
			m_MoveAgent.StopRandomFinding();
		}

		SetState(STATE.STATE_TRAINING);
        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, " TrainControl object attach(SetTraining).....Attach");

        m_ThisTransform.parent = m_TargetTransform;
		m_ThisTransform.localPosition = Vector3.zero;
        m_ThisTransform.localRotation = Quaternion.identity;
	}

	public void SetUpgrading(Transform targetTransform)
	{
		m_TargetTransform = targetTransform;

		TileMapMoveAgent m_MoveAgent = GetComponent<TileMapMoveAgent>();
		if (m_MoveAgent)
		{
			m_MoveAgent.Rotate = false;
			m_MoveAgent.DoMoveStop();
			m_MoveAgent.StopRandomFinding();
		}

		SetState(STATE.STATE_UPGRADING);
        ION.Rule.CDebugRule.Log(ION.Rule.LOG_TYPE.DEBUG, " TrainControl object attach(SetUpgrading).....Attach");

        m_ThisTransform.parent = m_TargetTransform;
		m_ThisTransform.localPosition = Vector3.zero;
        m_ThisTransform.localRotation = Quaternion.identity;

        // Attached to the target transform rather than to the trainer.
        if (m_UpGradeEffect == null)
		{
			m_UpGradeEffect = GameMain.ObjectFactory.CreateEffect(GameMain.AssetManager, "Effects/Common/class_up");
			ION.Rule.CSnapshotRule.AttachTo(m_TargetTransform, m_UpGradeEffect.transform);
		}
	}

	/// <summary>
	/// Only STATE_UNKOWN has side effects; every other state just records the value. Unparenting
	/// keeps the trainer's world position. Rotation is turned back on here, but the stopped
	/// movement and path finding are not restarted.
	/// </summary>
	public void SetState(STATE eState)
	{
		m_CurState = eState;
		if (m_CurState == STATE.STATE_UNKOWN)
		{

			if (m_UpGradeEffect != null)
			{
				Destroy(m_UpGradeEffect);
				m_UpGradeEffect = null;
			}

			if (m_Facility != null)
			{
				m_Facility.Trainer = null;
			}

			m_ThisTransform.parent = null;
			TileMapMoveAgent m_MoveAgent = GetComponent<TileMapMoveAgent>();
			if (m_MoveAgent)
			{
				m_MoveAgent.Rotate = true;
			}
		}
	}
}
