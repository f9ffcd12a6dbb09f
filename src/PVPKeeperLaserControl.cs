/*
 * Draws a laser effect from an enemy keeper to this PVP avatar while the two are close. Start
 * waits until the avatar's parts have loaded, then starts a loop that runs every 0.1 s. If no
 * keeper is set, the loop picks the first loaded keeper mob on another team. The laser is created
 * when the distance is 4.5 or less, the avatar is alive and it holds no DUR_READY dynashot;
 * otherwise the laser is destroyed. Pausing the application also removes the laser, and
 * LaserShootAni passes the shot animation on to the laser's KeeperLaser component.
 */
using System.Collections;
using ION.Rule;
using ION.Simulation;
using UnityEngine;

public class PVPKeeperLaserControl : MonoBehaviour
{
	public GameObject LaserObject;
	public GameActor Keeper;
	
	private GameActor m_GameActor;
	private Transform m_ThisTransform;
	
	private IEnumerator Start ()
	{
		m_GameActor  = this.gameObject.GetComponent<GameActor>();
		m_ThisTransform = this.gameObject.transform;
		
		// Polls every 0.1 s until all parts are loaded.
		while( m_GameActor.AllPartsLoadEnd == false )
			yield return new WaitForSeconds(0.1f);
			
		StartCoroutine("Coroutine_Update");
	}

	IEnumerator Coroutine_Update ()
	{
		while(true)
		{
			// The search runs only while no keeper is assigned; once found, that keeper is kept.
			if( this.Keeper == null )
			{
				// 상대팀의 키퍼를 찾는다.
				foreach( GameActor ga in GameActor.ms_GameActorList )
				{
					if( ga.AllPartsLoadEnd == true )
					{
						if( ga.SimulActor != null && ga.SimulActor.Self.Type == SOB_TYPE.MOB )
						{
							CClientMob mob = ga.SimulActor as CClientMob;
							if( mob.RaceType == RACE_TYPE.RACE_KEEPER && mob.TeamIndex != m_GameActor.SimulActor.TeamIndex )
							{
								this.Keeper = ga;
								break;
							}
						}
					}
				}
				
				if( null == this.Keeper )
				{
					// With no enemy keeper found yet, the search is retried after one second.
					yield return new WaitForSeconds(1f);
					continue;
				}
			}
			
			float fDistance = Vector3.Distance( m_ThisTransform.position, this.Keeper.transform.position );

			CClientAvatar pOwner = m_GameActor.SimulActor as CClientAvatar;
			bool bReady = pOwner.DynashotInventory.IsExistDynashot(DURANTION_ABILITY_TYPE.DUR_READY);

			if( fDistance <= 4.5f && m_GameActor.isDie == false && !bReady )
			{
				// Created only once; the same laser stays up until the conditions fail.
				if( this.LaserObject == null )
				{					
					Transform sourceNode = this.Keeper.FindNode("Attack_dummy");
					Transform targetNode = m_GameActor.FindNode("Bip01 Spine");
	
					this.LaserObject = MakeLaser( sourceNode, targetNode );
				}
			}
			else
			{		
				DestroyLaser();								
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}

	void DestroyLaser ()
	{
		if( this.LaserObject != null )
		{	
			Destroy(this.LaserObject);
			this.LaserObject = null;
		}
	}
	
	GameObject MakeLaser ( Transform sourceNode, Transform targetNode )
	{
		if( sourceNode != null && targetNode != null )
		{
			GameObject LaserEfeect = GameMain.ObjectFactory.CreateObject(GameMain.AssetManager, "Effects/Keeper/LazerBlade");						
			KeeperLaser keeperLaser = LaserEfeect.AddComponent<KeeperLaser>();	
			keeperLaser.originTransform = sourceNode;
			keeperLaser.targetTransform = targetNode;
			keeperLaser.m_Owner = this.m_GameActor;
			keeperLaser.m_Keeper = this.Keeper;
			
			return LaserEfeect;
		}
		
		// Returns null when either node is missing, so the next pass tries again.
		return null;
	}
	
	void OnApplicationPause ( bool isPause )
	{		
		if( isPause == true )
		{
			DestroyLaser();
		}
	}
	
	public void LaserShootAni ()
	{		
		if( this.LaserObject != null )
		{	
			KeeperLaser keeperLaser = this.LaserObject.GetComponent<KeeperLaser>();
			keeperLaser.ShootAniLaser();
		}
	}
}
