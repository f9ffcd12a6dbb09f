/*
 * Lays out the body of one note: name, wrapped message text, a time stamp and a secret marker.
 * SetData sizes the text first and then places the time and the text from the resized BodySize
 * transform, whose local scale acts as the box size. Edit mode hides the time and shifts chosen
 * objects sideways once per change.
 */
using UnityEngine;
using System;
using ION.Rule;

public class NoteBody_Base : MonoBehaviour 
{
    public UILabel Text_UserName;
    public UILabel Text_Body;
    public AutoSize_ByLabel BodySize;
    public UILabel Text_Time;
    public GameObject SecretObject;
    public GameObject TimePart;

    public float OffsetY_EditMode = 0;
    public UISprite FaceSprite;

    bool m_bEditMode = false;
    bool m_bFriendNote = false;
    bool m_bSecret = false;

    /// <summary>
    /// The date and the 12-hour time with its AM/PM designator go on two lines.
    /// </summary>
    const string TimeFormat = "yyyy-MM-dd\ntt hh:mm";

    public Transform [] arrayMoveObjectWhenEditMode = new Transform[0];

    /// <summary>
    /// Static, so it is computed on the first SetData and shared by all bodies: 60 percent of the
    /// base screen width. For example, a base width of 1000 gives 600.
    /// </summary>
    static int TextWidthMax = 0;

    // Use this for initialization
    void Start()
    {
        NGUITools.SetActive(SecretObject, m_bSecret);
    }

    public virtual void SetEditMode(bool bEditMode)
    {
        NGUITools.SetActive(TimePart, bEditMode == false);
        NGUITools.SetActive(SecretObject, m_bSecret);

        // The shift is applied only on a real change, so repeated calls with the same mode do not
        // add up. Objects move along x by plus or minus OffsetY_EditMode.
        if (m_bEditMode != bEditMode)
        {
            m_bEditMode = bEditMode;

            foreach (Transform rArrayObject in arrayMoveObjectWhenEditMode)
            {
                Vector3 vLocalPosition = rArrayObject.localPosition;
                vLocalPosition.x += (bEditMode ? OffsetY_EditMode : -OffsetY_EditMode);
                rArrayObject.localPosition = vLocalPosition;
            }
        }
    }

    public void SetFaceSprite(string strUser)
    {
        UIAtlas rAtlas = UIHelper.GetFriendFaceAtlas(strUser, true);
        FaceSprite.atlas = rAtlas;
    }

    public void SetData(bool bFriendNote, string strName, string strBody, DateTime time, bool bSecret)
    {
        m_bFriendNote = bFriendNote;

        if (TextWidthMax == 0)   
        {
            TextWidthMax = (int)(CScreenRule.SCREEN_BASE_WIDTH * 0.6f);
        }

        Text_UserName.text = strName;

        // lineWidth 0 lets the label lay out unwrapped so its natural width can be measured.
        // Wrapping is enabled only when that width exceeds TextWidthMax.
        Text_Body.lineWidth = 0;
        Text_Body.text = strBody;
        if (UIHelper.GetObjectSize(Text_Body.transform).x > TextWidthMax)
        {
            Text_Body.lineWidth = TextWidthMax;
        }

        // The box is resized before the two position helpers, because both read its new position
        // and scale.
        BodySize.SetSize();

        SetTimePosition();
        SetBodyTextPosition();

        Text_Time.text = time.ToString(TimeFormat);

        m_bSecret = bSecret;
        NGUITools.SetActive(SecretObject, bSecret);
    }

    /// <summary>
    /// Friend notes put the time 40 units inside the right edge (x + width); own notes put it 40
    /// units inside the left edge (x - width). The y is the box bottom. Example: x=100 and
    /// width=300 give 360 for a friend note and -160 for an own note.
    /// </summary>
    void SetTimePosition()
    {
        Vector3 rPos = TimePart.transform.localPosition;

        float fX = 0;

        if (m_bFriendNote)
        {
            fX = BodySize.transform.localPosition.x + BodySize.transform.localScale.x - 40.0f;
        }
        else
        {
            fX = BodySize.transform.localPosition.x - BodySize.transform.localScale.x + 40.0f;
        }
        float fY = BodySize.transform.localPosition.y - BodySize.transform.localScale.y;

        rPos.x = fX;
        rPos.y = fY;

        TimePart.transform.localPosition = rPos;
    }

    /// <summary>
    /// Only own notes move the text, to 30 units right of the box's left edge. Friend notes keep
    /// the prefab position.
    /// </summary>
    void SetBodyTextPosition()
    {
        if (m_bFriendNote == false)
        {
            Vector3 vTextPos = Text_Body.transform.localPosition;
            float fX = BodySize.transform.localPosition.x - BodySize.transform.localScale.x + 30.0f;
            vTextPos.x = fX;
            Text_Body.transform.localPosition = vTextPos;
        }
    }
}
