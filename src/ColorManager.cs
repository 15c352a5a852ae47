using UnityEngine;

/// <summary>
/// Holds the game's colours, indexed by CellColorEnum, and the cube's current colour.
/// </summary>
public class ColorManager : MonoBehaviour
{
    public static ColorManager instance = null;

    public delegate void BatteryPickedUpDelegate();
    public event BatteryPickedUpDelegate BatteryPickedUpEvent;

    // Indexed by (int)CellColorEnum; None first.
    public Color[] colors = new Color[] {
        Color.white,                    // None
        new Color(0f, 0.8f, 0.7f),      // Teal
        new Color(0f, 1f, 1f),          // Cyan
        new Color(0.1f, 0.3f, 1f),      // Blue
        new Color(0.6f, 0.2f, 1f),      // Purple
        new Color(1f, 0.4f, 0.8f),      // Pink
        new Color(1f, 0.15f, 0.15f),    // Red
        new Color(1f, 0.5f, 0f),        // Orange
        new Color(1f, 0.9f, 0.1f),      // Yellow
        new Color(0.2f, 1f, 0.2f)       // Green
    };

    private CellColorEnum currentColor = CellColorEnum.None;

    void Awake()
    {
        //Check if instance already exists
        if (instance == null)
            //if not, set instance to this
            instance = this;
        //If instance already exists and it's not this:
        else if (instance != this)
            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a ColorManager.
            Destroy(gameObject);

        //Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad(this);
    }

    public Color GetColorFromEnum(CellColorEnum colorEnum)
    {
        return colors[(int)colorEnum];
    }

    public CellColorEnum GetEnumFromColor(Color color)
    {
        for (int i = 0; i < colors.Length; i++)
        {
            if (colors[i] == color)
            {
                return (CellColorEnum)i;
            }
        }

        return CellColorEnum.None;
    }

    public Color GetCurrentColor()
    {
        return GetColorFromEnum(currentColor);
    }

    public CellColorEnum GetCurrentColorAsEnum()
    {
        return currentColor;
    }

    // Only stores the colour (UIManager calls it when its fade ends).
    public void SetCurrentColor(CellColorEnum colorEnum)
    {
        currentColor = colorEnum;
    }

    /// <summary>
    /// instantly: at start-up, cube and UI take the colour at once. Otherwise (a battery) the cube
    /// and the UI fade to it with the recolour sound, and BatteryPickedUpEvent is raised.
    /// </summary>
    public void SetCurrentColor(CellColorEnum colorEnum, bool instantly)
    {
        Color oldColor = GetCurrentColor();
        Color newColor = GetColorFromEnum(colorEnum);
        Cube cube = GameManager.instance.cube;

        currentColor = colorEnum;

        if (instantly)
        {
            cube.color = colorEnum;
            cube.cubeLight.color = newColor;
            cube.chandelierLight.color = newColor;
            cube.crumbs.startColor = newColor;
            UIManager.instance.UpdateChildrenColor();
        }
        else
        {
            cube.ChangeColor(colorEnum);
            UIManager.instance.UpdateChildrenColor(oldColor, newColor, 1f);
            SoundManager.instance.PlaySingle(AudioClipSfxEnum.Recolor);

            if (BatteryPickedUpEvent != null)
            {
                BatteryPickedUpEvent();
            }
        }
    }

    /// <summary>
    /// The colour of a level's start door: the cell at the level's player start in its MazeData.
    /// </summary>
    public CellColorEnum GetStartDoorColor(int level)
    {
        MazeData data = Resources.Load<MazeData>("Maze#" + (level + 1));
        IntVector2 start = data.playerStartCoordinates;

        return (CellColorEnum)data.cellsColor[start.x * (data.size.z + 1) + start.z];
    }
}
