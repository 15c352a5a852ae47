/*
 * Contract for content attached to a MazeCell: movement checks, an arrival callback, recoloring
 * and its cell type.
 */
using UnityEngine;

public interface IMazeCell
{
    void OnCubeCome();
    bool AskToMoveHere();
    bool CanMoveHere();
    void OnAttachedToCell(MazeCell parent);
    void UpdateColor(Color color);
    CellType GetCellType();
}
