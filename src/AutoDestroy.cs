using UnityEngine;

/// <summary>
/// Destroys its game object destroyTime seconds after it starts. The time may be set after the
/// object is created, before its first update.
/// </summary>
public class AutoDestroy : MonoBehaviour
{
    public float destroyTime = 0.0f;

    private float m_fElapsed = 0.0f;

    void Update()
    {
        m_fElapsed += Time.deltaTime;
        if (m_fElapsed >= destroyTime)
        {
            Destroy(gameObject);
        }
    }
}
