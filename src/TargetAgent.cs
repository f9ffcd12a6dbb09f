/*
 * Keeps an actor's current target and action target, and reports every assignment to the actor's
 * ActorController with the new value and both previous targets. Subscribers to the two delegates
 * are called only on real changes. The is* helpers compare with Unity's equality, so a destroyed
 * target counts as null.
 */
using UnityEngine;

public sealed class TargetAgent : ActorAgentBase
{
    public delegate void ChageTargetDelegate(GameObject target);
    public ChageTargetDelegate chageActionTargetDelegate;
    public ChageTargetDelegate chageCurrentTargetDelegate;

    private GameObject m_CurrentTarget;
    public GameObject CurrentTarget
    {
        get { return m_CurrentTarget;  }
        set
        {
            // The controller is told even when the value equals the current target, and before the
            // field changes, so it still sees the previous targets.
            if (null != m_ActorController)
            {
                m_ActorController.On_SetCurrentTarget(value, m_CurrentTarget, m_ActionTarget);
            }

            if (m_CurrentTarget != value)
            {
                m_CurrentTarget = value;
                if (null != chageCurrentTargetDelegate)
                {
                    chageCurrentTargetDelegate(value);
                }
            }
        }
    }

    private GameObject m_ActionTarget;
    public GameObject ActionTarget
    {
        get {return m_ActionTarget;}
        set
        {
            // Unlike CurrentTarget, m_ActorController is used here without a null check, so it
            // must be set before ActionTarget is assigned.
            m_ActorController.On_SetActionTarget(value, m_CurrentTarget, m_ActionTarget);

            if (m_ActionTarget != value)
            {
                m_ActionTarget = value;
                if (null != chageActionTargetDelegate)
                {
                    chageActionTargetDelegate(value);
                }
            }
        }
    }

    void Update()
    {
    }

    public bool isCurrentTarget ( GameObject target )
    {        
        return ( ( m_CurrentTarget == null ) ? null : m_CurrentTarget ) == target;
    }

    public bool isActionTarget ( GameObject target )
    {        
        return ( ( m_ActionTarget == null ) ? null : m_ActionTarget ) == target;
    }

    /// <summary>
    /// False both when no action target is set and when the one set has been destroyed.
    /// </summary>
    public bool isExistActionTarget()
    {
        return ( ( m_ActionTarget == null ) ? null : m_ActionTarget ) != null;
    }

    public bool isExistCurrentTarget()
    {
        return ( ( m_CurrentTarget == null ) ? null : m_CurrentTarget ) != null;
    }
    
}
