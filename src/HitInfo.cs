/*
 * Keeps the outcome of one attack packet. Hit is true only when the packet's damage is above zero,
 * Critical is copied from the packet, and DefeceType stays at its default until set.
 */
using ION.Rule;

public class HitInfo
{
    private int m_Damage;
    private DEFENCE_TYPE m_DefeceType;

    public HitInfo(ZTOC_COMBAT_ATTACK AttackPacket)
    {
        this.Hit        = AttackPacket.uDamage > 0;
        this.Critical   = AttackPacket.bCritical;

        this.m_Damage   = AttackPacket.uDamage;
    }

    public bool Hit { get; set; }
    public bool Critical { get; set; }

    public DEFENCE_TYPE DefeceType
    {
        get { return this.m_DefeceType; }
        set { this.m_DefeceType = value; }
    }

    public int Damage
    {
        get { return this.m_Damage; }
        set { this.m_Damage = value; }
    }
}
