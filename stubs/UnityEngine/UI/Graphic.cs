// Stand-in for UnityEngine.UI: Graphic, Text and Image, holders of colour, text and sprite (no layout, no drawing).
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }
}
