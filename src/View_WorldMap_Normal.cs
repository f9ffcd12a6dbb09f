/*
 * Area view for the area held in the world-map config. It shows field info for that area and shows
 * the single or multi button depending on whether the area is a multi dungeon. For guest users on
 * a multi-dungeon area, Init opens a guest message box. When the hero changes on an arena area,
 * the area index is swapped for the current hero's arena index and the view is refreshed.
 */
using ION.Share;
using ION.Simulation;


public class View_WorldMap_Normal : MyUIUnit_MultiViewBase
{
	// 참조 변수들 
	public FieldListItem	FieldUI;
	public UnityEngine.GameObject	Btn_Single;
	public UnityEngine.GameObject	Btn_Multi;
	
	//-----------------------------------------------------------------------------------------------
	public override void	Init()
	{
		base.Init();
		Refresh();

		// Data
		View_WorldMap.Config		config = (View_WorldMap.Config)UserData;
		// The direct cast above throws if UserData is some other type.
		uint idxArea = config.idxArea;
		
		// 게스트
		if ( ION.CClientOption.Instance.IsGuest && UITableHelper.instance.IsMultiDungeon( idxArea ) )
			UIOpenHelper.OpenMB_Guest();
	}

	//---------------------------------------------------------------------------------------------------
	public override void	Refresh()
	{
		// Refresh does nothing until the view has been initialized.
		if ( IsAlreadyInit == false )	return;

		base.Refresh();
		
		// Data
		View_WorldMap.Config	config = (View_WorldMap.Config)UserData;

		SetData( config );
	}
	void	SetData( View_WorldMap.Config config )
	{
		uint idxArea = config.idxArea;
		
		// 필드 정보를 만들어줌.
		FieldUI.AreaIndex = idxArea;

		// 버튼
		bool bIsMulti = UITableHelper.instance.IsMultiDungeon( idxArea );
		// Exactly one of the two buttons is active for any area.
		NGUITools.SetActive( Btn_Single, !bIsMulti );
		NGUITools.SetActive( Btn_Multi,  bIsMulti );
	}

    void OnChange_Hero()
    {
        View_WorldMap.Config config = (View_WorldMap.Config)UserData;

        // Only arena areas react to a hero change; other areas keep their index.
        if (UITableHelper.instance.IsArena(config.idxArea))
        {
            uint idxArea = 0;
            CClientAvatar rHero = HeroFaceView.Hero;
           
            idxArea = UIHelper.GetArenaIndex(rHero);

            config.idxArea = idxArea;
            Refresh();
       }
    }
}
