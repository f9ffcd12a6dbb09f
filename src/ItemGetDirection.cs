/*
 * Flies a picked-up item away and then spawns a pickup effect where it lands. ToUI or ToUser must
 * be called before the first Update, and the call sets the mode. In UI mode the item moves and
 * scales toward a fixed UI position. In user mode it follows a world target that is re-projected
 * into UI space every frame. Update raises an accelerating progress value, m_fRate, and moves the
 * item by it; once progress passes 1 it destroys the object, plays a sound and attaches the
 * effect.
 */
using UnityEngine;
using ION.Rule;

public class ItemGetDirection : MonoBehaviour {
private Vector3 m_TargetPosition;
private Vector3 m_TargetScale = new Vector3(85f, 85f, 85f);
private Vector3 m_EffectScale = Vector3.one;
/// <summary>
/// Speed grows by m_fA each second, so progress is about 0.5t + t² and passes 1 after roughly 0.78
/// s.
/// </summary>
private float m_fSpeed = 0.5f;
private float m_fRate = 0;
private float m_fA = 2f;
private Transform m_EffectNode;
private NodeFxUnit m_EffectInfo;
private GameObject m_UIParent;

private GameDropItem m_DropItem;
private Vector3 m_2D;
private Vector3 m_Scale = Vector3.one;
private Transform m_ThisTransform;
private Vector3 m_StartWorldPos;
private bool m_bToUser = false;

//////////////////////////////////////////////////////////////////////////
// Position From World Object
public void ToUI(GameObject UIParent, Vector3 StartWorldPos, Vector3 UITargetPos, float fZoomRate, Transform EffectNode, NodeFxUnit EffectInfo)
{
// With a GameDropItem, the start position and scale are cached from it, and both the item and the
// effect aim at scale 85. Without one, the start is the world point projected into UI space, and
// the item shrinks toward 0.85 while the effect still uses 85. The UI target is divided by the
// NGUI root's x scale, so a root scale of 0.002 turns 1 into 500.
m_bToUser = false;
m_UIParent = UIParent;
this.transform.parent = m_UIParent.transform;

m_DropItem = this.gameObject.GetComponent<GameDropItem>();

//////////////////////////////////////////////////////////////////////////

if( m_DropItem )
{
m_DropItem.UnLinkSimulObject();
m_DropItem.IsUpdateWorldInfo = false;

m_2D = m_DropItem._2D;
m_Scale = m_DropItem.Scale;
m_TargetScale = new Vector3(85, 85, 85);
m_EffectScale = m_TargetScale;
}
else
{
Vector3 vScreenPos = CameraControl.ms_Camera.WorldToScreenPoint( StartWorldPos );
CUnityRule.Convert_ScreenCoordToUIPos( vScreenPos, out m_2D );
this.transform.localPosition = m_2D;
m_Scale = Vector3.one;
m_TargetScale = new Vector3(0.85f, 0.85f, 0.85f);
m_EffectScale = new Vector3( 85, 85, 85 );
}
//////////////////////////////////////////////////////////////////////////

// UITargetPos -> PixelPosition

m_TargetPosition = UITargetPos * (1/NGUI_Main.Instance.transform.localScale.x);
m_EffectNode = EffectNode;
m_EffectInfo = EffectInfo;
}

//////////////////////////////////////////////////////////////////////////
// Position Fixed
public void ToUser(Vector3 StartWorldPos, GameObject target, NodeFxUnit EffectInfo)
{
// The start stays a world position, and the target transform is also the effect's attach node, so
// both are re-projected every frame in Update.
m_bToUser = true;
m_DropItem = this.gameObject.GetComponent<GameDropItem>();
if ( m_DropItem )
{
m_DropItem.UnLinkSimulObject();
m_DropItem.IsUpdateWorldInfo = false;
}
else
{
// Only this component is removed, not its GameObject, so the item stays where it is and no effect
// plays.
Destroy (this);
}

m_StartWorldPos = StartWorldPos;
m_EffectNode = target.transform;
m_EffectInfo = EffectInfo;
}

void Awake()
{
m_ThisTransform = this.transform;
}
// Use this for initialization
void Start() {
// Includes colliders on this object itself, so nothing on the flying item keeps colliding while it
// moves.
Component[] cols = this.gameObject.GetComponentsInChildren<Collider>();

if ( null != cols )
{
foreach (Collider col in cols)
{
col.enabled = false;
}
}
}

// Update is called once per frame
void Update() {
if ( m_bToUser )
{
// Destroy takes effect at the end of the frame, so the sound and the effect below still run on the
// finishing frame.
if (m_fRate > 1f)
{
m_fRate = 1;
Destroy( this.gameObject );

ION_GameSoundManager.PlaySoundOneshot("Sound/FX/Character Event/GetItem");

if ( m_EffectInfo != null && m_EffectNode != null )
{
GameObject effect = GameMain.ObjectFactory.CreateEffect(GameMain.AssetManager, m_EffectInfo.FxName);
if (effect)
{
effect.GetComponent<GameEffect>().Scale = m_EffectScale;
CSnapshotRule.AttachTo( m_EffectNode, effect.transform );
}
}
}
else if (m_fRate < 1f)
{
m_fSpeed += m_fA * Time.deltaTime;
m_fRate += m_fSpeed * Time.deltaTime;

if ( m_EffectNode != null )
{
Vector3 effectUI = Vector3.zero;

// Both endpoints are projected again each frame, so the item follows a moving target and a moving
// camera.
Vector3 vTargetScreenPos = CameraControl.ms_Camera.WorldToScreenPoint( m_EffectNode.position );
CUnityRule.Convert_ScreenCoordToUIPos( vTargetScreenPos, out effectUI );

Vector3 startUI = Vector3.zero;
CUnityRule.Convert_ScreenCoordToUIPos( CameraControl.ms_Camera.WorldToScreenPoint( m_StartWorldPos ), out startUI );

Vector3 goal = Vector3.Lerp(startUI, effectUI, m_fRate );
m_ThisTransform.localPosition = goal;
}
else
{
// When the target is gone the flight ends with no sound and no effect.
Destroy( this.gameObject );
}
}
}
else
{
if (m_fRate > 1f)
{
m_fRate = 1;
Destroy( this.gameObject );

ION_GameSoundManager.PlaySoundOneshot("Sound/FX/Character Event/GetItem");

if ( m_EffectInfo != null )
{
GameObject effect = GameMain.ObjectFactory.CreateEffect(GameMain.AssetManager, m_EffectInfo.FxName);
if (effect)
{
effect.GetComponent<GameEffect>().Scale = m_EffectScale;

if ( m_EffectNode != null )
{
CSnapshotRule.AttachTo( m_EffectNode, effect.transform );
}
else
{
// With no node, the effect goes under the UI parent at the same target position the item flew to.
CSnapshotRule.AttachTo( m_UIParent.transform, effect.transform );
Vector3 pos = m_TargetPosition;
effect.transform.localPosition = pos;
}
}
}
}
else if (m_fRate < 1f)
{
m_fSpeed += m_fA * Time.deltaTime;
m_fRate += m_fSpeed * Time.deltaTime;

}

// Vector3.Lerp clamps t to 1, so on the finishing frame the item sits exactly on its target
// position and scale.
m_ThisTransform.localPosition = Vector3.Lerp(m_2D, m_TargetPosition, m_fRate );
m_ThisTransform.localScale = Vector3.Lerp(m_Scale, m_TargetScale, m_fRate );
}
}
}
