/*
 * Combines the meshes of child objects into one mesh on the parent object. Start uses Combine,
 * which hides the child renderers and builds a new combined mesh on the parent. BreakApart turns
 * those renderers back on and detaches the children. Merge instead refills the existing mesh,
 * deactivates the GameObject of every filter it found, reactivates the parent and gives the result
 * to the MeshCollider.
 */
using UnityEngine;

public class MergeScript : MonoBehaviour {

// Use this for initialization
void Start () {
Combine(transform);
}

// Update is called once per frame
void Update () {
}

public void Merge() {
MeshFilter filter = GetComponent<MeshFilter>();
filter.mesh.Clear();
MeshFilter[] filters = GetComponentsInChildren<MeshFilter>(true);

// The material comes from the first filter found.
transform.GetComponent<MeshRenderer>().material = filters[0].renderer.sharedMaterial;

CombineInstance[] combine = new CombineInstance[filters.Length - 1];

int i = 0;
int j = 0;

while (i < filters.Length) {
if (filter != filters[i]) {
combine[j].mesh = filters[i].sharedMesh;
// The matrix maps each child from its world space into this object's local space, so the merged
// mesh keeps every part in place.
combine[j].transform = transform.worldToLocalMatrix * filters[i].transform.localToWorldMatrix;
++j;
}
filters[i].gameObject.active = false;
++i;
}

filter.mesh.CombineMeshes(combine);

transform.gameObject.active = true;
transform.gameObject.GetComponent<MeshCollider>().sharedMesh = transform.gameObject.GetComponent<MeshFilter>().mesh;
}

void Combine(Transform _parent) {
MeshFilter[] filters = _parent.GetComponentsInChildren<MeshFilter>();

CombineInstance[] combine = new CombineInstance[(filters.Length - 1)];

int i = 0;
int size = 0;
// Reading starts at index 1, leaving out filters[0], which is the parent's own filter when it has
// one. Children with no mesh are skipped.
while (i < (filters.Length - 1)) {
if(filters[i+1].sharedMesh == null)
{
++i;
continue;
}

combine[size].mesh = filters[i+1].sharedMesh;
combine[size++].transform = _parent.worldToLocalMatrix * filters[i+1].transform.localToWorldMatrix;
filters[i+1].renderer.enabled = false;
++i;
}

if (_parent.GetComponent<MeshFilter>() == null) {
_parent.gameObject.AddComponent<MeshFilter>();
}

_parent.GetComponent<MeshFilter>().mesh = new Mesh();
_parent.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);

if(filters.Length > 1) {
_parent.renderer.material = filters[1].renderer.sharedMaterial;
}
}

void BreakApart(Transform _parent) {
Transform[] children = _parent.GetComponentsInChildren<Transform>();
// Index 0 is the parent itself, so only the children's renderers are turned back on.
int i = 1;

while (i < children.Length) {
children[i].renderer.enabled = true;
++i;
}

_parent.DetachChildren();
_parent.GetComponent<MeshFilter>().mesh = new Mesh();
}
}
