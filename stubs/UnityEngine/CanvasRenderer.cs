// Stand-in for UnityEngine: CanvasRenderer, a holder of a UI element's alpha.
namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        private float alpha = 1f;

        public void SetAlpha(float alpha)
        {
            this.alpha = alpha;
        }

        public float GetAlpha()
        {
            return alpha;
        }
    }
}
