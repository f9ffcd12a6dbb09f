/*
 * Draws a beam from one transform to another and, when the owner is a hero, runs a repeating
 * attack cycle through the client simulation. LateUpdate places the beam at the origin, aims it at
 * the target and stretches its local z to the distance between them. It destroys the beam once
 * either end is gone. ShootAniLaser briefly widens the beam and turns it red as a flash.
 */
using UnityEngine;
using System.Collections;

using ION.Simulation;
using ION.Rule;

public class KeeperLaser : MonoBehaviour
{
public Transform originTransform;
public Transform targetTransform;

private Transform m_ThisTransform;
private Vector3 ScaleBuffer = Vector3.zero;

public GameActor m_Owner;
public GameActor m_Keeper;

private MainColorController m_ColorControl;
protected CClientSimulationComponent SimulationComponent
{
get { return CClientSimulationComponent.Instance; }
}

////////////////////////////
// private Function
IEnumerator Coroutine_Shoot()
{
// Each 1.5 s cycle sends an attack, waits 0.5 s, then asks for 1 damage from keeper to owner.
while (true)
{
Attack();
yield return new WaitForSeconds(0.5f);
ReqDamage();
yield return new WaitForSeconds(1.0f);
}
}

private void Attack()
{
// The range sent is the keeper's shape radius plus its weapon range, and the speed sent is its
// TAS.
SimulationComponent.SendCombatAttack( m_Keeper.SimulActor.Self, m_Owner.SimulActor.Self,
CUnityRule.ConvertVector3d( m_Keeper.transform.position ), m_Keeper.transform.eulerAngles.y,
CUnityRule.ConvertVector3d( m_Owner.transform.position ), 1,
m_Keeper.SimulActor.Shape.Radius + m_Keeper.SimulActor.Shape.WeaponRange,
m_Keeper.SimulActor.Speed.TAS );

}

private void ReqDamage()
{
if ( m_Keeper != null && m_Owner != null )
{
SimulationComponent.SendCombatDamage( m_Keeper.SimulActor.Self, m_Owner.SimulActor.Self, 1);
}

}

IEnumerator Coroutine_LaserScale()
{
// Only x and y widen to 4 for 0.2 s; z is kept so the distance stretch from LateUpdate is not
// lost.
ScaleBuffer.Set(4.0f, 4.0f, m_ThisTransform.localScale.z );
m_ThisTransform.localScale = ScaleBuffer;

m_ColorControl.ChangeColor( Color.red, 1.0f, 0.2f );

yield return new WaitForSeconds( 0.2f );

ScaleBuffer.Set(1.0f, 1.0f, m_ThisTransform.localScale.z );
m_ThisTransform.localScale = ScaleBuffer;

}

public void ShootAniLaser()
{
StartCoroutine( Coroutine_LaserScale());

}
////////////////////////////
// public Method

// Use this for initialization
void Start ()
{
m_ThisTransform = this.gameObject.transform;
// Both fields are set here, so ShootAniLaser works only after Start has run.
m_ColorControl  = this.gameObject.AddComponent<MainColorController>();

// m_Owner must be assigned before Start runs.
if ( m_Owner.IsHero )
{
StartCoroutine( Coroutine_Shoot() );
}
}

// Update is called once per frame
void LateUpdate()
{
if ( originTransform != null && targetTransform != null)
{
m_ThisTransform.position = originTransform.position;
m_ThisTransform.LookAt( targetTransform );
float distance = Vector3.Distance(originTransform.position, targetTransform.position);
ScaleBuffer.Set( m_ThisTransform.localScale.x, m_ThisTransform.localScale.y, distance );
m_ThisTransform.localScale = ScaleBuffer;
}
else
{
Destroy( this.gameObject);
}
}
}// class KeeperLaser
