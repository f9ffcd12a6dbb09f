/*
 * Represents one requested actor action: walking to a point, casting a skill at a target, or
 * engaging a target in combat. Each constructor fixes the action type and fills only the fields
 * that type uses, leaving the others at their defaults. Two comparisons let callers tell whether
 * two actions are alike.
 */
using UnityEngine;
using ION.Rule;
using ION.Simulation;

public class CAction
{
    private ACTION_TYPE m_eActionType;
    private Vector3 m_v3MovePoint;
    private GameObject m_rTargetObject;
    private CClientSkill m_rActionSkill;

    public CAction(Vector3 v3MovePoint)
    {
        m_eActionType = ACTION_TYPE.MovePoint;
        m_v3MovePoint = v3MovePoint;
    }

    public CAction(ref CClientSkill rSkill, GameObject target)
    {
        m_eActionType = ACTION_TYPE.Skill;
        m_rActionSkill = rSkill;
        m_rTargetObject = target;
    }

    public CAction(GameObject combatTarget)
    {
        m_eActionType = ACTION_TYPE.Combat;
        m_rTargetObject = combatTarget;
    }

    #region static

    /// <summary>
    /// Compares only the kind of action. Two Skill actions match when their skills' Self identities
    /// are the same, whatever their targets. Any two MovePoint actions or any two Combat actions
    /// always match. A null on either side gives false.
    /// </summary>
    static public bool IsSameType(CAction source, CAction target)
    {
        if(null != source && null != target)
        {
            if (source.ActionType != target.ActionType)
            {
                return false;
            }

            switch (source.ActionType)
            {
                case ACTION_TYPE.Skill:
                    return source.ActionSkill.Self.IsSame(target.ActionSkill.Self);
                case ACTION_TYPE.MovePoint:
                case ACTION_TYPE.Combat:
                    return true;
            }
        }
        return false;
    }


    #endregion

    #region public

    public CClientSkill ActionSkill { get { return m_rActionSkill; } }
    public ACTION_TYPE ActionType { get { return m_eActionType; } }
    public GameObject ActionTarget { get { return m_rTargetObject; } }
    public Vector3 ActionMovePoint { get { return m_v3MovePoint; } }
    
    /// <summary>
    /// Unlike IsSameType, this compares the payload: skill index plus target object, the move point
    /// (Unity's Vector3 == tolerates tiny differences), or the combat target object. rAction is
    /// dereferenced at once, so it must not be null.
    /// </summary>
    public bool IsSame(CAction rAction)
    {
        if (m_eActionType != rAction.ActionType)
            return false;

        switch(m_eActionType)
        {
            case ACTION_TYPE.Skill : 
                return rAction.ActionSkill.SkillIndex == ActionSkill.SkillIndex && rAction.ActionTarget == ActionTarget;
            case ACTION_TYPE.MovePoint:
                return rAction.ActionMovePoint == ActionMovePoint;
            case ACTION_TYPE.Combat:
                return rAction.ActionTarget == ActionTarget;
        }
        return false;
    }
    #endregion
}
