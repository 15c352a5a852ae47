/*
 * Serialized asset for one maze: size, start and exit cells, and per-cell arrays.
 */
using UnityEngine;

public class MazeData : ScriptableObject
{
    public IntVector2 size;
    public IntVector2 playerStartCoordinates;
    public IntVector2 exitDoorCoordinates;
    public int[] cellsType;
    public int[] cellsColor;
    public float[] cellsRotationsY;
}
