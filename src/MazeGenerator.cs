/*
 * Builds maze instances from a prefab, either by generating a new one or by reading a MazeData
 * asset, and can write the current maze back into a MazeData. Loading and generating both replace
 * the previous maze and hand the new one to the GameManager. They also shift it so that the start
 * cell sits at the cube's position. Cells form a (size.x+1) by (size.z+1) grid, flattened as
 * x*(size.z+1)+z when loading and when saving.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class MazeGenerator : MonoBehaviour
{
    public GameManager gameManager;
    public ColorManager colorManager;

    public Maze mazePrefab;
    public IntVector2 size;
    public Maze currentMaze;

    public MazeData data;
    public int currentLevelNumber;
    public string mazeName = "New Maze";

    [Tooltip("Optimize maze mesh when it loaded from MazeData")]
    public bool optimizeOnLoad = true;

    [Button("Generate new maze", ButtonSizes.Small)]
    public void GenerateNewMaze()
    {
        if(currentMaze != null)
        {
            if (!Application.isPlaying && Application.isEditor)
            {
                DestroyImmediate(currentMaze.gameObject);
            }
            else
            {
                DestroyImmediate(currentMaze.gameObject);
            }
        }

        currentMaze = Instantiate(mazePrefab);
        currentMaze.size = size;
        currentMaze.colorManager = colorManager;
        currentMaze.mazeGenerator = this;

        currentMaze.Generate();

        gameManager.currentMaze = currentMaze;

        AdjustToCubePosition();
    }

    [ButtonGroup("SaveAndLoad", order: 0)]
    public void SaveAsMazeData()
    {
        // Refreshes maze.cells first so that the saved arrays reflect the maze's current cells.
        currentMaze.UpdateCellsArray();
        GetMazeData(currentMaze);
    }

    [ButtonGroup("SaveAndLoad", order: 0)]
    public void LoadMaze()
    {
        LoadMaze(currentLevelNumber);
    }

    public void LoadMaze(int levelNumber)
    {
        // Asset names are one-based: level 0 loads "Maze#1". Resources.Load returns null when no
        // asset has that name, and the reads of data.size below then throw.
        data = Resources.Load<MazeData>("Maze#" + (levelNumber + 1));

        currentLevelNumber = levelNumber;

        if (currentMaze != null)
        {
            if (!Application.isPlaying && Application.isEditor)
            {
                DestroyImmediate(currentMaze.gameObject);
            }
            else
            {
                Destroy(currentMaze.gameObject);
            }
        }

        currentMaze = Instantiate(mazePrefab);
        currentMaze.mazeGenerator = this;
        currentMaze.size = data.size;
        currentMaze.colorManager = colorManager;
        mazeName = data.name;

        MazeCell[,] cells = new MazeCell[data.size.x + 1, data.size.z + 1];

        float startTime = Time.realtimeSinceStartup;

        // A single loop walks the grid row by row. When x reaches size.x, z advances and x is set
        // to -1, so x++ restarts it at 0; the loop ends once z reaches size.z+1. Example: size
        // (2,1) visits (0,0), (1,0), (2,0), (0,1), (1,1), (2,1).
        for (int x = 0, z = 0; z < data.size.z + 1; x++)
        {
            // Example: with size.z 3, cell (2,1) reads index 2*4+1 = 9.
            int i = x * (data.size.z + 1) + z;
            cells[x, z] = currentMaze.CreateCell(new IntVector2(x, z), (CellType)data.cellsType[i], (CellColorEnum)data.cellsColor[i]);
            cells[x, z].SetChildRotation(data.cellsRotationsY[i]);
            if (x == data.size.x)
            {
                z = Mathf.Clamp(z + 1, 0, data.size.z + 1);
                x = -1;
            }
        }

        currentMaze.cells = cells;

        currentMaze.playerStartCoordinates = data.playerStartCoordinates;
        gameManager.currentMaze = currentMaze;
        gameManager.cube.GetComponent<CubeControl>().coordinates = data.playerStartCoordinates;

        if (optimizeOnLoad)
        {
            // Merges the meshes only after every cell exists.
            currentMaze.GetComponent<MazeMeshOptimizer>().CombineMesh(0);
        }

        AdjustToCubePosition();
    }

    [ButtonGroup("PrevNext", order: 0)]
    void LoadPrevious()
    {
        // From level 0 this requests "Maze#0".
        LoadMaze(currentLevelNumber - 1);
    }

    [ButtonGroup("PrevNext", order: 0)]
    void LoadNext()
    {
        LoadMaze(currentLevelNumber + 1);
    }

    public MazeData GetMazeData(Maze maze)
    {
        // Reuses the current data object when the sizes match, which may be the asset loaded by
        // LoadMaze, so that object is overwritten in place; otherwise a fresh instance is created.
        if (data == null || data.size != maze.size)
        {
            data = ScriptableObject.CreateInstance(typeof(MazeData)) as MazeData;
        }

        data.size = maze.size;
        data.name = mazeName;
        data.playerStartCoordinates = maze.playerStartCoordinates;

        int numberOfCells = (maze.size.x + 1) * (maze.size.z + 1);
        data.cellsType = new int[numberOfCells];
        data.cellsColor = new int[numberOfCells];
        data.cellsRotationsY = new float[numberOfCells];

        for (int x = 0; x < maze.size.x + 1; x++)
        {
            for (int z = 0; z < maze.size.z + 1; z++)
            {
                int index = x * (maze.size.z + 1) + z;
                data.cellsType[index] = (int)maze.cells[x, z].cellType;
                data.cellsColor[index] = (int)maze.cells[x, z].cellColor;
                data.cellsRotationsY[index] = maze.cells[x, z].rotationY;
            }

        }

        return data;
    }

    public void AdjustToCubePosition()
    {
        // Places the maze so that the start cell's local offset lands on the cube. Example: a cube
        // at (0,0,0) and a start cell at local (2,0,3) put the maze at (-2,0,-3), given an
        // unrotated and unscaled maze root.
        currentMaze.transform.position = GameManager.instance.cube.transform.position - currentMaze.GetCell(currentMaze.playerStartCoordinates).transform.localPosition;
    }
}
