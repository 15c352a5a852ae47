/// <summary>
/// Kinds of maze cell content returned by IMazeCell.GetCellType; Empty is the default value.
/// </summary>
public enum CellType
{
	Empty, 
	Wall,
	Battery,
	Door,
	Exit,
	DoorWithExit,
	Illuminator,
	GreatDoorWithExit,
	CrumbsIncreaser,
	Booster,
	Enemy
}
