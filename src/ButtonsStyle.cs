using UnityEngine;

/// <summary>
/// Shared press animation of the buttons (UIButtonClick): the curves run over 0..1 while pressing
/// and over 1..2 while springing back.
/// </summary>
public class ButtonsStyle : MonoBehaviour
{
    public static ButtonsStyle instance = null;

    public float inDuration = 0.1f;
    public float outDuration = 0.2f;
    public AnimationCurve alpha = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0.6f), new Keyframe(2, 1));
    public AnimationCurve scale = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0.9f), new Keyframe(2, 1));

    void Awake()
    {
        //Check if instance already exists
        if (instance == null)
            //if not, set instance to this
            instance = this;
        //If instance already exists and it's not this:
        else if (instance != this)
            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a ButtonsStyle.
            Destroy(gameObject);

        //Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad(gameObject);
    }
}
