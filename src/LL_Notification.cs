/*
 * Schedules the game's local push notifications while the app is away and clears them when it
 * comes back. Pausing or destroying the component calls SetAllNotifications, which reads the
 * land's units for remaining work and energy times. Starting or resuming calls ResetNotifications,
 * which removes every notification id. On Android, Awake adds C2SPushScript, and all registration
 * goes through C2SPushScript.This. Each notification is keyed by a NotificationType value and
 * takes its text from the push, item and actor text tables.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using ION.Rule;
using ION.Share;
using ION.Simulation;
using ION;



public class LL_Notification : MonoBehaviour {

/// <summary>
/// The values are used as push notification ids, and ResetNotifications removes each of them,
/// UNKNOWN included.
/// </summary>
enum NotificationType {
UNKNOWN = 0,

////////////////////////////////
TRAINING = 10001,
SKILL = 10002,
FARMING = 10003,
CROP = 10004,
EXCHANGE = 10005,
PROFITS = 10006,

////////////////////////////////
BUILDING = 20001,
ENERGY = 20003,
}


void Awake()
{
CDebugRule.Log( LOG_TYPE.DEBUG, "LL_Notification::Awake()" );

Debug.Log("LL_Notification.Awake()");

if( Application.platform == RuntimePlatform.Android )
{
this.gameObject.AddComponent<C2SPushScript>();
Debug.Log("C2SPushScript Attach!");
}
}

// Use this for initialization
void Start ()
{
Debug.Log("LL_Notification.Start()");

ResetNotifications ();

CDebugRule.Log( LOG_TYPE.INFORMATION, "Push ver : " + C2SPushScript.This.getVersion() );
}

// Update is called once per frame
void Update () {

}

/// <summary>
/// Pausing builds notifications from the current state and resuming removes them all, so a fresh
/// set is built on every pause.
/// </summary>
void OnApplicationPause (bool bPause)
{
CDebugRule.Log( LOG_TYPE.DEBUG, "LL_Notification OnApplicationPause (Start) : " + bPause );

if (bPause) //Pause일시 Notification 활성화
{
SetAllNotifications();
}
else // Remove All Notification
{
ResetNotifications();

}
CDebugRule.Log( LOG_TYPE.DEBUG, "LL_Notification OnApplicationPause (End) : " + bPause );

}

void OnDestroy()
{
SetAllNotifications();
}

/// <summary>
/// Keys are remaining seconds, so each list stays ordered by time. A unit whose time equals an
/// existing key is dropped, since SortedList cannot hold duplicate keys.
/// </summary>
void SortListAdd(ref SortedList list, double fTime, CClientUnit rUnit )
{
if ( !list.ContainsKey( fTime ) )
{
list.Add( fTime, rUnit );
}
}

void SetAllNotifications()
{
CDebugRule.Log( LOG_TYPE.INFORMATION, "SetAllNotifications() call...." );//for DEBUG

// Nothing is scheduled when the push option is off or the push text table isn't loaded.
if ( CClientOption.Instance.Push == false )
return;

if ( CPushTextTable.This == null )
return;

System.DateTime now = System.DateTime.Now;

if ( CClientSimulationComponent.Instance.Land != null )
{
CClientLand land = CClientSimulationComponent.Instance.Land;

/////////////////////////////////////////
// Unit ..
SortedList unitBuildingLists = new SortedList();

/////////////////////////////////////////
// Working Unit ...
SortedList unitCropLists = new SortedList();
SortedList unitExchangeLists = new SortedList();
SortedList unitFarmingLists = new SortedList();
SortedList unitProfitsLists = new SortedList();

/////////////////////////////////////////
// Working Avatar ..
SortedList avatarSkillLists = new SortedList();
SortedList avatarTrainingLists = new SortedList();

/////////////////////////////////////////
// Start

IEnumerable<CSimulationObject> _allunitIter = land.UnitInventory.IterateContent();
foreach( CClientUnit rUnit in _allunitIter )
{
if ( !rUnit.IsFinish ) // Building Complete
{
// Remaining build time is StateTime minus now, in seconds.
System.DateTime dateTime = rUnit.StateTime ;
TimeSpan ts = dateTime - now ;

SortListAdd( ref unitBuildingLists, ts.TotalSeconds, rUnit );
}

if ( rUnit.IsEmptyObserver() == false )
{
// Only the first observer is checked. Only work in WS_OPERATION with time left is kept, and it is
// filed by the unit's role.
CClientWork rWork = rUnit.GetObserver(0) as CClientWork;
if ( rWork != null && rWork.StateType == WORK_STATE_TYPE.WS_OPERATION )
{
System.DateTime dateTime = rWork.TargetTime ;
TimeSpan ts = dateTime - now ;
double remainTime = ts.TotalSeconds;

if ( remainTime > 0.0f )
{

switch( rUnit.RoleType )
{
case UNIT_ROLE_TYPE.URT_CROP:
SortListAdd( ref unitCropLists, remainTime, rUnit );
break;
case UNIT_ROLE_TYPE.URT_EXCHANGE:
SortListAdd( ref unitExchangeLists, remainTime, rUnit );
break;
case UNIT_ROLE_TYPE.URT_FARMING:
SortListAdd( ref unitFarmingLists, remainTime, rUnit );
break;
case UNIT_ROLE_TYPE.URT_PROFITS:
SortListAdd( ref unitProfitsLists, remainTime, rUnit );
break;
case UNIT_ROLE_TYPE.URT_SKILL:
SortListAdd( ref avatarSkillLists, remainTime, rUnit );
break;
case UNIT_ROLE_TYPE.URT_TRAINING:
SortListAdd( ref avatarTrainingLists, remainTime, rUnit );
break;
}
}
}
}
}

// An energy reminder is set only outside an area and only while energy is below full.
if ( CClientSimulationComponent.Instance.IsExistArea() == false )
{
if ( land.Ep.GetPercent() < 1.0f )
{
System.DateTime dateTime = land.ChangeTime ;
TimeSpan ts = dateTime - now ;
// Time left is the time to the next change plus 300 s for each unit of GetRemain() beyond one.
// With 120 s left and GetRemain 3, that is 120 + 300 × 2 = 720 s.
double remainTime = ts.TotalSeconds + 300 * (land.Ep.GetRemain() - 1);
if ( remainTime > 0.0f )
{
string Title = CPushTextTable.This.FindData(0);
string Message = CPushTextTable.This.FindData(101);
C2SPushScript.This.RegisterLocalpush( (int)NotificationType.ENERGY,
Title,
Message,
Message,
(long)remainTime );
}
}
}
// End
/////////////////////////////////////////

CItemTextTable ItemTToB = null;

// If a text table is missing, the rest is skipped, but an energy reminder due above is already
// registered.
if( false == CClientShareComponent.Instance.LookupTable<CItemTextTable>(TABLE_TYPE.ITEM_TEXT, ref ItemTToB) )
{
CDebugRule.Error();
return;
}

CWorkTextTable WorkTB = null;
if ( false == CClientShareComponent.Instance.LookupTable<CWorkTextTable>( TABLE_TYPE.WORK_TEXT, ref WorkTB ) )
{
CDebugRule.Error();
return;
}

CActorTextTable AvatarTToB = null;

if( false == CClientShareComponent.Instance.LookupTable<CActorTextTable>(TABLE_TYPE.ACTOR_TEXT, ref AvatarTToB) )
{
CDebugRule.Error();
return;
}

// Walks the enum values and builds notifications from the PROFITS, SKILL and TRAINING lists.
Array vals  = System.Enum.GetValues(typeof(NotificationType));
foreach (NotificationType val in vals)
{

CClientUnit clientUnit = null;
CItemText itemData = null;
CActorText avatarText = null;

switch ( val )
{
case NotificationType.BUILDING:
break;
case NotificationType.CROP:
break;
case NotificationType.EXCHANGE:
break;
case NotificationType.FARMING:
break;
case NotificationType.PROFITS:
foreach( DictionaryEntry e in unitProfitsLists)
{
clientUnit = e.Value as CClientUnit;
double fTime = (double)e.Key;

// A unit whose item index has no text ends the whole method early.
if ( ItemTToB.LookupData( clientUnit.ItemIndex, ref itemData) == false)
{
CDebugRule.Error();
return;
}

string Title = CPushTextTable.This.FindData(0);
string Message = System.String.Format( CPushTextTable.This.FindData(106), itemData.Name );
C2SPushScript.This.RegisterLocalpush( (int)val,
Title,
Message,
Message,
(long)fTime );
// This break leaves the foreach after the first entry, which SortedList gives in ascending key
// order. So only the soonest unit of each type is registered.
break;
}

break;
case NotificationType.SKILL:
foreach( DictionaryEntry e in avatarSkillLists)
{
clientUnit = e.Value as CClientUnit;
double fTime = (double)e.Key;

// The avatar name comes through the work's AvatarIdentity. A miss at any step skips the
// registration, but the loop still ends after this first entry.
CClientWork rClientWork = ( clientUnit.GetObserver( 0 ) as CClientWork );

if ( rClientWork != null && rClientWork.AvatarIdentity != null )
{
CClientAvatar pAvatar = null;

if ( land.AvatarInventory.LookupContent<CClientAvatar>( rClientWork.AvatarIdentity, ref pAvatar ) )
{
if ( AvatarTToB.LookupData( pAvatar.KindIndex, ref avatarText) )
{
string Title = CPushTextTable.This.FindData(0);
string Message = System.String.Format( CPushTextTable.This.FindData(107), avatarText.Name );
C2SPushScript.This.RegisterLocalpush( (int)val,
Title,
Message,
Message,
(long)fTime );
}

}
}
break;
}

break;
case NotificationType.TRAINING:
// Works like SKILL, using the training list and message text 108.
foreach( DictionaryEntry e in avatarTrainingLists)
{
clientUnit = e.Value as CClientUnit;
double fTime = (double)e.Key;

CClientWork rClientWork = ( clientUnit.GetObserver( 0 ) as CClientWork );

if ( rClientWork != null && rClientWork.AvatarIdentity != null )
{
CClientAvatar pAvatar = null;

if ( land.AvatarInventory.LookupContent<CClientAvatar>( rClientWork.AvatarIdentity, ref pAvatar ) )
{
if ( AvatarTToB.LookupData( pAvatar.KindIndex, ref avatarText) )
{
string Title = CPushTextTable.This.FindData(0);
string Message = System.String.Format( CPushTextTable.This.FindData(108), avatarText.Name );
C2SPushScript.This.RegisterLocalpush( (int)val,
Title,
Message,
Message,
(long)fTime );
}
}
}
break;
}

break;
case NotificationType.ENERGY:
break;
}
}
}
}

/// <summary>
/// Removes every NotificationType id, whether or not it was registered.
/// </summary>
void ResetNotifications()
{
CDebugRule.Log( LOG_TYPE.INFORMATION, "ResetNotifications() call...." );

Array vals  = System.Enum.GetValues(typeof(NotificationType));
foreach (NotificationType val in vals)
{
C2SPushScript.This.UnRegisterLocalpush( (int)val );
}
}
}//public class LL_Notification : MonoBehaviour
