/*
 * Passes Unity's visibility callbacks for this renderer on to the assigned ActorController, and
 * does nothing while no controller is set.
 */
using UnityEngine;

public class RendererAgent : MonoBehaviour {

    ActorController m_ActorController;

    public ActorController ActorController
    {
        set { m_ActorController = value; }
        get { return m_ActorController; }
    }

    void OnBecameInvisible()
    {
        if (m_ActorController != null)
        {
            m_ActorController.OnInvisible();
        }
    }

    void OnBecameVisible()
    {
        if (m_ActorController != null)
        {
            m_ActorController.OnVisuable();
        }
    }
}
