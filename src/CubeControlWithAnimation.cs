using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 

public class CubeControlWithAnimation : CubeControl 
{
	public Animator animator;

	float dragDistance;

	private static int forwardHash = Animator.StringToHash("forward");
	private static int rightHash = Animator.StringToHash("right");
	private static int backHash = Animator.StringToHash("back");
	private static int leftHash = Animator.StringToHash("left");

	int[] moveHashes = new int[] { forwardHash, rightHash, backHash, leftHash };

	bool isDummy = false;
	int animType = 0;
	Vector3 fromPosition;
	Vector3 toPosition;

	void Start () 
	{
		cubeState = GetComponent<Cube>();

        animator = GetComponent<Animator>();
        // Integer maths, 10% of the screen height: 1920 px gives 192 px.
        dragDistance = Screen.height * 10 / 100;
	}

	void FixedUpdate () 
	{
		if (GameManager.instance.IsGameRunning() && Input.touchCount == 1)
        {
        	Touch touch = Input.GetTouch(0);

            switch (touch.phase) 
            {
                case TouchPhase.Began:
                    // Touching the screen breaks the corridor auto-pilot chain.
                    autoPilot = false;
                    fp = lp = touch.position;
                    break;
 
                case TouchPhase.Moved:
                case TouchPhase.Ended:
                    lp = touch.position;
                    WhatMove();
                    break;
            }
        }
	}

	void WhatMove()
	{
		// Unlike the smooth control, distance is measured from the first touch point. Every event
		// past the threshold calls Move, which does nothing while a move runs.
		float gestureDist = (lp - fp).magnitude;

		// Verifica che la distanza del gesto sia tale da considerarlo uno swipe, non un gesto da fermo
		if (gestureDist > dragDistance)
		{
			// Determina il tipo di swipe che e stato effettuato
			Vector2 swipe = lp - fp;

            // Se è in diagonale allora non fare nulla.
			if (Mathf.Abs(swipe.normalized.x) > diagonalSwipeThreshold)
				return;

			// Se è in diagonale allora non fare nulla.
			if (Mathf.Abs(swipe.normalized.y) > diagonalSwipeThreshold)
				return;

            // Analizza la tipologia di swipe 
            if (Mathf.Sign(swipe.x) > 0) // nord o est
			{
                if (Mathf.Sign(swipe.y) > 0) // nord
				{
					Move(MazeDirection.North);
				} 
				else // est
				{
					Move(MazeDirection.East);
				}
			} 
			else
			{ 
                if (Mathf.Sign(swipe.y) > 0) // ovest
				{
					Move(MazeDirection.West);
				} 
				else // sud
				{
					Move(MazeDirection.South);
				}
			}
		}
	}

	void Move(MazeDirection direction) 
	{
		// Effettua il movimento del cubo
		if (!isDummy && !isMoving && !cubeState.discharged)
		{
			IntVector2 newCoords = coordinates + MazeDirections.ToIntVector2(direction);
			MazeCell newCell = GameManager.instance.currentMaze.GetCell(newCoords);

			if (newCell != null)
			{
				Transform newCellT = newCell.transform;

				if (newCellT != null)
				{
					bool canGoTo = true;

                    //if cell is wall or door then canGoTo = false; or make a move if it's door that offered to pass
                    IMazeCell mazeCell = newCell.GetComponentInChildren<IMazeCell>();

					//ask if we can move here
					//if wall, call nothing; result = false
					//if door, call it, open and set as if come to; result = true
					//if cell, do nothing; result = true
					if (mazeCell != null)
					{
						canGoTo = mazeCell.AskToMoveHere ();
					}

			        if (canGoTo)
			        {
				    	isMoving = true;
			        	autoPilot = true;

                        // Coordinates change as the roll starts, not when it ends.
                        coordinates += MazeDirections.ToIntVector2(direction);

			        	lastMove = direction;

				    	// The enum value indexes moveHashes, so the direction order must match
				    	// forward, right, back, left.
				    	animator.SetBool(moveHashes [(int)direction], true);

						OnCubeMove (direction);
					}
				}
			}
			else
			{
				return;
			}
		}
	}

	protected override void OnCubeMove(MazeDirection dir)
	{
		base.OnCubeMove(dir);
	}

