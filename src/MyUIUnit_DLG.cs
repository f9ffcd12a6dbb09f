/*
 * Dialog unit that runs its one-time Start and Init lazily on the first Show. Each Show spawns the
 * configured prefabs and records whether a tutorial applies to this UnitID. It can also turn the
 * camera off while open. Hide destroys the spawned objects, hides through the base class, then
 * turns the camera back on.
 */
using System;
using UnityEngine;
using System.Collections;


public class MyUIUnit_DLG : MyUIUnitBase
{
    [Serializable]
    public class CJustAddObject
    {
        /// <summary>
        /// Parent object that receives a fresh instance of prefab on every Show.
        /// </summary>
        public GameObject pos;
        public GameObject prefab;
    }
    public int TitleStringID;
    public enum OPEN_TYPE {
		None,
		ClearAll,
		OpenMainMenu,
	};

	public OPEN_TYPE		openType;
	public bool				WithWhiteBG;
	public bool				IsCameraOff;

	protected bool			m_bStarted;
	protected bool			m_bInit;
	protected bool			m_bOnTutorial;

    public CJustAddObject[]	ArrayJustAddObject = new CJustAddObject[0];


    public bool IsOnTutorial { get { return m_bOnTutorial; } }

    System.Collections.ArrayList m_arrayJustAddObject = new System.Collections.ArrayList();

    protected override void Start()
	{
		// Guards against running base.Start twice when Show already called it before Unity did.
		if( m_bStarted )
			return;

		m_bStarted = true;

		base.Start();
	}

	public override void Init()
	{
		if( m_bInit )
			return;

		m_bInit = true;

		base.Init ();
	}

	public override void Show()
	{
		if( false == m_bStarted )
			Start();

		if( false == m_bInit )
			Init ();

        // Instances pile up if Show runs again without Hide, since only Hide clears the list.
        foreach (var tmpObj in ArrayJustAddObject)
        {
            m_arrayJustAddObject.Add(NGUITools.AddChild(tmpObj.pos, tmpObj.prefab));
        }

		CheckTutorial();

        base.Show();

		if( IsCameraOff )
			CameraControl.CameraEnable( false );
	}

	protected virtual bool CheckTutorial()
	{
		// Cached so IsOnTutorial reports the result of the latest Show.
		m_bOnTutorial = Dlg_Tutorial.CheckTutorial( UnitID );
		return m_bOnTutorial;
	}

    public override void Hide()
    {
        ClearJustAddObject();

        base.Hide();// Hide 먼저 해준다

        if (IsCameraOff)
            CameraControl.CameraEnable(true);
    }

    void ClearJustAddObject()
    {
        for (int i = 0, iMax = m_arrayJustAddObject.Count; i < iMax; ++i)
        {
            var tmpObj = m_arrayJustAddObject[i] as GameObject;
            NGUITools.Destroy(tmpObj);
        }
        m_arrayJustAddObject.Clear();
    }
}
