using UnityEngine;

public class NGUI_Debug : MonoBehaviour {

    static public NGUI_Debug	instance
    {
        get;
        set;
    }

	public UILabel	LabelCurrentSelectObj;
	public bool		IsActive;

	void Awake()
    {
        // The last instance to wake replaces any earlier one.
        instance	= this;
    }

	// Use this for initialization
	void Start () {
		if( false == IsActive )
			NGUITools.SetActive( gameObject, false );
	}
	
	// Update is called once per frame
	void Update () {

	}

	public string text
	{
		set
		{
			// Throws if no label is assigned.
			LabelCurrentSelectObj.text	= value;
		}
	}
}
