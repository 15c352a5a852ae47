/*
 * Exit cell that always allows entry and reports the maze solved when the cube arrives. It ignores
 * colour updates.
 */
using UnityEngine;

public class Exit : MonoBehaviour, IMazeCell
{
    public MazeCell cell;
    
    public void OnAttachedToCell(MazeCell parent)
    {
        cell = parent;
    }

    public bool AskToMoveHere()
    {
        return true;
    }

    public bool CanMoveHere()
    {
        return true;
    }

    public void OnCubeCome()
    {
        GameManager.instance.MazeSolved();
    }

    public void UpdateColor(Color color)
    {
    }

    public CellType GetCellType()
    {
        return cell.cellType;
    }
}