	List<MazeDirection> GetAvailableMoves()
	{
		List<MazeDirection> availableMoves = new List<MazeDirection>();

        if (GameManager.instance.currentMaze != null)
		for (int i = 0; i < MazeDirections.Count; i++)
		{
			MazeDirection direction = (MazeDirection)i;

            IntVector2 newCoords = coordinates + MazeDirections.ToIntVector2(direction);
			MazeCell newCell = GameManager.instance.currentMaze.GetCell(newCoords);

			if (newCell != null)
			{
				bool canGoTo = true;

                //if cell is wall or door then canGoTo = false or make a move if it's door that offered to pass
                IMazeCell mazeCell = newCell.GetComponentInChildren<IMazeCell>();

				//ask if we can move here
				//if wall, call nothing; result = false
				//if door, call it, open and set as if come to; result = true
				//if cell, do nothing; result = true
				if (mazeCell != null)
				{
					canGoTo = mazeCell.CanMoveHere ();

					System.Type type = mazeCell.GetType ();

					if (type == typeof(Door) || type == typeof(DoorWithExit))
					{
						Door door = mazeCell as Door;
						OnDoorDetected (door);
					}
				}

				if (canGoTo) 
				{
					availableMoves.Add(direction);
				}				
			}
		}

		return availableMoves;
	}

	protected override void OnDoorDetected(Door door)
	{
		base.OnDoorDetected (door);
	}

	IEnumerator StartAutoMove()
	{
		if (autoPilot)
		{
			List<MazeDirection> availableMoves = GetAvailableMoves ();

			availableMoves.Remove (MazeDirections.GetOpposite (lastMove));

			// Any single remaining exit is followed, turns included, as long as auto-pilot is
			// still set.
			if (availableMoves.Count == 1)
			{
				// Waits one frame after AnimFinished cleared the bools before setting the next
				// one.
				yield return new WaitForEndOfFrame();

				Move(availableMoves[0]);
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

        // Rounding to whole units keeps the cube on the grid and makes the exact target test in
        // Move work.
        transform.position = new Vector3(Mathf.Round(transform.position.x), Mathf.Round(transform.position.y), Mathf.Round(transform.position.z));
        transform.rotation = Quaternion.Euler(0, 0, 0);

		if (!isDummy)
		{
			//Check cell you arrived
	        if (GameManager.instance.currentMaze != null)
			{
				MazeCell checkCell = GameManager.instance.currentMaze.GetCell(coordinates);

				if (checkCell != null)
				{
                    IMazeCell cell = checkCell.GetComponentInChildren<IMazeCell>();

					if (cell != null)
					{
						//if we stay on a door cell (cell.cellType == CellType.Door) then set door pocket
						cell.OnCubeCome();
					}
				}
			}

			if (GameManager.instance.currentMaze != null)
			for (int i = 0; i < MazeDirections.Count; i++)
			{
				MazeDirection dir = (MazeDirection)i;

				IntVector2 nextCoord = coordinates + MazeDirections.ToIntVector2(dir);
				MazeCell nextCell = GameManager.instance.currentMaze.GetCell(nextCoord);

				if (nextCell != null)
				{
					//do it only for cells of Door or DoorWithExit type
					if (nextCell.cellType == CellType.Door ||
				        nextCell.cellType == CellType.DoorWithExit ||
				        nextCell.cellType == CellType.GreatDoorWithExit)
					{
                        IMazeCell cell = nextCell.GetComponentInChildren<IMazeCell>();

						if (cell != null)
						{
							//if we are near door then wait for cube to open it
							cell.AskToMoveHere ();
						}
					}
				}
			}

			if (cubeState != null)
				cubeState.MoveDone ();

			StartCoroutine(StartAutoMove());
		}
		else
		{
			Move ();
		}
	}

	public void StopCube()
	{
		
	}

	void PlayNextFootstepSound()
	{
		SoundManager.instance.PlaySingle(AudioClipSfxEnum.Steps);
	}

	public override void StartMoveFromTo(Vector3 from, Vector3 to, int pAnimType) 
	{
		isDummy = true;
		animType = pAnimType;
		fromPosition = from;
		toPosition = to;

		transform.position = from;

		Move ();
	}

	void Move()
	{
		if (transform.position.x == toPosition.x &&
			transform.position.z == toPosition.z)
		{
			SceneDirector.instance.AnimationFinished(animType);

			isDummy = false;
		} 
		else 
		if (isDummy && !isMoving)
		{
			isMoving = true;
			// Scripted moves roll along lastMove; the direction is not taken from from and to.
			animator.SetBool(moveHashes [(int)lastMove], true);
		}
	}
}
