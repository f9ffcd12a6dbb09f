/*
 * Holds an AttachmentScale vector, editable in the Inspector, that defaults to (1, 1, 1).
 */
using ION;
using ION.Rule;
using UnityEngine;
using ION.Simulation;

public class SnapshotInfo : MonoBehaviour
{
	public Vector3		AttachmentScale = Vector3.one;
}
