/*
 * Shows a scrollable notice whose text arrives as a string in UserData. Start saves the label's
 * starting position once, and every Show puts the label back there before the drag bounds and
 * slider are sized to the new text.
 */
using UnityEngine;
using ION.Share;

public class Dlg_Notice : MyUIUnit_DLG
{
    public UILabel Text_Message;
    bool m_bStated = false;
    public DragObjectBoundChecker boundsChecker;
    public SliderMgr_Base sliderMgr;

    Vector3 mTextPos;

    // Use this for initialization
    protected override void Start()
    {
        if (m_bStated)
            return;
        m_bStated = true;
        
        base.Start();

        Clear();
        // The saved position is the label's position at first start. Show restores it so a new
        // notice does not open scrolled.
        mTextPos = Text_Message.transform.localPosition;
    }

    public override void Show()
    {
        if (m_bStated == false)
            Start();

        base.Show();

        // With no UserData, the label keeps whatever text it last showed.
        if (UserData == null)
            return;

        string strContent = (string)UserData;

        Text_Message.text = strContent;
        Text_Message.transform.localPosition = mTextPos;

        boundsChecker.SetDragObjectCheck();
        sliderMgr.SetSize();
    }

    void Clear()
    {

    }

    void OnClick_Close()
    {
        Close();
    }
}
