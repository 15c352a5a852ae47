/*
 * Coloured door cell that opens only for a cube of its own colour. AskToMoveHere starts the open
 * animation once but keeps refusing entry until WhenDoorOpened sets isOpened. CloseDoor locks the
 * door, and nothing here unlocks it again. GetDoorState reports these same conditions as
 * RightColor, WrongColor or Locked.
 */
using System;
using System.Linq;
using UnityEngine;

public class Door : MonoBehaviour, IMazeCell
{
    private Animator animator;
    private int openDoorHash = Animator.StringToHash("openDoor");
    private int closeDoorHash = Animator.StringToHash("closeDoor");
    private bool isOpened;
    public MazeCell cell;
    public MeshRenderer meshRenderer;
    [SerializeField] public MeshFilter meshFilter;
    public Light light;

    private bool animStart = false;

    public Mesh[] doorMeshes;
    private bool openable = true;

    private void Awake()
    {
        meshFilter = GetComponentInChildren<MeshFilter>();
        if (doorMeshes.Length > 0)
        {
            // Range's upper bound is exclusive, so every index into doorMeshes is valid.
            meshFilter.mesh = doorMeshes[UnityEngine.Random.Range(0, doorMeshes.Length)];
        }
    }

    public bool AskToMoveHere()
    {
        // animStart stops repeated asks from retriggering the animation and sound. Even on a
        // colour match the first call returns false, because only WhenDoorOpened sets isOpened.
        if(!isOpened && openable && !animStart && cell.cellColor == GameManager.instance.cube.color)
        {
            Debug.Log("play");
            animStart = true;
            GetComponent<Animator>().SetTrigger(openDoorHash);
            // A plain Door plays RightColor, and any other cell type, such as an exit door, plays
            // RightColorClosed.
            AudioClipSfxEnum audio = cell.cellType == CellType.Door ? AudioClipSfxEnum.RightColor : AudioClipSfxEnum.RightColorClosed;
            SoundManager.instance.PlaySingle(audio);
        }

        return isOpened;
    }

    public bool CanMoveHere()
    {
        return openable;
    }

    public virtual void OnCubeCome()
    {
    }

    public void WhenDoorOpened()
    {
        isOpened = true;
    }

    public void OnAttachedToCell(MazeCell parent)
    {
        cell = parent;
    }

    public void UpdateColor(Color color)
    {
        var mesh = meshFilter.mesh;
        var colors = Enumerable.Repeat(color, mesh.vertexCount).ToList();

        mesh.SetColors(colors);

        light.color = color;
    }

    public void CloseDoor(bool silent)
    {
        // openable stays false afterwards, so CanMoveHere refuses entry and GetDoorState returns
        // Locked. The silent flag only skips the animation and sound.
        openable = false;
        isOpened = false;
        if (!silent)
        {
            GetComponent<Animator>().SetTrigger(closeDoorHash);
            SoundManager.instance.PlaySingle(AudioClipSfxEnum.DoorClose);
        }
    }

    public void WhenDoorClosed()
    {
    }

    public DoorStateEnum GetDoorState()
    {
        // An opened door also reports Locked, because only unopened, openable doors reach the
        // colour check.
        if (!isOpened && openable)
        {
            if (cell.cellColor == GameManager.instance.cube.color)
            {
                return DoorStateEnum.RightColor;
            }
            else
            {
                return DoorStateEnum.WrongColor;
            }
        }
        return DoorStateEnum.Locked;
    }

    public CellType GetCellType()
    {
        return cell.cellType;
    } 
}
