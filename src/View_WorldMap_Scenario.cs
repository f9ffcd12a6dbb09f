/// <summary>
/// Scenario view that, once initialized, reads the area index from the View_WorldMap.Config in
/// UserData on each refresh. It passes that index to both the field list item and the scenario
/// manager.
/// </summary>
public class View_WorldMap_Scenario : MyUIUnit_MultiViewBase
{
	// 참조 변수들 
	public FieldListItem	FieldUI;
	public DungeonScenarioMgr	ScenarioMgr;
	
	//---------------------------------------------------------------------------------------------------
	public override void	Refresh()
	{
		if ( IsAlreadyInit == false )	return;

		base.Refresh();
		
		// Data
		View_WorldMap.Config	config = (View_WorldMap.Config)UserData;
		
		SetData( config ); // 데이터를 Go로 세팅
	}

	//---------------------------------------------------------------------------------------------------
	void	SetData( View_WorldMap.Config config )
	{
		uint idxArea = config.idxArea;
		
		// 필드 정보를 만들어줌.
		FieldUI.AreaIndex = idxArea;

		// 시나리오 세팅
		ScenarioMgr.SetArea( idxArea );
	}
}
