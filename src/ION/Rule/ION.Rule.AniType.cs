namespace ION.Rule
{
    /// <summary>
    /// Animation kinds of an actor, named by the animation table (@ANIMATION_TYPE). NONE and AT_NONE are the same value: no animation.
    /// </summary>
    public enum AniType
    {
        NONE = 0,
        AT_NONE = NONE,
        IDLE,
        WALK,
        RUN,
        ATTACK,
        DAMAGE,
        BLOCK,
        EVASION,
        DIE,
        REVIVAL,
        RECOVERY,
        WAKE,
        LAZY,
        TALK,
        MSTALK,
        STORY,
        WIN,
        SKILL_START,
        SKILL_STARTLOOP,
        SKILL_INVOKE,
        SKILL_INVOKE_LOOP,
        SKILL_COMPLETE,
        TRAINING,
        TRAININGUI,
        WORK_LOOP,
        UPGRADE,
        DESTROY,
    }
}
