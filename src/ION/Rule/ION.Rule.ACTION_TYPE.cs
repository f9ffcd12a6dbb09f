namespace ION.Rule
{
    /// <summary>
    /// What a queued CAction does: move to a point, use a skill on a target, or fight a target.
    /// </summary>
    public enum ACTION_TYPE
    {
        MovePoint,
        Skill,
        Combat,
    }
}
