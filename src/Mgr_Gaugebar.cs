using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ION.Rule;
using ION.Simulation;

/// <summary>
/// Creates gauge bars keyed by their target object and keeps their list order for Z stacking.
/// </summary>
public class Mgr_Gaugebar : MyUIUnitBase {
	/// <summary>
	/// Each value is also the text id of the label shown on the bar.
	/// </summary>
	public enum Type {
		Normal			= 400050000,		//	심시적입니다.
		building		= 400050001,		//	건설중
		setting			= 400050002,
		upsizing		= 400050003,
		upgrading		= 400050004,		//	업그레이드 중...
		moving			= 400050005,		//	이동중입니다.
		working			= 400050006,		//	근무 중입니다.
		workingProduce	= 400050019,		//	생산 중입니다.
		harvesting		= 400050007,		//	채집 중입니다.
		recruiting		= 400050008,		//	모병 중입니다.
		reward_produce	= 400050009,		//	물품을 획득하였습니다.
		reward_training	= 400050010,		//	훈련 완료하였습니다.
		ready_training	= 400050011,		//	훈련 대기 상태입니다.
		sell_building	= 400050012,		//	시설 판매중입니다.
		recycling		= 400050013,		//	재 타격 중입니다.
		dismiss			= 400050014,		//	유닛 방출 중입니다.
		Recall_building	= 400050015,		//	건물을 회수 중입니다.
		ExchangeItem	= 400050016,		//	아이템을 교체 중입니다.
		revival			= 400050020,		//	아바타가 부활 중입니다.
		recovery        = 400050021,        //  아바타가 회복 중입니다.
		AvatarUpgrade	= 400050022,		//  아바타 업그레이드 중입니다.
		UnitUpgrade      = 400050023,       //  유닛 업그레이드 중입니다.
	}

	protected static Mgr_Gaugebar s_instance;
	
	public GameObject prefabGaugebar;

	protected Hashtable m_mapGaugeBar = new Hashtable();
	protected ArrayList m_listGaugebar = new ArrayList();

	public static Mgr_Gaugebar instance {
		get {
			return s_instance;
		}
	}


	protected override void Start () {
		base.Start ();
		// The singleton is set only in Start and cleared on destroy; before Start or after destroy
		// instance is null.
		s_instance = this;
	}

	void OnDestroy() {
		s_instance = null;
	}


	public Unit_Gaugebar CreateGaugeBar ( Mgr_Gaugebar.Type eType, GameObject targetObject, Unit_Gaugebar.GaugeBarDelegate del)
	{
	    GameObject obj = NGUITools.AddChild(this.gameObject, this.prefabGaugebar);
	    Unit_Gaugebar gaugebar = obj.GetComponent<Unit_Gaugebar>();

	    gaugebar.TargetObject = targetObject;
	    gaugebar.Description = UIHelper.STR((uint)eType);
	    gaugebar.SetPosition();

	    gaugebar.TimeOverDelegate = del;

	    // A bar without a target is keyed by its own GameObject; TimeOver removes it by that key.
	    if (targetObject == null)
	    {
	        AddGaugebar(obj, gaugebar);
	    }
	    else
	    {
		    // Hashtable.Add throws if the target already has a bar; check IsExistGaugebar first.
		    AddGaugebar ( targetObject, gaugebar );
	    }

		// Z순서 재정렬.
		RespositionGaugebarZ();

		return gaugebar;
	}
	public void RemoveGaugeBar (GameObject targetObject)
	{
		if ( !m_mapGaugeBar.ContainsKey ( targetObject ) ) 
		{
			return;
		}
		
		Unit_Gaugebar gaugebar = m_mapGaugeBar[targetObject] as Unit_Gaugebar;
		// The list entry is removed as well as the map entry, so Z ordering skips destroyed bars.
		m_listGaugebar.Remove ( gaugebar );
		GameObject.Destroy ( gaugebar.gameObject );
		m_mapGaugeBar.Remove ( targetObject );
	}
	
	//시간이 다 되었습니다.
	public void TimeOver ( Unit_Gaugebar gaugeBar, GameObject targetObject ) 
	{
	    if (targetObject == null)
	    {
	        RemoveGaugeBar(gaugeBar.gameObject);
	        return;
	    }

		RemoveGaugeBar ( targetObject );
	}

	public bool IsExistGaugebar ( GameObject targetObject ) 
	{
		return m_mapGaugeBar.ContainsKey ( targetObject );
	}

	public bool IsExistGaugebar () 
	{
		return ( m_mapGaugeBar.Count > 0 ? true : false);
	}

	private void AddGaugebar ( GameObject target, Unit_Gaugebar gauge) 
	{
		m_mapGaugeBar.Add ( target, gauge );
		m_listGaugebar.Add ( gauge );
	}
	// 리스트에 생성되어 있는 Gaugebar들을 Z순서로 재정렬.
	private void RespositionGaugebarZ()
	{
		int count = m_listGaugebar.Count;
		if(count > 1)
		{
			for (int i = 0; i < count; i++) //큰 숫자들 부터. z값이 큰 숫자들 부터 설정해줌.
			{
				Unit_Gaugebar gauge = m_listGaugebar[i] as Unit_Gaugebar;
				Vector3 vec = gauge.transform.localPosition;
				// Later bars sit closer to the camera: index 0 gets z 0, index 3 gets z -6.
				vec.z = 0 - (i * 2);           //z 낮을 수록 카메라에 가까워짐
				gauge.transform.localPosition = vec;
			}
		}
	}
}
