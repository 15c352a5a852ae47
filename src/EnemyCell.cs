/*
 * Cell wrapper for an enemy: it always allows entry, does nothing on arrival, and tints its
 * material and light.
 */
using UnityEngine;

public class EnemyCell : MonoBehaviour, IMazeCell
{
    public MeshRenderer mesh;
    public Light light;
    public EnemyAI enemyAI;
    public MazeCell cell;

    public void OnAttachedToCell(MazeCell parent)
    {
        cell = parent;
        // Seeds the enemy's grid position from the cell it is attached to.
        enemyAI.coordinates = cell.coordinates;
    }

    public bool CanMoveHere()
    {
        return true;
    }
    
    public bool AskToMoveHere()
    {
        return true;
    }

    public void OnCubeCome()
    {
    }

    public void UpdateColor(Color color)
    {
        mesh.material.color = color;
        light.color = color;
    }
    public CellType GetCellType()
    {
        return cell.cellType;
    }
}
