// Stand-in for UnityEngine.UI: Selectable, Button and SpriteState (no raycasts; a click comes through OnPointerClick).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct SpriteState
    {
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public SpriteState spriteState { get; set; }

        // As Unity: a click on an active, enabled and interactable button invokes onClick.
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !interactable)
                return;
            onClick.Invoke();
        }
    }
}
