/*
 * World-map view that, on its first Init, activates the left and right objects. It then requires a
 * View_WorldMap.Config as UserData, closing itself if there is none, and zeroes the config's
 * dungeon and area indices.
 */
using ION.Simulation;
using ION.Share;


//###################################################################################################
public class View_WorldMap_Map : MyUIUnit_MultiViewBase
{
    public UnityEngine.GameObject left;
    public UnityEngine.GameObject right;

	public override void Init()
	{
		// This is checked before base.Init, so activation happens only while the view is not yet
		// initialized.
		if ( IsAlreadyInit == false )
		{
			NGUITools.SetActive( left, true );
			NGUITools.SetActive( right, true );
		}
        
		base.Init();

        View_WorldMap.Config config = UserData as View_WorldMap.Config;
		if ( config == null ) {
			Close();
			return;
		}

		// 초기 값은 전부 클리어
		config.idxDungeon = 0;
	    config.idxArea = 0;
	}
}
