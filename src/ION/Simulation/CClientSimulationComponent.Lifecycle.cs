/*
 * Holds the client's simulation state as one lazily created instance: the current land, the home
 * land, the area and the hero avatar, plus the managers that own the live objects. StartUp
 * connects the object factory and the handler, land, area and actor managers to this component,
 * and ShutDown drops the current references and disconnects them in reverse order. Attach methods
 * build an object through the factory from an identity, load it from a stream, register it with
 * the matching manager and keep a reference to it. Detach methods first check the given identity
 * against the current object and then unregister it. Send methods pack client-to-zone structs into
 * event writers, and SendEvent queues those writers on the socket or route manager. Update drives
 * the account extension check, the land update and the actor updates on each tick.
 */
using System;

using ION.Rule;
using ION.Share;
using ION.Engine;
using ION.Network;

namespace ION.Simulation
{
public partial class CClientSimulationComponent : CBaseSimulationComponent
{
//  Property
public static CClientSimulationComponent Instance
{
    // Creates the instance on the first read and returns that same object on every later read, so
    // all callers share one simulation state.
    get
    {
        if( s_kInstance == null )
        {
            s_kInstance = new CClientSimulationComponent( );
        }

        return s_kInstance;
    }
}

public CClientObjectFactory ObjectFactory
{
    // Returns the stored reference unchanged; StartUp calls Connect on it, so it has to be set
    // before StartUp runs.
    get
    {
        return m_rObjectFactory;
    }
}

public CClientHandlerManager HandlerManager
{
    get
    {
        return m_rHandlerManager;
    }
}

public CClientLandManager LandManager
{
    get
    {
        return m_rLandManager;
    }
}

public CClientAreaManager AreaManager
{
    get
    {
        return m_rAreaManager;
    }
}

public CClientActorManager ActorManager
{
    get
    {
        return m_rActorManager;
    }
}

public CClientLand Land
{
    // Current land: set by AttachLand, cleared by DetachLand and ShutDown, and advanced by Update
    // while it is set.
    get
    {
        return m_rLand;
    }
}

public CClientArea Area
{
    // Set by AttachArea and cleared by DetachArea, DetachHome and ShutDown; Update only checks the
    // account extension while an area is present.
    get
    {
        return m_rArea;
    }
}

public CClientLand Home
{
    // Set only in the account branch of AttachLand, which asserts it is still null at that point;
    // DetachHome and ShutDown clear it.
    get
    {
        return m_rHome;
    }
}

public CClientAvatar Hero
{
    // Set by AttachHero. While it is set, Update runs ActorManager.UpdateActor and DetachArea
    // resumes this actor before deleting the area.
    get
    {
        return m_rHero;
    }
}

public DateTime ExtensionTime
{
    // Deadline that Update compares with the timer. AttachHero stamps it with Timer.Now, so the
    // first Update after that moment, with an area attached, passes the comparison.
    get
    {
        return m_sExtensionTime;
    }

    set
    {
        m_sExtensionTime = value;
    }
}

public bool IsExtension
{
    // Becomes true once Update has sent the account extension, which stops a resend on each tick.
    // AttachArea and the account branch of AttachLand reset it to false, which allows one more
    // send.
    get
    {
        return m_bExtension;
    }
    set
    {
        m_bExtension = value;
    }
}

public bool IsOverdue
{
    get
    {
        return m_bOverdue;
    }
    set
    {
        m_bOverdue = value;
    }
}

public bool IsInvitation
{
    get
    {
        return m_bInvitation;
    }
    set
    {
        m_bInvitation = value;
    }
}

public bool IsReentry
{
    get
    {
        return m_bReentry;
    }
    set
    {
        m_bReentry = value;
    }
}

protected CClientOption ClientOption
{
    // These four accessors fetch the other singletons on every read instead of keeping fields, so
    // ShutDown has no reference to them to clear.
    get
    {
        return CClientOption.Instance;
    }
}

protected CClientShareComponent ShareComponent
{
    get
    {
        return CClientShareComponent.Instance;
    }
}

protected CClientNetworkComponent NetworkComponent
{
    get
    {
        return CClientNetworkComponent.Instance;
    }
}

protected CShareTimer Timer
{
    get
    {
        return CShareTimer.Instance;
    }
}

//  Class Operation
public bool SendMobWander( CSimulationIdentity rMobIdentity, CSimulationIdentity rOwnerIdentity, POINT_3D<float> pt3dSource, POINT_3D<float> pt3dTarget )
{
    // Copies the Identity values of the mob and owner identities and both points into the struct,
    // and wraps it in a CEventWriter sized by the struct's Size. It then tags the writer with the
    // opcode and queues it for the zone daemon through SendEvent. A queueing failure is reported
    // through CDebugRule.ErrorReturn and gives false. The Send methods below follow the same steps
    // with their own struct and opcode.
    CTOZ_MOB_WANDER kWander;
    kWander.idMob = rMobIdentity.Identity;
    kWander.idOwner = rOwnerIdentity.Identity;
    kWander.pt3dSource = pt3dSource;
    kWander.pt3dTarget = pt3dTarget;

    //  Instruction
    CEventWriter rInstruction = new CEventWriter( kWander.Size );
    CDebugRule.Assert( rInstruction != null );

    rInstruction.SetBody( OPCODE_TYPE.CTOZ_MOB_WANDER, kWander );
		
    if( !SendEvent( DAEMON_TYPE.ZONE, rInstruction ) )
    {
        return CDebugRule.ErrorReturn( false );
    }
	
    return true;
}

public bool SendMobTalk( CSimulationIdentity rMobIdentity, float fRate, uint idxGroup, int nListIndex, float fRemainTime )
{
    // The rate, group index, list index and remaining time go out exactly as passed; nothing here
    // checks their ranges, so the caller owns their validity.
    CTOZ_MOB_TALK kTalk;
    kTalk.idMob = rMobIdentity.Identity;
    kTalk.fRate = fRate;
    kTalk.idxGroup = idxGroup;
    kTalk.nListIndex = nListIndex;
    kTalk.fRemainTime = fRemainTime;

    //  Instruction
    CEventWriter rInstruction = new CEventWriter( kTalk.Size );
    CDebugRule.Assert( rInstruction != null );

    rInstruction.SetBody( OPCODE_TYPE.CTOZ_MOB_TALK, kTalk );
		
    if( !SendEvent( DAEMON_TYPE.ZONE, rInstruction ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    return true;
}

public bool SendMovePiont( 
    CSimulationIdentity rSourceIdentity, 
    POINT_3D<float> pt3dSource, 
    POINT_3D<float> pt3dTarget, 
    float fDirection, 
    MOVE_TYPE eMoveType )
{
    // Sends a move toward a fixed position. Unlike SendMoveTarget, it carries no target identity,
    // only the source, both points, the direction and the move type.
    CTOZ_MOVE_POINT kMove;
    kMove.idSource = rSourceIdentity.Identity;
    kMove.pt3dSource = pt3dSource;
    kMove.pt3dTarget = pt3dTarget;
    kMove.fDirection = fDirection;
    kMove.eMoveType = (MOVE_TYPE)eMoveType;

    //  Instruction
    CEventWriter rInstruction = new CEventWriter( kMove.Size );
    CDebugRule.Assert( rInstruction != null );
    rInstruction.SetBody( OPCODE_TYPE.CTOZ_MOVE_POINT, kMove );

    if( !SendEvent( DAEMON_TYPE.ZONE, rInstruction ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    return true;
}

public bool SendMoveTarget(
    CSimulationIdentity rSourceIdentity,
    CSimulationIdentity rTargetIdentity,
    POINT_3D<float> pt3dSource,
    POINT_3D<float> pt3dTarget,
    float fDirection,
    MOVE_TYPE eMoveType )
{
    // Same as the point move, but the target's identity is included alongside the target position.
    CTOZ_MOVE_TARGET kMove;
    kMove.idSource = rSourceIdentity.Identity;
    kMove.idTarget = rTargetIdentity.Identity;
    kMove.pt3dSource = pt3dSource;
    kMove.pt3dTarget = pt3dTarget;
    kMove.fDirection = fDirection;
    kMove.eMoveType = eMoveType;

    //  Instruction
    CEventWriter rInstruction = new CEventWriter( kMove.Size );
    CDebugRule.Assert( rInstruction != null );

    rInstruction.SetBody( OPCODE_TYPE.CTOZ_MOVE_TARGET, kMove );
		
    if( !SendEvent( DAEMON_TYPE.ZONE, rInstruction ) )
    {
        return CDebugRule.ErrorReturn( false );
    }
	
    return true;
}

public bool SendMoveUpdate(
    CSimulationIdentity rSourceIdentity,
    CSimulationIdentity rTargetIdentity,
    POINT_3D<float> pt3dSource,
    float fDirection,
    POINT_3D<float> pt3dTarget,
    MOVE_TYPE eMoveType )
{
    // The parameters come in the order source point, direction, target point. That order differs
    // from SendMoveTarget, so callers that switch between the two must not reuse the same argument
    // order.
    CTOZ_MOVE_UPDATE kMove;
    kMove.idSource = rSourceIdentity.Identity;
    kMove.idTarget = rTargetIdentity.Identity;
    kMove.pt3dSource = pt3dSource;
    kMove.pt3dTarget = pt3dTarget;
    kMove.eMoveType = eMoveType;
    kMove.fDirection = fDirection;

    //  Instruction
    CEventWriter rInstruction = new CEventWriter( kMove.Size );
    CDebugRule.Assert( rInstruction != null );
    rInstruction.SetBody( OPCODE_TYPE.CTOZ_MOVE_UPDATE, kMove );

    if( !SendEvent( DAEMON_TYPE.ZONE, rInstruction ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    return true;
}

public bool SendMoveStop(
    CSimulationIdentity rSourceIdentity,
    POINT_3D<float> pt3dSource,
    float fDirection )
{
    // A stop carries only the mover's identity, its position and its facing; there is no target or
    // move type.
    CTOZ_MOVE_STOP kStop;
    kStop.idSource = rSourceIdentity.Identity;
    kStop.pt3dSource = pt3dSource;
    kStop.fDirection = fDirection;

    //  Instruction
    CEventWriter rInstruction = new CEventWriter( kStop.Size );
    CDebugRule.Assert( rInstruction != null );

    rInstruction.SetBody( OPCODE_TYPE.CTOZ_MOVE_STOP, kStop );
		
    if( !SendEvent( DAEMON_TYPE.ZONE, rInstruction ) )
    {
        return CDebugRule.ErrorReturn( false );
    }
	
    return true;
}

public bool SendCombatAttack(
    CSimulationIdentity rSourceIdentity,
    CSimulationIdentity rTargetIdentity,
    POINT_3D<float> pt3dSource,
    float fDirection,
    POINT_3D<float> pt3dTarget,
    uint nAttackType,
    float fAttackerRadius,
    float fAttackSpeed )
{
    // Fills in the source and target identities, the source position, the attack type, the
    // direction, the attacker radius and the attack speed. The nAttackType parameter is stored in
    // the field uAttackType.
    CTOZ_COMBAT_ATTACK kAttack;
    kAttack.idSource = rSourceIdentity.Identity;
    kAttack.idTarget = rTargetIdentity.Identity;
    kAttack.pt3dSource = pt3dSource;
    kAttack.uAttackType = nAttackType;
    kAttack.fDirection = fDirection;
    kAttack.fAttackerRadius = fAttackerRadius;
    kAttack.fAttackSpeed = fAttackSpeed;

    //  Instruction
    CEventWriter rInstruction = new CEventWriter( kAttack.Size );
    CDebugRule.Assert( rInstruction != null );
    rInstruction.SetBody( OPCODE_TYPE.CTOZ_COMBAT_ATTACK, kAttack );
		
    if( !SendEvent( DAEMON_TYPE.ZONE, rInstruction ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    return true;
}

public bool SendCombatDamage( 
    CSimulationIdentity rAvatarIdentity, 
    CSimulationIdentity rTargetID, 
    uint uAttackType )
{
    // The avatar identity is sent as the source of the damage and rTargetID as its target,
    // together with the attack type.
    CTOZ_COMBAT_DAMAGE kDamage;
    kDamage.idSource = rAvatarIdentity.Identity;
    kDamage.idTarget = rTargetID.Identity;
    kDamage.uAttackType = uAttackType;

    //  Instruction
    CEventWriter rInstruction = new CEventWriter( kDamage.Size );
    CDebugRule.Assert( rInstruction != null );
    rInstruction.SetBody( OPCODE_TYPE.CTOZ_COMBAT_DAMAGE, kDamage );
		
    if( !SendEvent( DAEMON_TYPE.ZONE, rInstruction ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    return true;
}

public bool SendSkillState(
    CSimulationIdentity rSourceIdentity,
    CSimulationIdentity rTargetIdentity,
    POINT_3D<float> pt3dSource,
    POINT_3D<float> pt3dTarget,
    POINT_3D<float> pt3dQuery,
    CSimulationIdentity idSkill,
    SKILL_STATE eSkillState )
{
    // The skill arrives as a CSimulationIdentity and is flattened to its Identity just like the
    // actors. Three points are sent: source, target and query.
    CTOZ_SKILL_STATE kSkillState;
    kSkillState.idSource = rSourceIdentity.Identity;
    kSkillState.idTarget = rTargetIdentity.Identity;
    kSkillState.idSkill = idSkill.Identity;
    kSkillState.eSkillState = eSkillState;
    kSkillState.pt3dSource = pt3dSource;
    kSkillState.pt3dTarget = pt3dTarget;
    kSkillState.pt3dQuery = pt3dQuery;

    //  Instruction
    CEventWriter rInstruction = new CEventWriter( kSkillState.Size );
    CDebugRule.Assert( rInstruction != null );
    rInstruction.SetBody( OPCODE_TYPE.CTOZ_SKILL_STATE, kSkillState );

    if( !SendEvent( DAEMON_TYPE.ZONE, rInstruction ) )
    {
        return CDebugRule.ErrorReturn( false );
    }
	
    return true;
}

public bool SendSkillEffect(
    CSimulationIdentity rSourceIdentity,
    CSimulationIdentity rTargetIdentity,
    POINT_3D<float> pt3dSource,
    POINT_3D<float> pt3dTarget,
    CSimulationIdentity idSkill )
{
    // Like SendSkillState, but it has no query point and no state value.
    CTOZ_SKILL_EFFECT kSkillEffect;
    kSkillEffect.idSource = rSourceIdentity.Identity;
    kSkillEffect.idTarget = rTargetIdentity.Identity;
    kSkillEffect.pt3dSource = pt3dSource;
    kSkillEffect.pt3dTarget = pt3dTarget;
    kSkillEffect.idSkill = idSkill.Identity;

    //  Instruction
    CEventWriter rInstruction = new CEventWriter( kSkillEffect.Size );
    CDebugRule.Assert( rInstruction != null );
    rInstruction.SetBody( OPCODE_TYPE.CTOZ_SKILL_EFFECT, kSkillEffect );

    if( !SendEvent( DAEMON_TYPE.ZONE, rInstruction ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    return true;
}

public bool SendCheatMsg( string strMessage )
{
    // Forwards the raw text to the zone daemon; this method does no parsing or filtering.
    CTOZ_CHEAT_MSG kCheatMsg;
    kCheatMsg.strMessage = strMessage;

    //  Instruction
    CEventWriter rInstruction = new CEventWriter( kCheatMsg.Size );
    CDebugRule.Assert( rInstruction != null );
    rInstruction.SetBody( OPCODE_TYPE.CTOZ_CHEAT_MSG, kCheatMsg );

    if( !SendEvent( DAEMON_TYPE.ZONE, rInstruction ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    return true;
}

public override bool StartUp( )
{
    // The shared Component starts first. The factory and the four managers then connect in a fixed
    // order, and the first failure returns false at once without running the steps after it.
    if( !Component.StartUp( ) )
    {
        return CDebugRule.ErrorReturn( false );
    }
	
    if( !ObjectFactory.Connect( this ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    if( !HandlerManager.Connect( this ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    if( !LandManager.Connect( this ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    if( !AreaManager.Connect( this ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    if( !ActorManager.Connect( this ) )
    {
        return CDebugRule.ErrorReturn( false );
    }
   
    // The base start-up runs last, only after all five Connect calls have succeeded.
    return base.StartUp( );
}
        
public override void ShutDown( )
{
    // References to the current objects are cleared before the managers disconnect, so no caller
    // keeps reaching objects whose managers are going away.
    m_rArea = null;
    m_rHero = null;
    m_rHome = null;
    m_rLand = null;

    // Disconnects in the reverse of the order StartUp connected them.
    ActorManager.Disconnect( );
    AreaManager.Disconnect( );
    LandManager.Disconnect( );
    HandlerManager.Disconnect( );
    ObjectFactory.Disconnect( );

    // The base shuts down before Component, which mirrors StartUp, where Component started first
    // and the base last.
    base.ShutDown( );
    Component.ShutDown( );
}

public override bool Execute( CInstruction rInstruction )
{
    // Component gets the first chance at the instruction and HandlerManager the second. The first
    // one to return true ends dispatch, so an opcode handled by Component never reaches the
    // handlers.
    if( Component.Execute( rInstruction ) )
    {
        return true;
    }

   if( HandlerManager.Execute( rInstruction ) )
   {
       return true;
   }
       
    // No handler accepted the opcode, so it is reported as "Opcode : " followed by the opcode
    // value, and false is returned.
    string strMessage = string.Format( "Opcode : {0}", rInstruction.Opcode );

    return CDebugRule.ErrorReturn( strMessage, false );
}

public bool AttachLand( CSimulationIdentity rLandIdentity, ISimulationStream rLandStream )
{
    CDebugRule.Assert( rLandIdentity != null );

    // The factory builds the object from the identity, and the as cast turns any non-land object
    // into null, which the assert then flags.
    CClientLand rLand = ObjectFactory.CreateObject( rLandIdentity ) as CClientLand;
    CDebugRule.Assert( rLand != null );
    // Loading happens before registration, so a stream that fails to load leaves the land manager
    // and m_rLand unchanged.
    if( !rLand.Load( rLandStream ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    // In account mode the loaded land also becomes the home, and IsExtension is reset so that
    // Update can send a new extension once an area is attached.
    if( ClientOption.IsAccount )
    {
        CDebugRule.Assert( m_rHome == null );
        m_rHome = rLand;

        IsExtension = false;
    }
    else if( LandManager.IsExistLand( rLand.Self ) )
    {
        // Outside account mode, a land with the same identity that is already registered is
        // deleted first, so AddLand never receives a duplicate. The account branch does no such
        // check.
        if( !LandManager.DeleteLand( rLand.Self ) )
        {
            return CDebugRule.ErrorReturn( false );
        }
    }
		
    if( !LandManager.AddLand( rLand ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    // The land becomes current only after the manager has accepted it.
    m_rLand = rLand;

    return true;
}

public bool DetachLand( CSimulationIdentity rLandIdentity )
{
    // Only the current land can be detached; any other identity fails before the manager is
    // touched.
    CDebugRule.Assert( m_rLand != null );
    CDebugRule.Assert( rLandIdentity != null );

    if( !rLandIdentity.IsSame( m_rLand.Self ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    if( !LandManager.DeleteLand( rLandIdentity ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    // Only m_rLand is cleared here; m_rHome keeps its reference even when it is the same land.
    m_rLand = null;
    return true;
}

public bool DetachHome( )
{
    // Takes apart everything that rests on the home. Actors and areas are removed and the hero and
    // area references cleared, then the home land is deleted and RemoveLand called. If DeleteLand
    // fails, hero and area are already null but m_rHome is still set.
    CDebugRule.Assert( m_rHome != null );

    ActorManager.RemoveActor( );
    AreaManager.RemoveArea( );

    m_rHero = null;
    m_rArea = null;

    if( !LandManager.DeleteLand( m_rHome.Self ) )
    {
        return CDebugRule.ErrorReturn( false );
    }
		
    LandManager.RemoveLand( );
    // m_rLand is not touched here.
    m_rHome = null;

    return true;
}

public bool IsExistHome( )
{
    return m_rHome != null ? true : false;
}

public bool IsExistLand( )
{
    // Reads through the Land property while the other checks read fields directly; both give the
    // same value.
    return ( Land != null ) ? true : false;
}

public bool AttachArea( CSimulationIdentity rAreaIdentity, ISimulationStream rAreaStream )
{
    // Only one area may be attached at a time; DetachArea must run before a new area can be
    // attached.
    CDebugRule.Assert( m_rArea == null );
    CDebugRule.Assert( rAreaIdentity != null );

    CClientArea rArea = ObjectFactory.CreateObject( rAreaIdentity ) as CClientArea;
    CDebugRule.Assert( rArea != null );

    // Unlike AttachLand, the area is registered before it is loaded. If Load fails, the manager
    // keeps the area while m_rArea stays null.
    if( !AreaManager.AddArea( rArea ) )
    {
        return CDebugRule.ErrorReturn( false );
    }
	
    if( !rArea.Load( rAreaStream ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    m_rArea = rArea;
    // A new area starts without a sent extension, so Update will send one as soon as ExtensionTime
    // has passed.
    IsExtension = false;

    return true;
}

public bool DetachArea( CSimulationIdentity rAreaIdentity )
{
    // The identity must match the current area, or the method fails before any actor is touched.
    CDebugRule.Assert( m_rArea != null );

    if( !rAreaIdentity.IsSame( m_rArea.Self ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    // The hero is resumed through the actor manager before the area is deleted; if that fails, the
    // area stays attached.
    if( m_rHero != null )
    {
        if( !ActorManager.ResumeActor( m_rHero ) )
        {
            return CDebugRule.ErrorReturn( false );
        }
    }

    if( !AreaManager.DeleteArea( rAreaIdentity ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    // DeleteArea drops this identity and RemoveArea is called after it; both must succeed before
    // m_rArea is cleared.
    AreaManager.RemoveArea( );
    m_rArea = null;
		
    return true;
}

public bool IsExistArea( )
{
    return ( m_rArea != null ) ? true : false;
}

public bool AttachHero( CSimulationIdentity rAvatarIdentity, ISimulationStream rAvatarStream )
{
    // Only one hero may be attached at a time.
    CDebugRule.Assert( m_rHero == null );
    CDebugRule.Assert( rAvatarIdentity != null );

    CClientAvatar rAvatar = ObjectFactory.CreateObject( rAvatarIdentity ) as CClientAvatar;
    CDebugRule.Assert( rAvatar != null );
		
    // The avatar is loaded before it is added, so a failed load never reaches the actor manager.
    if( !rAvatar.Load( rAvatarStream ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    if( !ActorManager.AddActor( rAvatar ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    m_rHero = rAvatar;
    // Starts the extension clock. For example, if the hero attaches at time T, the first Update
    // after T with an area present sends the extension once.
    ExtensionTime = Timer.Now;

    return true;
}

public bool DetachHero( CSimulationIdentity rHeroIdentity )
{
    // The identity must match the current hero, or nothing is deleted.
    CDebugRule.Assert( m_rHero != null );

    if( !rHeroIdentity.IsSame( m_rHero.Self ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    // DeleteActor for the identity comes first, then RemoveActor, and m_rHero is cleared only
    // after both.
    if( !ActorManager.DeleteActor( rHeroIdentity ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    ActorManager.RemoveActor( );
    m_rHero = null;
	
    return true;
}

public bool IsExistHero( )
{
    return ( m_rHero != null ) ? true : false;
}

public bool SendDocument( CDocumentWriter rInstruction )
{
    // Documents go through the web manager's queue; zone events use SendEvent instead.
    if( !NetworkComponent.WebManager.EnqueueDocument( rInstruction ) )
    {
        return CDebugRule.ErrorReturn( false );
    }

    return true;
}

public bool SendEvent( DAEMON_TYPE eDaemonType, CEventWriter rInstruction )
{
    // ClientOption.IsSocket chooses the transport. The same daemon type and writer go to the
    // socket manager when it is true and to the route manager otherwise.
    if( ClientOption.IsSocket )
    {
        if( !NetworkComponent.SocketManager.EnqueueEvent( eDaemonType, rInstruction ) )
        {
            return CDebugRule.ErrorReturn( false );
        }
    }
    else 
    {
        if( !NetworkComponent.RouteManager.EnqueueEvent( eDaemonType, rInstruction ) )
        {
            return CDebugRule.ErrorReturn( false );
        }
    }

    return true;
}

public override bool Update( CShareTimer rTimer )
{
    // The three stages run in order, and a failure in any one returns false and skips the stages
    // after it.
    CDebugRule.Assert( rTimer != null );

    if( IsExistArea( ) )
    {
        // The extension is sent at most once per reset. With an area attached, IsExtension false
        // and ExtensionTime earlier than rTimer.Now, SendAccountExtension runs and IsExtension
        // becomes true, so later ticks skip it until AttachArea or the account branch of
        // AttachLand resets it.
        if( !IsExtension )
        {
            // The comparison uses the passed rTimer rather than the Timer singleton, while
            // AttachHero stamps ExtensionTime from Timer.Now.
            if( ExtensionTime < rTimer.Now )
            {
                if( !SendAccountExtension( ) )
                {
                    return CDebugRule.ErrorReturn( false );
                }
						
                IsExtension = true;
            }
        }
    }

    // Checks the field but updates through the Land property, which returns the same field.
    if( m_rLand != null )
    {
        if( !Land.Update( rTimer ) )
        {
            return CDebugRule.ErrorReturn( false );
        }
    }

    // Actor updates run only while a hero exists, even if other actors are registered.
    if( m_rHero != null )
    {
        if( !ActorManager.UpdateActor( rTimer ) )
        {
            return CDebugRule.ErrorReturn( false );
        }
    }

    return true;
}

//  Delegate
public delegate bool ReactoAreaNext( CSimulationIdentity rAvatarIdentity, POINT_3D<float> rLocation );
/// <summary>
/// Callback signatures used by handler code for server replies and notifications. This file only
/// declares them and never invokes them. Most return bool, which matches the true or false
/// convention of the methods above.
/// </summary>
public delegate bool ReactoAreaReflect( );
public delegate bool ReactoOnItemAuth( CClientActor rActor, uint idxItem );
/// <summary>
/// This and ReactorCombatError return void, so their callers cannot get a success or failure result
/// back from them.
/// </summary>
public delegate void ReactoOnZoneNotice( string strMsg );
public delegate bool ReactorAbilityArmor( int nTDP );
public delegate bool ReactorAbilityCp( CClientAvatar rAvatar, int uOffset );
public delegate bool ReactorAbilityDuration( );
public delegate bool ReactorAbilityEp( CClientAvatar rAvatar, int uOffset );
public delegate bool ReactorAbilityHp( CClientActor rActor );
public delegate bool ReactorAbilityLp( CClientAvatar rAvatar, bool bAdd );
public delegate bool ReactorAbilityMastery( );
public delegate bool ReactorAbilityMp( CClientAvatar rAvatar, bool bAdd );
public delegate bool ReactorAbilityWeapon( int nTAP, int nTMP, float fTAS );
public delegate bool ReactorAccountBind( string strUser );
public delegate bool ReactorAccountItem( ushort pkShard, uint pkAccount, string strUser );
public delegate bool ReactorAccountLoad( );
public delegate bool ReactorAccountLogin( );
public delegate bool ReactorAccountUpdate( );
public delegate bool ReactorActorPublish( CClientActor rActor );
public delegate bool ReactorAgroCheck( CClientMob mob, CClientEnemy enemy );
public delegate bool ReactorAreaCall( CSimulationIdentity rBeckonerIdentity, string strNickname, string strMessage, CSimulationIdentity rAreaIdentity, uint idxArea, int nAddress, ushort idxPort );
public delegate bool ReactorAreaChannel( CSimulationIdentity rAreaIdentity, uint idxArea, uint idxChannel, int nNumber, int nAddress, ushort idxPort );
public delegate bool ReactorAreaClear( CSimulationIdentity rAvatarIdentity, CSimulationIdentity rAreaIdentity );
public delegate bool ReactorAreaEnter( uint idxArea, uint idxScene );
public delegate bool ReactorAreaFriend( uint pkAccount, CSimulationIdentity rAreaIdentity, uint idxArea, int nSeat, uint idxKind, int uLevel, int nAddress, ushort idxPort );
public delegate bool ReactorAreaJoin( CSimulationIdentity rAvatarIdentity, CSimulationIdentity rAreaIdentity, int nAddress, ushort idxPort );
public delegate bool ReactorAreaLeave( );
public delegate bool ReactorAreaNotify( );
public delegate bool ReactorAreaReady( CSimulationIdentity rAvatarIdentity, uint idxArea, uint idxChannel, int nAddress, ushort idxPort, bool bSecret );
public delegate bool ReactorAreaResult( CSimulationIdentity rAreaIdentity, uint idxArea );
public delegate bool ReactorAreaSearch( CSimulationIdentity rAreaIdentity, string strName, uint idxKind, int uLevel );
public delegate bool ReactorAreaStart( CClientAvatar rAvatar, CClientArea rArea );
public delegate bool ReactorAreaVerify( );
public delegate bool ReactorAvatarAbility( CClientAvatar rAvatar, CAbilityProxy rAbilityProxy, CSpeedProxy rSpeedProxy );
public delegate bool ReactorAvatarAccelerate( CSimulationIdentity rAvatarIdentity );
public delegate bool ReactorAvatarArena( LIST_RANK_DATA[] aRank );
public delegate bool ReactorAvatarAttach( CSimulationIdentity rAvatarIdentity );
public delegate bool ReactorAvatarBehavior( CClientAvatar rAvatar );
public delegate bool ReactorAvatarChange( CClientAvatar rAvatar );
public delegate bool ReactorAvatarChat( CSimulationIdentity rAvatarIdentity, CHAT_TYPE eChatType, string strNickname, string strMessage );
public delegate bool ReactorAvatarDetach( CSimulationIdentity rAvatarIdentity );
public delegate bool ReactorAvatarDischarge( );
public delegate bool ReactorAvatarDismiss( CSimulationIdentity rAvatarIdentity );
public delegate bool ReactorAvatarEmotion( uint idxEmotion, CSimulationIdentity rSourceIdentity, CSimulationIdentity rTargetIdentity );
public delegate bool ReactorAvatarGain( int uDeltaXP );
public delegate bool ReactorAvatarGrow( CClientAvatar rAvatar, bool bResult );
public delegate bool ReactorAvatarImage( CSimulationIdentity idTarget, string url, string strCountry );
public delegate bool ReactorAvatarLand( );
public delegate bool ReactorAvatarLoad( CClientAvatarInventory rAvatarInventory );
public delegate bool ReactorAvatarLook( CSimulationIdentity rAvatarIdentity );
public delegate bool ReactorAvatarPay( int nGem, int nGold );
public delegate bool ReactorAvatarPromote( CSimulationIdentity rAvatarIdentity );
public delegate bool ReactorAvatarPromotion( );
public delegate bool ReactorAvatarPublish( );
public delegate bool ReactorAvatarRandom( uint idxKind, CAvatarAbilityData rAbilityData, CItemBundle rItemBundle );
public delegate bool ReactorAvatarRank( int nRank );
public delegate bool ReactorAvatarRecruit( CSimulationIdentity rAvatarIdentity );
public delegate bool ReactorAvatarReturn( CSimulationIdentity rAvatarIdentity );
public delegate bool ReactorAvatarRevival( CSimulationIdentity rHelperIdentity, CSimulationIdentity rAvatarIdentity );
public delegate bool ReactorAvatarSelect( );
public delegate bool ReactorAvatarSpawn( CSimulationIdentity rAvatarIdentity );
public delegate bool ReactorAvatarTeleport( CClientAvatar rAvatar );
public delegate bool ReactorAvatarUpgrade( CClientAvatar rAvatar, uint idxPrevKind );
public delegate bool ReactorAvatarVisit( DTOC_AVATAR_VISIT sOperand );
public delegate bool ReactorCombatAttack( CClientActor SimulActor, ZTOC_COMBAT_ATTACK sOperand );
public delegate bool ReactorCombatDamage( ZTOC_COMBAT_DAMAGE sOperand );
public delegate bool ReactorCombatDeath( ZTOC_COMBAT_DEATH sOperand );
public delegate bool ReactorCombatDefence( ZTOC_COMBAT_DEFENCE sOperand );
public delegate void ReactorCombatError( CClientActor rActor );
public delegate bool ReactorCombatTarget( CClientActor SimulActor, ZTOC_COMBAT_TARGET sOperand );
public delegate bool ReactorDomainMessage( SYSTEM_MESSAGE_TYPE eMessageType, SYSTEM_PROCESS_TYPE eProcessType );
public delegate bool ReactorDynashotActive( CClientActor rCaster, CClientActor rTarget, CSimulationIdentity rDynashotIdentity, uint idxAbility, DURATION_SORT_TYPE eSortType, DURANTION_ABILITY_TYPE eAbilityType, bool bStart );
public delegate bool ReactorDynashotInactive( CClientActor rTarget, CSimulationIdentity rDynashotIdentity );
public delegate bool ReactorEquipItemEnchant( CClientAvatar rAvatar, CClientItem rItem );
public delegate bool ReactorFriendAgree( );
public delegate bool ReactorFriendAttach( CClientFriend rFriend );
public delegate bool ReactorFriendCall( CSimulationIdentity rBeckonerIdentity, string strNickname, string strMessage, CSimulationIdentity rAreaIdentity, uint idxArea );
public delegate bool ReactorFriendCallResult( CSimulationIdentity rFriendIdentity, bool bSuccess );
public delegate bool ReactorFriendDisown( string strNickname );
public delegate bool ReactorFriendImage( string strUser, string imageUrl );
public delegate bool ReactorFriendJoin( );
public delegate bool ReactorFriendLoad( CClientFriendInventory rFriendInventory );
public delegate bool ReactorFriendNavigate( CSimulationIdentity rAvatarIdentity, string strHost, int nPort );
public delegate bool ReactorFriendNotify( string strName );
public delegate bool ReactorFriendPost( CClientFriend rFriend );
public delegate bool ReactorFriendProfile( CClientFriend rFriend );
public delegate bool ReactorFriendRecommend( LIST_FRIEND_DATA sFriendData );
public delegate bool ReactorFriendReject( string strName, string strMessage );
public delegate bool ReactorFriendRequest( CClientFriend rFriend );
public delegate bool ReactorFriendReward( int uEp, int uGem, int uGold );
public delegate bool ReactorFriendSearch( LIST_FRIEND_DATA sFriendData );
public delegate bool ReactorFriendSearchFail( );
public delegate bool ReactorFriendState( CClientFriendInventory rFriendInventory );
public delegate bool ReactorFriendVisit( CClientFriend rFriend );
public delegate bool ReactorItemAttach( CClientItem rItem, POINT_3D<float> pt3dLocation );
public delegate bool ReactorItemCall( CClientMob rMob, CSimulationIdentity rItemIdentity );
public delegate bool ReactorItemCreate( CClientItem rItem, CAUSE_TYPE eCauseType );
public delegate bool ReactorItemDelete( );
public delegate bool ReactorItemDelete_Pre( CClientItem rItem );
public delegate bool ReactorItemDetach( CClientItem rItem );
public delegate bool ReactorItemDrop( CClientItem rItem, POINT_3D<float> pt3dLocation );
public delegate bool ReactorItemEquip( CClientAvatar rAvatar, CClientItem rItem );
public delegate bool ReactorItemEquipment( );
public delegate bool ReactorItemInventory( );
public delegate bool ReactorItemKeep( CClientItem rItem );
public delegate bool ReactorItemNotify( CClientActor rAvatar, CItemBundle itemBundle );
public delegate bool ReactorItemNumber( );
public delegate bool ReactorItemNumber_Pre( uint idxItem, int nCount );
public delegate bool ReactorItemPickup( CClientItem rItem, CSimulationIdentity rAvatarIdentity );
public delegate bool ReactorItemPull( uint idxGacha, uint idxItem, int nLevel, int nNumber, uint[] aSocket );
public delegate bool ReactorItemReEquip( CClientAvatar rAvatar, CClientItem rItem );
public delegate bool ReactorItemStrip( CClientAvatar rAvatar, CClientItem rItem );
public delegate bool ReactorItemSwitch( CClientAvatar rAvatar, CClientItem rItem );
public delegate bool ReactorItemUnseal( uint idxGacha, LIST_ITEM_DATA[] aItem );
public delegate bool ReactorItemUnseal_Energy( uint idxGacha, int nEp, uint idxTarget );
public delegate bool ReactorItemUnseal_Money( uint idxGacha, int uGem, int uGold, uint idxTarget );
public delegate bool ReactorLandCharge( );
public delegate bool ReactorLandEffect( int uGem, int uGold );
public delegate bool ReactorLandEnter( uint[] aBlock );
public delegate bool ReactorLandExtend( uint idxBlock );
public delegate bool ReactorLandGrow( bool bResult );
public delegate bool ReactorLandReady( string strHost, int nPort );
public delegate bool ReactorLandReward( uint idxDaily );
public delegate bool ReactorLoadEndTownInfo( );
public delegate bool ReactorLoadReturn( );
}
}
