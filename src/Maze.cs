using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The maze: a grid of cells from (0, 0) to size, one unit apart under this transform.
/// </summary>
public class Maze : MonoBehaviour
{
    public IntVector2 size;
    public ColorManager colorManager;
    public MazeGenerator mazeGenerator;
    public MazeCell[,] cells;
    public IntVector2 playerStartCoordinates;

    [Tooltip("One prefab per CellType, in the order of the enum")]
    public MazeCell[] cellPrefabs;

    public MazeCell CreateCell(IntVector2 coordinates, CellType cellType, CellColorEnum cellColor)
    {
        MazeCell newCell = Instantiate(cellPrefabs[(int)cellType]);
        newCell.coordinates = coordinates;
        newCell.cellType = cellType;
        newCell.cellColor = cellColor;
        newCell.name = "Maze Cell " + coordinates.x + ", " + coordinates.z;
        newCell.transform.SetParent(transform, false);
        newCell.transform.localPosition = new Vector3(coordinates.x, 0f, coordinates.z);

        // Empty and wall cells carry no item.
        IMazeCell item = newCell.GetComponentInChildren<IMazeCell>();
        if (item != null)
        {
            item.OnAttachedToCell(newCell);
            item.UpdateColor(colorManager.GetColorFromEnum(cellColor));
        }

        return newCell;
    }

    /// <summary>
    /// Null outside the grid and for walls, so movers read null as "can't go there".
    /// </summary>
    public MazeCell GetCell(IntVector2 coordinates)
    {
        if (coordinates.x < 0 || coordinates.z < 0 || coordinates.x > size.x || coordinates.z > size.z)
        {
            return null;
        }

        MazeCell cell = cells[coordinates.x, coordinates.z];
        if (cell.cellType == CellType.Wall)
        {
            return null;
        }

        return cell;
    }

    /// <summary>
    /// A random perfect maze: cells with both coordinates odd are passages, the rest start as walls,
    /// and a depth-first walk from (1, 1) knocks down the wall between each passage and the next.
    /// </summary>
    public void Generate()
    {
        CellType[,] types = new CellType[size.x + 1, size.z + 1];
        for (int x = 0; x <= size.x; x++)
        {
            for (int z = 0; z <= size.z; z++)
            {
                types[x, z] = CellType.Wall;
            }
        }

        playerStartCoordinates = new IntVector2(1, 1);
        types[1, 1] = CellType.Empty;

        List<IntVector2> stack = new List<IntVector2>();
        stack.Add(playerStartCoordinates);

        while (stack.Count > 0)
        {
            IntVector2 current = stack[stack.Count - 1];

            List<MazeDirection> free = new List<MazeDirection>();
            for (int i = 0; i < MazeDirections.Count; i++)
            {
                IntVector2 next = current + MazeDirections.ToIntVector2((MazeDirection)i) * 2;
                if (next.x > 0 && next.z > 0 && next.x < size.x && next.z < size.z && types[next.x, next.z] == CellType.Wall)
                {
                    free.Add((MazeDirection)i);
                }
            }

            if (free.Count == 0)
            {
                stack.RemoveAt(stack.Count - 1);
                continue;
            }

            IntVector2 step = MazeDirections.ToIntVector2(free[Random.Range(0, free.Count)]);
            IntVector2 between = current + step;
            IntVector2 passage = current + step * 2;
            types[between.x, between.z] = CellType.Empty;
            types[passage.x, passage.z] = CellType.Empty;
            stack.Add(passage);
        }

        cells = new MazeCell[size.x + 1, size.z + 1];
        for (int x = 0; x <= size.x; x++)
        {
            for (int z = 0; z <= size.z; z++)
            {
                cells[x, z] = CreateCell(new IntVector2(x, z), types[x, z], CellColorEnum.None);
            }
        }
    }

    /// <summary>
    /// Re-reads the cell children into cells by their coordinates (before a save).
    /// </summary>
    public void UpdateCellsArray()
    {
        cells = new MazeCell[size.x + 1, size.z + 1];

        foreach (MazeCell cell in GetComponentsInChildren<MazeCell>(true))
        {
            cells[cell.coordinates.x, cell.coordinates.z] = cell;
        }
    }
}
