/*
 * Sends text either to a scrolling LabelMover or straight to a UILabel, and adapts the mover to
 * the clip area of the nearest parent UIPanel. SetText always clears before writing.
 * DoOnWhenSizeOver and SetAligne_Center stop scrolling when the rendered text fits inside the
 * panel's clip width, and the second also centres the label.
 */
using UnityEngine;
using ION.Rule;

public class LabelMoverMgr : MonoBehaviour 
{
	public UILabel		label;
	public LabelMover	mover;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SetText(string text)
	{
		SetText(text, true);
	}

	public void SetText(string msg, bool bPlay)
	{
		// When a mover exists, only the mover is cleared, not the label.
		Clear();

		// When bPlay is false, the text goes to the label directly even if a mover is present.
		if ( mover != null && bPlay == true )
		{
			mover.text = msg;
		}
		else 
		{
			label.text = msg;
		}
	}
	
	public void Clear()
	{
		if ( mover != null )
		{
			mover.Clear();
		}
		else 
		{
			UIHelper.ClearLabel(label);
		}
	}

	public void DoOnWhenSizeOver()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if ( panel != null )
		{
			// clipRange.z is the clip width. Zero means the panel does not clip, so there is
			// nothing to compare against.
			if ( panel.clipRange.z != 0 )
			{
				Vector2 textSize = label.processedSize;
				CDebugRule.Log( LOG_TYPE.DEBUG, "textSize x : " + textSize.x + "   width : " + panel.clipRange.z);

				// For example, text 120 wide in a clip 200 wide fits, so scrolling is stopped.
				if ( textSize.x < panel.clipRange.z )
				{
					if ( mover != null )
					{
						mover.Stop();
					}
				}
			}
		}
	}

	public void SetAligne_Center()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if ( panel != null )
		{
			if ( panel.clipRange.z != 0 )
			{
				Vector2 textSize = label.processedSize;
				CDebugRule.Log( LOG_TYPE.DEBUG, "textSize x : " + textSize.x + "   width : " + panel.clipRange.z);
				
				if ( textSize.x < panel.clipRange.z )
				{
					if ( mover != null )
					{
						mover.Stop();
					}

					// A centre pivot at local x and y of 0 puts the text in the middle of the
					// panel. z is kept.
					label.pivot	= UIWidget.Pivot.Center;
					Vector3 pos	= label.transform.localPosition;
					pos.x		= 0;
					pos.y		= 0;
					label.transform.localPosition = pos;
				}
			}
		}
	}

	public void SetAligne_Bottom()
	{

	}

	public void SetOffsetPanelSizeY()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if ( panel != null )
		{
			// clipRange.w is the clip height. It is passed to the mover as its offset only when it
			// is non-zero.
			if ( panel.clipRange.w != 0 )
			{
				if ( mover != null )
				{
					mover.offset = panel.clipRange.w;
				}
			}
		}
	}
}
