/*
 * Sets the target's local x to offset plus the rendered width of the label's text. It measures at
 * Start and again whenever the label text differs from the text last measured.
 */
using UnityEngine;

public class AutoPosition_ByLabel : MonoBehaviour
{
	public Transform target;
	public UILabel sourceText;
	public float offset = 0f;

	private string m_saveText;

	void Start()
	{
		SetPosition();
	}

	void Update()
	{
		if(m_saveText != sourceText.text)
		{
			SetPosition();
		}
	}

	public void SetPosition()
	{
		m_saveText = sourceText.text;

		Transform origin = sourceText.transform;

		Bounds textBound = NGUIMath.CalculateRelativeWidgetBounds(origin);

		Vector3 localScale = origin.localScale;
		// The relative bounds are in the label's local units, so scaling by its localScale gives
		// sizes in the parent's space.
		textBound.min = Vector3.Scale(textBound.min, localScale);
		textBound.max = Vector3.Scale(textBound.max, localScale);

		Vector3 localPosition = target.localPosition;
		localPosition.x = offset + textBound.size.x;
		target.localPosition = localPosition;
	}
}
