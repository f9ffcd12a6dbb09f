// The Unity stand-in: UnityEngine.Mesh, its data held only (nothing is drawn).
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        /// <summary>
        /// These public arrays are shared, not copied, while Unity's vertices, uv and similar
        /// getters return copies.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        /// <summary>
        /// colors32 is kept apart from colors, whereas in Unity both are views of the same vertex
        /// colours.
        /// </summary>
        public Color32[] colors32 = new Color32[0];
        public Vector3[] normals = new Vector3[0];
        public int[] triangles = new int[0];
        public Bounds bounds;
        public int subMeshCount = 1;

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            colors = new Color[0];
            colors32 = new Color32[0];
            normals = new Vector3[0];
            triangles = new int[0];
        }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices)
            {
                b.Encapsulate(v);
            }
            bounds = b;
        }

        public void CombineMeshes(CombineInstance[] combine)
        {
            CombineMeshes(combine, true, true);
        }

        // joins the meshes' vertices, uvs, colours, normals and triangles (moved by each matrix if useMatrices)
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            // mergeSubMeshes is ignored here, while Unity keeps one submesh per instance when it
            // is false.
            System.Collections.Generic.List<Vector3> v = new System.Collections.Generic.List<Vector3>();
            System.Collections.Generic.List<Vector2> u = new System.Collections.Generic.List<Vector2>();
            System.Collections.Generic.List<Color> c = new System.Collections.Generic.List<Color>();
            System.Collections.Generic.List<Vector3> n = new System.Collections.Generic.List<Vector3>();
            System.Collections.Generic.List<int> t = new System.Collections.Generic.List<int>();
            foreach (CombineInstance ci in combine)
            {
                Mesh m = ci.mesh;
                if ((object)m == null)
                {
                    continue;
                }
                int offset = v.Count;
                foreach (Vector3 p in m.vertices)
                {
                    v.Add(useMatrices ? ci.transform.MultiplyPoint3x4(p) : p);
                }
                foreach (Vector3 p in m.normals)
                {
                    n.Add(useMatrices ? ci.transform.MultiplyVector(p).normalized : p);
                }
                u.AddRange(m.uv);
                c.AddRange(m.colors);
                foreach (int i in m.triangles)
                {
                    t.Add(i + offset);
                }
            }
            vertices = v.ToArray();
            uv = u.ToArray();
            colors = c.ToArray();
            normals = n.ToArray();
            triangles = t.ToArray();
            RecalculateBounds();
        }
    }
}
