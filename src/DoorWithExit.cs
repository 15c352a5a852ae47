/*
 * Door that reports the maze solved as soon as the cube enters it.
 */
using UnityEngine;

public class DoorWithExit : Door
{
    public override void OnCubeCome()
    {
        GameManager.instance.MazeSolved();
    }
}
