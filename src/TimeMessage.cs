/*
 * Counts down Messagetime seconds after Start and after each enable, then sends functionName to
 * target, or to this object when target is unset, passing this object as the argument. Reset
 * restarts the countdown.
 */
using UnityEngine;

public class TimeMessage : MonoBehaviour
{
    public float Messagetime = 3.0f;
    public GameObject target;

    public string functionName;

    private float m_fMessageTime;

    // Use this for initialization
    void Start ()
    {
        Reset();
    }

    void OnEnable()
    {
        Reset();
    }
    
    // Update is called once per frame
	void Update ()
    {
        // After the countdown crosses zero it stays at or below zero, so the message fires once
        // per Reset. If Messagetime is 0 or less, nothing is ever sent.
        if (m_fMessageTime > 0)
        {
            m_fMessageTime -= Time.deltaTime;

            if (m_fMessageTime <= 0)
            {
                Send();
            }
        }
    }
    
    private void Send()
    {
        if (!NGUITools.GetActive(gameObject) || string.IsNullOrEmpty(functionName))
        {
            return;
        }

        if (target == null)
        {
            target = this.gameObject;
        }

        target.SendMessage(functionName, this.gameObject, SendMessageOptions.DontRequireReceiver);
    }

    public void Reset()
    {
        m_fMessageTime = Messagetime;
    }
}
