/*
 * Animates a UI element on press and release. Pointer down drives alpha and scale from the
 * ButtonsStyle curves over times 0 to 1, and releasing or leaving while held runs the curves from
 * 1 to 2 over outDuration. Each start stops the previous coroutine, so only one animation runs at
 * a time. The curve scale is multiplied by the x scale read at Start. MuteButton and
 * ControlTypeButton hold the image and sprites of two kinds of toggle buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class UIButtonClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {
    private CanvasRenderer canvasRenderer;
    private RectTransform rectTransform;
    private IEnumerator animation;
    /// <summary>
    /// Set on pointer down and cleared on up or exit, so only the first of these two events after a
    /// press starts the out animation.
    /// </summary>
    private bool hold;
    private float stockSize;

	// Use this for initialization
	void Start () {
        canvasRenderer = GetComponent<CanvasRenderer>();
        rectTransform = GetComponent<RectTransform>();
        stockSize = rectTransform.localScale.x;
    }

    public void OnPointerExit(PointerEventData eventData) {
        if (hold) {
            StartOutAnimation();
        }
        hold = false;
    }

    public void OnPointerUp(PointerEventData eventData) {
        if (hold) {
            StartOutAnimation();
        }
        hold = false;
    }

    public void OnPointerDown(PointerEventData eventData) {
        hold = true;
        
        if (animation != null) {
            StopCoroutine(animation);
        }
        
        animation = AnimateIn();
        StartCoroutine(animation);
    }
        
    private void StartOutAnimation() {
        if (animation != null) {
            StopCoroutine(animation);
        }

        animation = AnimateOut();
        StartCoroutine(animation);
    }

    IEnumerator AnimateIn() {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        float duration = 0;
        float animValue = 0;

        float animScale = 1;

        // Advances by fixedDeltaTime once per fixed update, and the check comes before the
        // increment, so the last step can evaluate past 1. For example, inDuration 0.1 with
        // fixedDeltaTime 0.02 gives curve times 0.2, 0.4, 0.6, 0.8, 1.0 and possibly 1.2.
        while (duration <= ButtonsStyle.instance.inDuration) {
            duration += Time.fixedDeltaTime;
            animValue = duration / ButtonsStyle.instance.inDuration;
            
            canvasRenderer.SetAlpha(ButtonsStyle.instance.alpha.Evaluate(animValue));
            animScale = ButtonsStyle.instance.scale.Evaluate(animValue) * stockSize;
            rectTransform.localScale = new Vector3(animScale, animScale, 1);

            yield return wait;
        }
    }

    IEnumerator AnimateOut() {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        float duration = 0;
        float animValue = 0;
        float animScale = 1;

        while (duration <= ButtonsStyle.instance.outDuration) {
            duration += Time.fixedDeltaTime;
            animValue = duration / ButtonsStyle.instance.outDuration;

            // Offsetting the curve time by 1 makes the release use the curve keys between 1 and 2
            // rather than replaying the press.
            canvasRenderer.SetAlpha(ButtonsStyle.instance.alpha.Evaluate(1 + animValue));
            animScale = ButtonsStyle.instance.scale.Evaluate(1 + animValue) * stockSize;
            rectTransform.localScale = new Vector3(animScale, animScale, 1);
            yield return wait;
        }
    }
}

/// <summary>
/// Serializable holder for a mute toggle's Image and its sound on and off sprites.
/// </summary>
[System.Serializable]
public class MuteButton {
    public Image Image;
    public Sprite soundOn, SoundOff;
}

/// <summary>
/// Serializable holder for a control-type toggle's Image and its normal and pressed sprites for
/// swipe and dpad.
/// </summary>
[System.Serializable]
public class ControlTypeButton {
    public Image Image;
    public Sprite swipe, swipePressed, dpad, dpadPressed;
}
