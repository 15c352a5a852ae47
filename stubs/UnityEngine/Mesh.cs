// Stand-in for UnityEngine: Mesh (vertices, triangles, colours), CombineInstance and StaticBatchingUtility.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private int[] m_Triangles = new int[0];
        private Color[] m_Colors = new Color[0];

        // The MeshFilter whose MeshFilter.mesh made this copy, if any.
        internal MeshFilter owner;

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set { m_Triangles = value == null ? new int[0] : (int[])value.Clone(); }
        }

        public int vertexCount
        {
            get { return m_Vertices.Length; }
        }

        public void SetColors(List<Color> inColors)
        {
            m_Colors = inColors.ToArray();
        }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Triangles = new int[0];
            m_Colors = new Color[0];
        }

        // No normals are kept: nothing reads them.
        public void RecalculateNormals()
        {
        }

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            List<Vector3> joinedVertices = new List<Vector3>();
            List<int> joinedTriangles = new List<int>();
            foreach (CombineInstance instance in combine)
            {
                if (instance.mesh == null)
                    continue;
                int offset = joinedVertices.Count;
                foreach (Vector3 v in instance.mesh.m_Vertices)
                    joinedVertices.Add(useMatrices ? instance.transform.MultiplyPoint3x4(v) : v);
                foreach (int t in instance.mesh.m_Triangles)
                    joinedTriangles.Add(t + offset);
            }
            m_Vertices = joinedVertices.ToArray();
            m_Triangles = joinedTriangles.ToArray();
            m_Colors = new Color[0];
        }

        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.name = name + " Instance";
            copy.m_Vertices = (Vector3[])m_Vertices.Clone();
            copy.m_Triangles = (int[])m_Triangles.Clone();
            copy.m_Colors = (Color[])m_Colors.Clone();
            return copy;
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public static class StaticBatchingUtility
    {
        // Batching is a rendering matter: nothing to do here.
        public static void Combine(GameObject[] gos, GameObject staticBatchRoot)
        {
        }
    }
}
