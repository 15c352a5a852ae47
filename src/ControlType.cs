/// <summary>
/// Player input scheme, which UIManager stores as an int in SaveManager and flips between.
/// </summary>
enum ControlType
{
    Swipes,
    DPAD,
}
