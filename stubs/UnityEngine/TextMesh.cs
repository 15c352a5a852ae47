// Stand-in for UnityEngine: TextMesh, a holder of a 3D text and its colour.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; } = "";

        public Color color { get; set; } = Color.white;
    }
}
