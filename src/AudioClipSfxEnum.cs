/// <summary>
/// Sound effect keys that UIManager passes to SoundManager.PlaySingle, such as Play and
/// DischargeText.
/// </summary>
public enum AudioClipSfxEnum
{
	Play,
	DoorOpen,
    DoorClose,
    Resurrect,
	StoryTeller,
	Recolor,
    PickUp,
    DischargeText,
    DischargeBtns,
    MenuAnim,
    MazeSolved,
    Steps,
    PlayBtn,
    RightColor,
    RightColorClosed
}
