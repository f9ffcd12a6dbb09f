/*
 * World-map dungeon node that adds area nodes from prefabNode as siblings of itself, under its own
 * parent. This object is set as each area node's event target. Event_EnterDungeon forwards an area
 * index to the world-map view's EnterDungeon_impl, but only when that view is registered and
 * currently shown.
 */
using UnityEngine;
using ION;
using ION.Share;
using ION.Simulation;
using ION.Rule;

public class WorldMap_Dungeon : MonoBehaviour
{
	//---------------------------------------------------------------------------------------------------
	public int		idxDungeon = 0;
	
	//---------------------------------------------------------------------------------------------------
	public GameObject	objName = null;
	
	public GameObject	prefabNode = null;
	public GameObject	prefabDescription = null;
	//---------------------------------------------------------------------------------------------------
	public uint	DungeonIndex
	{
		// The int to uint cast is unchecked, so -1 reads as 4294967295.
		get { return (uint)idxDungeon; }
		set { idxDungeon = (int)value; }
	}
	//---------------------------------------------------------------------------------------------------
	protected CClientShareComponent ShareComponent { get { return CClientShareComponent.Instance; } }
	protected CClientSimulationComponent SimulationComponent { get { return CClientSimulationComponent.Instance; } }
	
	//---------------------------------------------------------------------------------------------------
	void Event_EnterDungeon(uint idxArea)
	{
		View_PrefabBase rPrefabbaseView = null;
		UI_UNIT_ID unit_id = UI_UNIT_ID.Dlg_WorldMap;
		if ( DlgMgr.instance.Lookup_PrefabbaseView(unit_id, ref rPrefabbaseView) )
        {
            // The `as` cast yields null if the registered view is not a View_WorldMap.
            View_WorldMap rWorldMap = rPrefabbaseView as View_WorldMap;
            if (rWorldMap.IsShow)
               rWorldMap.EnterDungeon_impl(idxArea);
        }
	}

	//---------------------------------------------------------------------------------------------------
	public void	AddArea( uint idxArea, bool bActive, bool bClear )
	{
		// 필드 정보 얻기
		CAreaText	rAreaData = null;
		// An area without text data logs an error and adds no node.
		if ( UITableHelper.instance.AreaTextTable.LookupData( idxArea, ref rAreaData ) == false ) {
			CDebugRule.Error();
			return;
		}
        
		// 필드 데이터 설정
		GameObject		go = NGUITools.AddChild( transform.parent.gameObject, prefabNode );
		DungeonMap_Boss		rAreaObject = go.GetComponent<DungeonMap_Boss>();
		rAreaObject.eventTarget = gameObject;
		rAreaObject.SetData( rAreaData, idxArea, bActive, bClear );
	}
}
