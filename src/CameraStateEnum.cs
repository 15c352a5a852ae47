/// <summary>
/// Camera states in declaration order, with None last at integer value 5.
/// </summary>
public enum CameraStateEnum
{
    ChangeLevel,
    FlightToExit,
    BreakFlight,
    BackToStart,
    FollowTheCube,
    None
}
