/*
 * Shakes a transform with a decaying cosine. Each frame the coroutine sets localPosition to
 * direction × cos(phase) × power, then lowers the power and advances the phase by amounts that
 * grow as the speed accelerates. When the power reaches zero, the transform returns to its local
 * origin and the component destroys itself. Subclasses set MoveTransform and TrembleDir before
 * calling StartTremble.
 */
using UnityEngine;
using System.Collections;

public class TrembleScript : MonoBehaviour
{
    private Vector3 m_TrembleDir;
    private Transform m_MoveTransform;

    private float m_fSpeed = 0.0f;
    private float m_fCos = 0.0f;
    private float m_fPower = 0.05f;
    private float m_fCycleScale = 300.0f;
    private float m_fAccelationSpeed = 2.0f;

    public float Power
    {
        get { return m_fPower; }
        set { m_fPower = value; }
    }

    public float AccelationSpeed
    {
        get { return m_fAccelationSpeed; }
        set { m_fAccelationSpeed = value; }
    }    

    public float CycleScale
    {
        get { return m_fCycleScale; }
        set { m_fCycleScale = value; }
    }

    public Transform MoveTransform
    {
        get { return m_MoveTransform; }
        set { m_MoveTransform = value; }
    }

    public Vector3 TrembleDir
    {
        get { return m_TrembleDir; }
        set { m_TrembleDir = value; }
    }

    protected virtual void Awake()
    {
        MoveTransform = transform;
    }

    protected virtual void Start()
    {
        StartTremble();
    }

    protected void StartTremble()
    {
        StartCoroutine(Tremble());        
    }

    void OnDestroy()
    {
        m_fPower = 0.0f;
        if (m_MoveTransform != null)
        {            

            m_MoveTransform.localPosition = Vector3.zero;
            m_MoveTransform = null;
        }        
    }

    public void Stop()
    {
        // Zero power ends the coroutine's loop on its next check, after which the component
        // destroys itself.
        m_MoveTransform.localPosition = Vector3.zero;
        m_fSpeed = 0.0f;
        m_fCos = 0.0f;
        m_fPower = 0.0f;
    }


    IEnumerator Tremble()
    {
        // With no target, the component removes itself without moving anything.
        if (m_MoveTransform == null)
        {
            GameObject.Destroy(this);
            yield break;
        }

        while(m_fPower > 0)
        {
            if (m_MoveTransform == null)
            {
                break;                
            }

            // The default TrembleDir is zero, which keeps the transform at its origin.
            m_MoveTransform.localPosition = m_TrembleDir * Mathf.Cos(m_fCos) * m_fPower;

            // Example with the defaults and 0.02 s frames: the first frame changes nothing because
            // the speed is 0, and the speed then becomes 0.04. The next frame lowers the power by
            // 0.0008 and advances the phase by 0.24 radians.
            float fTimeSpeed = m_fSpeed * Time.deltaTime;
            m_fPower -= fTimeSpeed;
            m_fCos += fTimeSpeed * m_fCycleScale;

            m_fSpeed += Time.deltaTime * m_fAccelationSpeed;
            
            yield return null;
        }

        if (m_MoveTransform != null)
        {
            m_MoveTransform.localPosition = Vector3.zero;
        }

        GameObject.Destroy(this);
        yield break;
    }   
}
