/*
 * Enemy that wanders the current maze cell by cell on its own. StartAutoMove lists the neighbours
 * it may enter and drops the way it came. After waiting for end of frame, it takes the only
 * remaining path, a random one, or turns back when none is left. Move updates coordinates and
 * starts a directional animation. AnimFinished clears isMoving, snaps the enemy to the grid and
 * queues the next step, so these two calls form the walking loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
    public Animator animator;

    private float dragDistance;
    static int forwardHash = Animator.StringToHash("forward");
    static int rightHash = Animator.StringToHash("right");
    static int backHash = Animator.StringToHash("back");
    static int leftHash = Animator.StringToHash("left");
    /// <summary>
    /// Indexed by a MazeDirection's integer value, so directions 0 to 3 map to forward, right, back
    /// and left in that order.
    /// </summary>
    readonly int[] moveHashes = new[] {forwardHash, rightHash, backHash, leftHash};
    private int animType;

    private Vector3 fromPosition;
    private Vector3 toPosition;

    public MazeDirection lastMove;
    public IntVector2 coordinates;

    public bool isMoving;
    public bool autoPilot = true;
    /// <summary>
    /// Starts true so that Start launches the first auto move. AnimFinished only chains the next
    /// step while this is false.
    /// </summary>
    bool collisionDetected = true;

    void Start()
    {
        animator = GetComponent<Animator>();
        if (collisionDetected)
        {
            // Flipping lastMove makes StartAutoMove exclude the original lastMove direction,
            // because it removes the opposite of the flipped value.
            lastMove = MazeDirections.GetOpposite(lastMove);
            StartCoroutine(StartAutoMove());
            collisionDetected = false;
        }
    }

    private void Move(MazeDirection direction)
    {
        // Requests made mid-step are dropped; only AnimFinished clears isMoving.
        if (!isMoving)
        {
            var newCoordinates = coordinates + MazeDirections.ToIntVector2(direction);
            var cellObject = GameManager.instance.currentMaze.GetCell(newCoordinates);
            if (cellObject != null)
            {
                var nextCell = cellObject.transform;
                if (nextCell != null)
                {
                    var mayMove = true;
                    var cell = cellObject.GetComponentInChildren<IMazeCell>();
                    if (cell != null)
                    {
                        mayMove = cell.CanMoveHere();
                        var cellType = cell.GetCellType();
                        // Door cells of every listed kind block the enemy even when CanMoveHere
                        // would allow entry.
                        if (cellType == CellType.Door ||
                            cellType == CellType.DoorWithExit ||
                            cellType == CellType.GreatDoorWithExit)
                        {
                            mayMove = false;
                        }
                    }

                    if (mayMove)
                    {
                        isMoving = true;
                        autoPilot = true;
                        // Coordinates jump to the target cell before the animation plays, so the
                        // grid position leads the visible one.
                        coordinates += MazeDirections.ToIntVector2(direction);
                        lastMove = direction;
                        animator.SetBool(moveHashes[(int) direction], true);
                    }
                }
            }
        }
    }

    List<MazeDirection> GetAvailableMoves()
    {
        var availableMoves = new List<MazeDirection>();
        if (GameManager.instance.currentMaze != null)
        {
            for (int i = 0; i < MazeDirections.Count; i++)
            {
                var direction = (MazeDirection) i;
                var newCoordinates = coordinates + MazeDirections.ToIntVector2(direction);
                var cellObject = GameManager.instance.currentMaze.GetCell(newCoordinates);
                if (cellObject != null)
                {
                    var mayMove = true;
                    var cell = cellObject.GetComponentInChildren<IMazeCell>();
                    if (cell != null)
                    {
                        mayMove = cell.CanMoveHere();
                        var cellType = cell.GetCellType();
                        if (cellType == CellType.Door ||
                            cellType == CellType.DoorWithExit ||
                            cellType == CellType.GreatDoorWithExit)
                        {
                            mayMove = false;
                        }
                    }

                    if (mayMove)
                    {
                        availableMoves.Add(direction);
                    }
                }
            }
        }

        return availableMoves;
    }

    IEnumerator StartAutoMove()
    {
        if (autoPilot)
        {
            var availableMoves = GetAvailableMoves();
            // Remove does nothing if that direction wasn't available. Example: after moving right
            // with open neighbours left and up, only up remains, so the enemy turns up instead of
            // going back.
            availableMoves.Remove(MazeDirections.GetOpposite(lastMove));
            yield return new WaitForEndOfFrame();
            if (availableMoves.Count == 1)
            {
                Move(availableMoves[0]);
            }
            else if (availableMoves.Count > 1)
            {
                var r = UnityEngine.Random.Range(0, availableMoves.Count);
                Move(availableMoves[r]);
            }
            else if (availableMoves.Count == 0)
            {
                // Dead end: going back is the only way left. If that cell blocks too, Move does
                // nothing and no further step gets scheduled.
                Move(MazeDirections.GetOpposite(lastMove));
            }
        }
    }

    public void AnimFinished()
    {
        isMoving = false;
        PlayNextFootstepSound();
        if (animator != null)
        {
            for (int i = 0; i < moveHashes.Length; i++)
            {
                animator.SetBool(moveHashes[i], false);
            }
        }

        // Rounding each axis to a whole unit removes any fractional offset the animation left,
        // keeping the enemy on grid positions.
        transform.position = new Vector3(
            Mathf.Round(transform.position.x),
            Mathf.Round(transform.position.y),
            Mathf.Round(transform.position.z)
        );
        transform.rotation = Quaternion.Euler(0, 0, 0);
        if (!collisionDetected)
        {
            StartCoroutine(StartAutoMove());
        }
    }

    private void PlayNextFootstepSound()
    {
        SoundManager.instance.PlaySingle(AudioClipSfxEnum.Steps);
    }

    void OnTriggerEnter(Collider collider)
    {
        Debug.Log("enemy collision with "+ collider.gameObject.name);
        // Stopping coroutines cancels a pending step before the reversed one is queued. If the
        // enemy is mid-move, that queued Move is ignored, and the flipped lastMove instead steers
        // the step chosen after AnimFinished.
        StopAllCoroutines();
        collisionDetected = true;
        lastMove = MazeDirections.GetOpposite(lastMove);
        StartCoroutine(StartAutoMove());
        collisionDetected = false;
    }

}
