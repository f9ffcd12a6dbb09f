/*
 * Plays a stage-clear effect and sound when the popup is shown. When that animation ends while the
 * popup is still showing, it asks the client simulation to move the ConfigData avatar to the next
 * area, then closes. Hide removes the effect and runs the dungeon energy check.
 */
using UnityEngine;
using ION.Simulation;
using ION.Rule;


public class Dlg_Popup_DungeonAreaClear : MyUIUnit_DLG {
    public class ConfigData {
        public CSimulationIdentity rAvatarIdentity;
        public CSimulationIdentity rAreaIdentity;
    }
    const string m_aniName = "Dungeon_stage_clear";
    public GameObject   prefabEffect;
    public GameObject   posEffect;
    
    private AnimationAgent  aniAgent;
    private GameObject      effectObject;

    //-- implement virtual
    public override void Show()
	{
		// Show can run before Unity has called Start, so Start is run here first to set the popup
		// up before base.Show.
		if(!m_bStarted)  Start();
		base.Show();
        // Destroys any effect left from an earlier Show, so repeated Show calls keep only one
        // effect instance.
        ClearEffect();
        effectObject = NGUITools.AddChild(posEffect, prefabEffect);
        aniAgent = effectObject.GetComponent<AnimationAgent>();
        aniAgent.animationEndDelegate = AnimationEnd;
        aniAgent.UIAnimation_Play(m_aniName);
        if(!NGUI_Main.IsTest)
            ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/FX/UI/StageClear");

	}
    void ClearEffect()
    {
        if(effectObject != null)
        {
            NGUITools.Destroy(effectObject);
        }
        effectObject = null;
    }
    
	public override void Hide()
	{
        ClearEffect();
        if(IsShow)
        {
		    UIHelper.CheckEnergyInDungeon();
        }
		base.Hide();
	}
    void AnimationEnd(string aniName)
    {
        // An animation end that arrives after the popup was hidden is ignored, so no area request
        // is sent for a closed popup.
        if(IsShow == false)     return  ;

        if(m_aniName == aniName)
        {
            ConfigData config = (ConfigData)UserData;

            if(false == NGUI_Main.IsTest)
            {
                if(false == CClientSimulationComponent.Instance.SendAreaNext(config.rAvatarIdentity, config.rAreaIdentity))
                {
                    CDebugRule.Error();
                }
            }
            else
            {
                CDebugRule.Log(LOG_TYPE.DEBUG, "Goto Next Stage");
            }
            Close();
        }
    }
}
