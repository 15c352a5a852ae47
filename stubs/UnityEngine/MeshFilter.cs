// Stand-in for UnityEngine: MeshFilter, the holder of an object's mesh.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        // As Unity: the first get makes and keeps this filter's own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null || sharedMesh.owner != this)
                {
                    Mesh instance = sharedMesh == null ? new Mesh() : sharedMesh.Copy();
                    instance.owner = this;
                    sharedMesh = instance;
                }
                return sharedMesh;
            }
            set
            {
                sharedMesh = value;
            }
        }
    }
}
