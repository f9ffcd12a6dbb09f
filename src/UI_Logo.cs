/*
 * Keeps a set of tweens disabled while a countdown of fTimeMax seconds runs in Update. When the
 * countdown reaches zero, every tweener is enabled and played with Play(true), and GameGradeObject
 * is deactivated. Start calls Reset, which disables the tweens and restarts the countdown.
 */
using UnityEngine;

public class UI_Logo : MonoBehaviour
{
    public UITweener[] tweener = new UITweener[0];
    public GameObject GameGradeObject;
    public float fTimeMax = 3f;
    private float m_fTime = 0;
    // Use this for initialization
    void Start ()
    {
	    Reset();	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(m_fTime > 0)
        {
            m_fTime -= Time.deltaTime;
            if(m_fTime <= 0)
            {
                // Clamping to zero stops this block from running again on later frames. If
                // fTimeMax is 0 or less, the countdown never starts and the tweens never play.
                m_fTime = 0;
                foreach (UITweener tweener in tweener)
                {
                    tweener.enabled = true;
                    tweener.Play(true);
                }

                NGUITools.SetActive(GameGradeObject, false);
            }
        }   	
	}

    public void Reset()
    {
        foreach (UITweener tweener in tweener)
        {
            tweener.enabled = false;
        }
        m_fTime = fTimeMax;
    }
}
