/*
 * Stretches the target sprite's x and/or y scale to the label's measured text size plus padding.
 * It then sends ChangeText_functionName, with this GameObject as the argument, to an optional
 * receiver. This runs at Start and on each frame where the text has changed since the last
 * measurement.
 */
using UnityEngine;

public class AutoSize_ByLabel : MonoBehaviour
{
	public Transform targetSprite;
	public UILabel sourceText;
	public float addedX = 50f;
	public float addedY = 30f;
	public bool IsWidth = true;
	public bool IsHeight = true;
	public GameObject ChangeText_EventReceiver;
	public string ChangeText_functionName = "OnUpdate_InputText";

	private string m_saveText;

	// Use this for initialization
	void Start ()
	{
		SetSize();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_saveText != sourceText.text)
		{
			SetSize();
		}
	}


	public void SetSize()
	{
		m_saveText = sourceText.text;		

		Transform origin = sourceText.transform;

		Bounds textBound = NGUIMath.CalculateRelativeWidgetBounds(origin);

		Vector3 localScale = origin.localScale;
		textBound.min = Vector3.Scale(textBound.min, localScale);
		textBound.max = Vector3.Scale(textBound.max, localScale);

		// For example, text 120 units wide with addedX 50 gives a scale x of 170.
		float width = textBound.size.x + addedX;
		float height = textBound.size.y + addedY;

		Vector3 targetScale = targetSprite.localScale;
		if(IsWidth)
		{
			targetScale.x = width;
		}
		if (IsHeight)
		{
			targetScale.y = height;
		}
		targetSprite.localScale = targetScale;

		if (ChangeText_EventReceiver != null)
		{
			// DontRequireReceiver keeps the send quiet when the receiver has no method with that
			// name.
			ChangeText_EventReceiver.SendMessage(ChangeText_functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
