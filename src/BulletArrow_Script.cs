/*
 * Arrow bullet that measures its arrival from a Dummy_atk child node when one exists. On impact it
 * also sends combat damage from the owner to the target.
 */
using UnityEngine;
using ION.Rule;
using ION.Simulation;

public class BulletArrow_Script : BulletScript
{
		private Transform m_AttackNode;
		public int AttackType
		{
			get { return m_nAttackType; }
			set { m_nAttackType = value; }
		}
		private int m_nAttackType = 0;
		private CClientSimulationComponent SimulationComponent
		{
			get { return CClientSimulationComponent.Instance; }
		}

    protected override void Start()
    {
				base.Start();

				// Must run after base.Start, which points the distance check at the root; in the
				// other order the root would overwrite this child.
				m_AttackNode = CSnapshotRule.This.FindChildNodeRecursively(gameObject, "Dummy_atk");

				if(m_AttackNode != null)
				{
						DistanceCheckTransform = m_AttackNode;
				}
				
				// Standby keeps the base Update from destroying the arrow before ShootBullet sets
				// it flying.
				m_eBulletState = BULLET_STATE.BULLET_STANDBY;
		}

		protected override void Update()
		{
				base.Update();
		}

		protected override void OnBulletCrash()
		{
			base.OnBulletCrash();

				if(Owner != null && Target != null && Owner.GetComponent<ActorController>().IsSendPacketEnable() == true)
				{
					SimulationComponent.SendCombatDamage(Owner.GetComponent<GameActor>().SimulActor.Self, Target.GetComponent<GameActor>().SimulActor.Self, (uint)AttackType);
				}
    }
}
