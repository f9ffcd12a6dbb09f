/// <summary>
/// Four AI behaviour states with fixed integer values, Idle 0 through Attack 3.
/// </summary>
public enum AIState
{
    Idle = 0,
    Wander = 1,
    Trace = 2,
    Attack = 3
}
