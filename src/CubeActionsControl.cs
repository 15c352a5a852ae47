/*
 * Reads the first touch each frame, and when it lifts, turns a running exit flight into a break. A
 * lift within 0.6 seconds of the previous one also turns on the cube's illuminator while the game
 * runs.
 */
using UnityEngine;

public class CubeActionsControl : MonoBehaviour
{
    public delegate void DoubleTapDelegate();
    public event DoubleTapDelegate DoubleTapEvent;

    // touch initial position
    private Vector2 firstPressPos;
    private Vector2 secondPressPos;

    // time of the last tap
    private float doubleTapTime = 0;

    public CameraController Camera;

    void Start()
    {
    }

    void Update()
    {
        DoubleTap();
    }

    private void DoubleTapCheck()
    {
        if (Time.time < doubleTapTime + 0.6f)
        {
            if (GameManager.instance.IsGameRunning()) {
                GameManager.instance.cube.IlluminatorTurnOn();
            }

            if (Camera.cameraState == CameraStateEnum.FlightToExit) {
                Camera.cameraState = CameraStateEnum.BreakFlight;
            }
        }
        // Every lift records its time. With lifts at 0, 0.3 and 0.5 s, both the second and third
        // count as double taps.
        doubleTapTime = Time.time;
    }

    private void TapCheck()
    {
        if (Camera.cameraState == CameraStateEnum.FlightToExit) {
            Camera.cameraState = CameraStateEnum.BreakFlight;
        }
    }

    private void DoubleTap()
    {
        if (Input.touches.Length > 0)
        {
            Touch t = Input.GetTouch(0);

            // Only the moment a touch ends counts as a tap. Its position is stored but not used in
            // these checks.
            if (t.phase == TouchPhase.Ended) {
                secondPressPos = new Vector2(t.position.x, t.position.y);

                TapCheck();
                DoubleTapCheck();
            }
        }
    }
}
