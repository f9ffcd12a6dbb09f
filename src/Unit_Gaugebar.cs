/*
 * Fills a slider from zero to full over MaxTime seconds while following its target. When time runs
 * out, it calls TimeOverDelegate and then Mgr_Gaugebar.TimeOver, which destroys the bar.
 */
using UnityEngine;

public class Unit_Gaugebar : Base_ObjectFollowUI 
{
	public delegate void GaugeBarDelegate(GameObject targetObject, object userData);

	public struct CONFIG_FOR_AVATAR_WORK
	{
		public uint idxWork;
		public ION.Simulation.CSimulationIdentity idAvatar;
		public UIHelper.AVATAR_WORK_TYPE workType;
	}

	public GaugeBarDelegate TimeOverDelegate;

	public UILabel textTitle;
	public UISlider	gaugebar;

	private float fTime;
	
	public float MaxTime = 1.0f;

public object UserData {get;set;}

	public string Description {
		set { textTitle.text = value; }
	}

	protected override void Start () {
		base.Start ();
	}
	
	protected override void Update () {
		base.Update ();

		fTime += Time.deltaTime;
		// The extra 10% keeps a full bar visible for a moment; for example, with MaxTime 2 it is
		// full at 2 s and times out after 2.2 s.
		if( fTime <= MaxTime * 1.1f  )
		{
			float fPercent = System.Math.Min( 1.0f, fTime / MaxTime );
			gaugebar.sliderValue = fPercent;
			gaugebar.ForceUpdate();
		}
		else
		{
			if ( GUIControllerBase.IsTest == true ) {
				fTime = 0.0f;
			}
			// 업무가 완료됨
			if( TimeOverDelegate != null ){
				TimeOverDelegate( TargetObject, UserData );
			}
			Mgr_Gaugebar.instance.TimeOver( this, TargetObject );
		}
	}

	private void Clear(){
		fTime = 0.0f;
		textTitle.text = string.Empty;
		gaugebar.sliderValue = 0.0f;
		gaugebar.ForceUpdate();
	}

}
