// Stand-in for UnityEngine: Renderer, MeshRenderer and SpriteRenderer, holders of what is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get; set; }

        // As Unity: the first get makes this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (sharedMaterial == null || sharedMaterial.owner != this)
                {
                    Material instance = sharedMaterial == null ? new Material("Default-Material") : new Material(sharedMaterial);
                    instance.name += " (Instance)";
                    instance.owner = this;
                    sharedMaterial = instance;
                }
                return sharedMaterial;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;

        public Sprite sprite { get; set; }
    }
}
