/*
 * Number mark: shows an integer on a label, fades the label along with the inherited sprite, and
 * centres a left-pivoted label through the base offset.
 */
using UnityEngine;

public class Unit_HitMark_Number : Unit_HitMark_Sprite {
    public UILabel	Text_Number;
	
	/// <summary>
	/// Has to run before SetTarget or SetPosition, because the centring offset is added when the
	/// start position is computed.
	/// </summary>
	public override void SetNumber(int nNumber) {
		Text_Number.text = nNumber.ToString();

		CalcCenterPos();
	}
	
	public override void SetNumberFont(UIFont newFont){
		Text_Number.font = newFont;
	}
	
	//======================================================
	// 2011. 02. 14
	//======================================================
	private void CalcCenterPos() {
		// Other pivots leave m_firstPostion untouched.
		if ( Text_Number.pivot != UIWidget.Pivot.Left ) {
			return;
		}
		
		// LEFT기준 인듯
		Transform textTransform = Text_Number.transform;
		float fXPosition = textTransform.localPosition.x;
		Bounds textBounds = NGUIMath.CalculateRelativeWidgetBounds(Text_Number.transform);
		Vector3 textScale = textTransform.localScale;
		
		textBounds.min = Vector3.Scale(textBounds.min, textScale);
		textBounds.max = Vector3.Scale(textBounds.max, textScale);
		
		// Example: a label at x 0 with a scaled width of 40 gives an offset of -20, so the text
		// spans -20 to 20 around the anchor.
		fXPosition += textBounds.size.x;
		fXPosition *= 0.5f;
		
		m_firstPostion.x = -fXPosition;
	}
	
	public override void DecreaseAlpha( float deltaAlpha ) {
		base.DecreaseAlpha(deltaAlpha);
		
		Color color = Text_Number.color;
		color.a = deltaAlpha;
		Text_Number.color = color;
	}
}
