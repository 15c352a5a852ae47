// Stand-in for UnityEngine: Light, a holder of a light's values.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;

        public Color color { get; set; } = Color.white;
    }
}
