using UnityEngine;

/// <summary>
/// Root of every cell prefab. The cell's item (door, battery, ...) is its first child.
/// </summary>
public class MazeCell : MonoBehaviour
{
    public IntVector2 coordinates;
    public CellType cellType;
    public CellColorEnum cellColor;
    public float rotationY;

    public void SetChildRotation(float y)
    {
        rotationY = y;

        if (transform.childCount > 0)
        {
            transform.GetChild(0).localRotation = Quaternion.Euler(0, y, 0);
        }
    }
}
