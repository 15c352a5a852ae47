// Stand-in for UnityEngine: RectTransform, the Transform of UI objects (anchored position and size only, no layout).
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        // The local position's x and y, as with centred anchors and pivot.
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
