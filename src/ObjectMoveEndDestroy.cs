/*
 * Moves an object toward TargetPosition with accelerating progress, optionally spinning it, and
 * destroys it on arrival. TargetPosition and Rotate should be set before the first Update, and
 * Start turns off every child collider.
 */
using UnityEngine;

public class ObjectMoveEndDestroy : MonoBehaviour {
private Vector3 m_TargetPosition;
private float m_fSpeed;
private float m_fRate;
private float m_fA = 2f;
private Transform m_ThisTransform;
private Vector3 m_StartPos;
private Vector3 m_Rotate = Vector3.zero;
private bool m_bRotate;
// Use this for initialization
void Start () {
m_ThisTransform = transform;
m_StartPos = m_ThisTransform.position;

SetPos(m_StartPos);

Component[] cols = this.gameObject.GetComponentsInChildren<Collider>();

if ( null != cols )
{
foreach (Collider col in cols)
{
col.enabled = false;
}
}
m_Rotate.y = 360;
}

public Vector3 TargetPosition
{
get
{
return m_TargetPosition;
}
set
{
m_TargetPosition = value;
}
}

public bool Rotate
{
get
{
return m_bRotate;
}
set
{
m_bRotate = value;
}
}

void SetPos (Vector3 vPos)
{
// Every position is moved 40 units back along the render camera's forward axis, toward the camera.
m_ThisTransform.position =  vPos + -ION.Rule.CSnapshotRule.FindRenderCamera().transform.forward * 40;
}


// Update is called once per frame
void Update () {
// Speed and progress both start at zero with acceleration 2, so progress is about t² and reaches 1
// after roughly 1 s.
if (m_fRate >= 1.0f)
{
Destroy( this.gameObject );
}
else
{
m_fSpeed += m_fA * Time.deltaTime;
m_fRate += m_fSpeed * Time.deltaTime;

SetPos( Vector3.Lerp( m_StartPos, TargetPosition, m_fRate ));

if ( m_bRotate )
{
// Spins 360 degrees per second about the local y axis.
m_ThisTransform.localEulerAngles += m_Rotate*Time.deltaTime;
}
}
}
}
