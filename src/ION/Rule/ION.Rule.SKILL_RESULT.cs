/*
 * Skill outcome codes numbered implicitly from 0, so SRESULT_SUCESS is 1 and a zero-initialised
 * result reads as SRESULT_UNKNOWN rather than as success.
 */
namespace ION.Rule
{
    public enum SKILL_RESULT
    {
        SRESULT_UNKNOWN,
        SRESULT_SUCESS,
        SRESULT_ALREADY_USE_SKILL,
        SRESULT_TARGET_SO_FAR,
        SRESULT_TARGET_MUST_LIVE,
        SRESULT_TARGET_MUST_DEAD,
        SRESULT_TARGET_WRONG,
        SRESULT_SKILL_WRONG,
        SRESULT_NOT_ENOUGH_MP,
        SRESULT_NEED_EQUIP_ITEM,
        SRESULT_USER_MUST_LIVE,
        SRESULT_USER_MUST_DEAD,
        SRESULT_COOL_TIME,
        SRESULT_TARGET_UNKNOWN,
        SRESULT_CANT_USE_SKILL,
        SRESULT_CAN_USE_MOB,
        SRESULT_CAN_USE_PLAYER,
        SRESULT_MUST_TARGET_MOB,
        SRESULT_MUST_TARGET_PLAYER,
        SRESULT_NOT_HAVE_DYNASHOT,
        SRESULT_NOT_HAVE_DYNASHOT_TARGET,
        SRESULT_NOT_USE_TO_ENEMY,
        SRESULT_NOT_USE_TO_FORCE,
        /// <summary>
        /// SRESULT_ALL is 23, one past the last code, SRESULT_NOT_USE_TO_FORCE (22), which equals
        /// the number of names before it.
        /// </summary>
        SRESULT_ALL,
    }
}
