/*
 * Moves a cube one maze cell at a time from touch swipes or arrow keys, rolling it by a progress
 * value animValue (0 to 1) that the XZMove, YMove and Rotaion curves turn into offsets from the
 * pose saved when the step began. Input builds swipePower, which ApplyMoveValues spends each frame
 * as progress at a speed read from cubeSwipeMoveSpeedCurve. Reaching 1 runs AnimFinished, which
 * snaps the cube to the grid and updates coordinates, while falling to 0 abandons the step. After
 * release the ApplyFinishMoveValues coroutine spends leftover power, possibly across several
 * cells, then settles any half-done step, and StartMoveFromTo runs a scripted dummy move instead.
 */
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 

public class CubeControlSmooth : CubeControl 
{
	/// <summary>
	/// Turns on the Debug.Log tracing used throughout the class.
	/// </summary>
	private bool logs = false;
	
	Animator animator;

	float swipeMagnitude = 1f;
	float dragThreshold;

	Vector2 pp; //previous touch position

	/// <summary>
	/// True during a scripted StartMoveFromTo run; it stops Move(direction, swipe) from starting
	/// player steps and fixes swipeTime at 1.
	/// </summary>
	bool isDummy = false;
	/// <summary>
	/// Handed back to SceneDirector.AnimationFinished when the dummy move arrives.
	/// </summary>
	int animType = 0;
	Vector3 fromPosition;
	Vector3 toPosition;

	IEnumerator boosterCoroutine;

	public float boosterTime = 10f;
	public float boosterPower = 2f;

    public AnimationCurve XZMove = AnimationCurve.Linear(0, 0, 1, 1);
    public AnimationCurve YMove = AnimationCurve.Linear(0, 0, 1, 1);
    public AnimationCurve Rotaion = AnimationCurve.Linear(0, 0, 1, 90);
    public AnimationCurve cubeSwipeMoveSpeedCurve = AnimationCurve.EaseInOut(0, 1.5f, 25, 3f);

    /// <summary>
    /// Local position and Euler rotation at the start of the current step; each frame's pose is
    /// these plus the curve offsets.
    /// </summary>
    Vector3 position;
    Vector3 rotation;

    /// <summary>
    /// swipeDetected and isMoving are both set when a step is accepted and both cleared when it
    /// completes or falls back to 0; swipeFinished is true while no finger or key is driving the
    /// cube.
    /// </summary>
    bool swipeDetected = false;
	bool swipeFinished = true;

	/// <summary>
	/// Steps completed since the current gesture or key press began; after the first one, a
	/// near-still finger still pushes the cube.
	/// </summary>
	int movesForSwipe = 0;

	public float swipePowerThresholdRelease = 2f;

	/// <summary>
	/// Accumulated drive: finger travel adds to it, each frame's advance drains it, and the finish
	/// coroutine keeps moving the cube while it stays above 0.
	/// </summary>
	float swipePower = 0;
	public float swipeMagnitudeFactor = 5f;

	float animValue = 0;

	/// <summary>
	/// Set for as long as ApplyFinishMoveValues runs; clearing it makes that coroutine exit at its
	/// next loop check.
	/// </summary>
	bool finishAnimCoroutineIsRunning = false;

	IEnumerator finishMoveCoroutine;

	float swipeStartTime;

	/// <summary>
	/// When set, released motion runs animValue backwards so the cube rolls back toward the cell it
	/// started from.
	/// </summary>
	bool recede = false;

	/// <summary>
	/// Finger travel credited to the current step in swipe mode, already divided by
	/// swipeMagnitudeFactor.
	/// </summary>
	float swipeMagnitudeCurrent = 0f;

	public override void OnStartGame() {
		controlType = (ControlType)SaveManager.Instance.ControlType;
	}

	public override void OnGameOver()
	{
		// Halts the cube and any coasting; in DPAD mode the held direction is also released from
		// keyPressed.
		isMoving = false;
		StopCube ();
		StopFinishMoveAnimation ();
		if (controlType == ControlType.DPAD)
			KeyUp (lastMove);
	}

	// Use this for initialization
	void Start () 
	{
		cubeState = GetComponent<Cube>();

        animator = GetComponent<Animator>();
        // Screen.height is an int, so both divisions truncate: a 1920-pixel screen gives a drag
        // threshold of 1 and a swipeMagnitude of 19.
        dragThreshold = Screen.height / 1000;
        swipeMagnitude = Screen.height / 100;

        keyPressed = new List<MazeDirection>();
	}

	List<MazeDirection> keyPressed;
	ControlType controlType;

	void Update () 
	{
        #region Touch and Swipe
        // Only a single touch in swipe mode is read, and a Stationary finger goes through
        // SwipeMiddle like a moving one so a held swipe keeps pushing the step.
        if (GameManager.instance != null && GameManager.instance.IsGameRunning() && Input.touchCount == 1 && controlType == ControlType.Swipes)
        {
        	Touch touch = Input.GetTouch(0);
            switch (touch.phase) 
            {
                case TouchPhase.Began:

                	SwipeStart(touch.position);
                	break;

                case TouchPhase.Moved:
                case TouchPhase.Stationary:

                	SwipeMiddle(touch.position);
                	break;

                case TouchPhase.Ended:
                case TouchPhase.Canceled:

                	SwipeEnd(touch.position);
                	break;
            }
        }
        #endregion

        if (controlType == ControlType.DPAD)
            KeyboardInput();
	}

	void SwipeStart(Vector2 point)
	{
    	if (logs)
    		Debug.Log("Touch phase = TouchPhase.Began");

    	swipeStartTime = Time.time;

    	// A touch that starts while the cube is still coasting keeps the coast state instead of
    	// resetting it, which lets SwipeEnd treat a quick tap as a stop.
    	if (!finishAnimCoroutineIsRunning) {
			swipeDetected = false;
			swipeFinished = false;
			recede = false;

			swipePower = 0;
			movesForSwipe = 0;

	    	swipeMagnitudeCurrent = 0f;

	        fp = pp = lp = point;
	    }
	}

	void SwipeMiddle(Vector2 point)
	{
		// Determine if the touch is a moving touch
		lp = point;
		WhatMove();
		// pp is updated only after WhatMove, so WhatMove sees this frame's movement as lp - pp.
		pp = point;
	}

	void SwipeEnd(Vector2 point)
	{
    	lp = point;

		// A touch shorter than 0.075 seconds halts a running coast; StopFinishMoveAnimation still
		// sees swipeFinished true from the earlier release because SwipeStart skipped its reset.
		if (controlType == ControlType.Swipes && Time.time - swipeStartTime < 0.075f)
		{
			StopFinishMoveAnimation ();
		}

    	swipeFinished = true;			

    	if (logs)
			Debug.Log ("Swipe end finishAnimCoroutineIsRunning = " + finishAnimCoroutineIsRunning);

		if (!finishAnimCoroutineIsRunning) 
		{
			finishMoveCoroutine = ApplyFinishMoveValues ();
			StartCoroutine(finishMoveCoroutine);
		} 		
	}

	/// <summary>
	/// Uses the whole gesture (lp - fp) to decide whether a new step may begin, and the latest
	/// frame's movement (lp - pp) both for direction and as the push handed to Move.
	/// </summary>
	void WhatMove() //what move if detected
	{	
		float gestureDist = (lp - fp).magnitude;
		float gestureDistTemp = (lp - pp).magnitude;

		if (logs) 
    		Debug.Log ("swipeDetected = " + swipeDetected + ", gestureDist > dragThrehold = " + (gestureDistTemp > dragThreshold));

        if (logs) 
			Debug.Log ("isMoving = " + isMoving);

        // Only movement whose normalized x and y both stay within diagonalSwipeThreshold passes
        // the checks below, and its screen quadrant picks the direction: up-right North,
        // down-right East, up-left West, down-left South.
        MazeDirection dir = MazeDirection.None;

		// Check if we have a diagonal swipe
		Vector2 swipe = lp - pp;

        // If diagonal movement
		if (Mathf.Abs(swipe.normalized.x) > diagonalSwipeThreshold)
			return;

        // If diagonal movement - swipe vertical
        if (Mathf.Abs(swipe.normalized.y) > diagonalSwipeThreshold)
			return;

        // Determine the swipe and trigger it (if it is long enough and in a direction); a still
        // finger gives no direction.
        if (swipe == Vector2.zero)
            dir = MazeDirection.None;
        else if (Mathf.Sign(swipe.x) > 0) // north or east
		{
            if (Mathf.Sign(swipe.y) > 0) // north
			{
				dir = MazeDirection.North;
			} 
			else // east
			{
				dir = MazeDirection.East;
			}
		} 
		else
		{ 
            if (Mathf.Sign(swipe.y) > 0) // west
			{
				dir = MazeDirection.West;
			} 
			else // south
			{
				dir = MazeDirection.South;
			}
		}

		// Swiping a different direction while a coasting step is moving cuts its power, so the
		// coast settles instead of carrying on.
		if (finishAnimCoroutineIsRunning && isMoving && dir != MazeDirection.None && dir != lastMove)
		{
			StopCube ();
		} 
		else 
		{ 
			if (!finishAnimCoroutineIsRunning) 
			{ 
				// A new step needs the whole gesture past dragThreshold, the cube at rest and a
				// real direction.
				if (!swipeDetected && gestureDist > dragThreshold && !isMoving && dir != MazeDirection.None)
		        {
		            if (logs)
		                Debug.Log("!swipeDetected && gestureDist > dragThreshold && !isMoving");

			    	Move(dir, gestureDistTemp);
				} 
				else 
				{ 

				    if (swipeDetected && isMoving) 
				    {
			            if (logs)
			                Debug.Log("swipeDetected && isMoving");

				        // Mid-step, any movement, including a still finger giving None, keeps
				        // pushing the step along lastMove; the new direction only affects recede.
				        IsOppositeSwipe(dir, gestureDist > dragThreshold);
				        Move(lastMove, gestureDistTemp);
				    }
				}
			}
		}
	}

	/// <summary>
	/// Clears recede when the direction matches lastMove, or differs with a gesture past
	/// dragThreshold; otherwise recede is left as it was.
	/// </summary>
	void IsOppositeSwipe(MazeDirection mazeDirection, bool swipeIsLongEnough)
	{
        if (lastMove != mazeDirection && swipeIsLongEnough)
        {
            recede = false;
        }
        else if (lastMove == mazeDirection)
        {
        	recede = false;
		}
	}

    void Move(MazeDirection direction)
    {
        Move(direction, 0);
    }

	/// <summary>
	/// At rest, outside dummy mode and not discharged, starts a step toward direction if the
	/// neighbouring cell's IMazeCell allows it; mid-step it only advances the current step with
	/// swipe and ignores direction. A missing or refusing cell calls StopFinishMoveAnimation.
	/// </summary>
	void Move(MazeDirection direction, float swipe) 
	{
    	if (logs)
			Debug.Log ("isMoving = " + isMoving + ", swipeDetected = " + swipeDetected);

		if (!isDummy && !isMoving && !swipeDetected && !cubeState.discharged)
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
					//if door, call door, open and set as if come; result = true
					//if cell, do nothing; result = true
					if (mazeCell != null)
					{
						canGoTo = mazeCell.AskToMoveHere ();
					}
			
					if (logs)
	       				Debug.Log("Move canGoTo = " + newCoords + ", " + canGoTo + ", swipeFinished = " + swipeFinished);

			        if (canGoTo)
			        {
				    	isMoving = true;
				    	swipeDetected = true;

			        	lastMove = direction;

						OnCubeMove (direction);

	                    // Saved before the first ApplyMoveValues so this step's offsets are
	                    // measured from where it began.
	                    position = transform.localPosition;
    					rotation = transform.localRotation.eulerAngles;

						ApplyMoveValues (swipe);
					}
					else 
					{
						StopFinishMoveAnimation ();
					}
				}
			}
			else
			{
				StopFinishMoveAnimation ();
			}
		}
		else if (isMoving && swipeDetected)
		{
			ApplyMoveValues (swipe);
		}
	}

	protected override void OnCubeMove(MazeDirection dir)
	{
		base.OnCubeMove(dir);
	}

	void StopFinishMoveAnimation()
	{
		if (swipeFinished && finishAnimCoroutineIsRunning)
		{
			if (logs)
				Debug.Log("StopFinishMoveAnimation");

			swipePower = 0f;

			if (finishMoveCoroutine != null)
				StopCoroutine(finishMoveCoroutine);

			finishAnimCoroutineIsRunning = false;
		}
	}

	void ApplyMoveValues(float swipe)
	{		
		// swipeTime is the gesture's age while a finger or key drives the cube and 1 otherwise, so
		// older gestures add less power per pixel.
		float swipeTime = swipeFinished ? 1: Time.time - swipeStartTime;

		swipeTime = isDummy ? 1: swipeTime;

    	if (IsBoosted)
            swipe *= boosterPower;

        // After the first step of a gesture, a push below 0.5, such as the 0 a still finger sends,
        // becomes swipeMagnitudeFactor so holding keeps the cube rolling.
        if (movesForSwipe > 0 && swipe < 0.5) {
            swipe = swipeMagnitudeFactor;
		}

        if (!swipeFinished) {
	        // Example: with swipeMagnitude 19, a 10-pixel push 0.44 seconds into the gesture adds
	        // 10 / 6.33 / 1.2, about 1.32.
	        swipePower += swipe / (swipeMagnitude / 3) / Mathf.Sqrt(1 + swipeTime);
	    }

        // Maps power to advance speed; the default curve eases from 1.5 at power 0 to 3 at power
        // 25.
        float swipePowerMax = cubeSwipeMoveSpeedCurve.Evaluate(swipePower);

        if (IsBoosted)
            swipePowerMax *= boosterPower;

        // A release with power under swipePowerThresholdRelease drops it to 0, so the step settles
        // through the drift branch below instead of coasting.
        if (swipeFinished && swipePower < swipePowerThresholdRelease) {
        	swipePower = 0;
		}

		if (logs)
			Debug.Log ("swipe = " + swipe + ", swipePower = " + swipePower + ", swipeFinished = " + swipeFinished);

		if (logs)
			Debug.Log ("swipe = " + swipe + ", swipeMagnitude = " + swipeMagnitude * swipeMagnitudeFactor);

		float timeDelta = Time.deltaTime * swipePowerMax;

		// While a finger or key still drives the cube with no power left, progress holds where it
		// is.
		if (swipePower > 0) 
		{
			if (swipeFinished)
			{
				swipePower -= timeDelta;

				if (recede)
					animValue -= timeDelta;
				else
					animValue += timeDelta;
			}
			else if (controlType == ControlType.DPAD)
			{
				swipePower -= timeDelta;

				if (recede)
					swipe = -swipe;

				animValue += timeDelta;
			}
			else if (controlType == ControlType.Swipes)
			{
				swipePower -= timeDelta;

				if (recede)
					swipe = -swipe;

				swipeMagnitudeCurrent += swipe / swipeMagnitudeFactor;

				animValue = Mathf.Clamp01(swipeMagnitudeCurrent / (swipeMagnitude * swipeMagnitudeFactor));
			}
		} 
		else if (swipeFinished && swipePower <= swipePowerThresholdRelease)
		{ 
			if (animValue > 0.5f) {
				animValue += Time.deltaTime * Mathf.Pow(animValue, 3) * 1.5f;
			}
			else if (animValue <= 0.5f) {
				animValue -= Time.deltaTime * Mathf.Pow(1 - animValue, 3) * 1.5f;
			}
		}

		if (logs) 
	    	Debug.Log ("animValue = " + animValue + ", swipeMagnitudeCurrent = " + swipeMagnitudeCurrent);

        float XZAddend = XZMove.Evaluate (animValue);
        float YAddend = YMove.Evaluate (animValue);
        float rotValue = Rotaion.Evaluate (animValue);

        // The direction's x and z scale the sideways offset and set which axis the cube tips
        // about, so a full step turns it 90 degrees with the default Rotaion curve.
        if (lastMove != MazeDirection.None)
        {
        	IntVector2 vector = MazeDirections.ToIntVector2(lastMove);

            transform.localPosition = position + new Vector3(vector.x * XZAddend, YAddend, vector.z * XZAddend);
            transform.localRotation = Quaternion.Euler(rotation + new Vector3(vector.z * rotValue, 0, -vector.x * rotValue));
        }

        if (animValue >= 1)
        {
        	AnimFinished();
        } 
        else if (animValue <= 0)
        {
            // Falling back to 0 abandons the step with coordinates unchanged; fp moves to pp so a
            // continuing drag is measured from here.
            animValue = 0;
            swipeMagnitudeCurrent = 0f;
            if (recede)
                swipePower = 0f;
			swipeDetected = false;
			isMoving = false;
			recede = false;

            fp = pp;
        }
	}

	/// <summary>
	/// Runs once per physics step, first calling Move(lastMove) while power remains, which starts a
	/// fresh step each time AnimFinished clears isMoving, then feeding zero pushes until a
	/// part-done step reaches 0 or completes. StopFinishMoveAnimation ends either loop by clearing
	/// the flag.
	/// </summary>
	IEnumerator ApplyFinishMoveValues ()
	{
		finishAnimCoroutineIsRunning = true;

		while ((swipePower > 0) && finishAnimCoroutineIsRunning)
		{
			swipeFinished = true;

			Move (lastMove);

			yield return new WaitForFixedUpdate();
		}

		while ((animValue > 0) && finishAnimCoroutineIsRunning)
		{
			swipeFinished = true;

			ApplyMoveValues (0);

			yield return new WaitForFixedUpdate();
		}

		finishAnimCoroutineIsRunning = false;
	}

	/// <summary>
	/// Lists directions whose neighbouring cell exists and whose IMazeCell, if any, reports
	/// CanMoveHere; a cell whose exact type is Door or DoorWithExit also goes to OnDoorDetected.
	/// </summary>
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

                //if cell is wall or door then canGoTo = false; or make a move if it's door that offered to pass
                IMazeCell mazeCell = newCell.GetComponentInChildren<IMazeCell>();

				//ask if we can move here
				//if wall, call nothing; result = false
				//if door, call door, open and set as if come; result = true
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

	void StartAutoMove()
	{
		List<MazeDirection> availableMoves = GetAvailableMoves ();

		availableMoves.Remove (MazeDirections.GetOpposite (lastMove));

		// Continues only in a straight corridor outside DPAD control: once the way back is
		// removed, the single open neighbour must lie straight ahead; a T-junction leaves two
		// moves and calls StopFinishMoveAnimation instead.
		if (availableMoves.Count == 1 && availableMoves[0] == lastMove && controlType != ControlType.DPAD)
		{
			Move(lastMove);
		}
		else 
		{
			StopFinishMoveAnimation ();
		}
	}

	/// <summary>
	/// Completes a step: clears step state, moves coordinates by lastMove, counts the step, rounds
	/// the local position to whole units and zeroes the rotation, then saves that pose as the next
	/// step's start.
	/// </summary>
	public void AnimFinished()
	{
		isMoving = false;
		swipeDetected = false;
		recede = false;
		animValue = 0f;
    	swipeMagnitudeCurrent = 0f;

		coordinates += MazeDirections.ToIntVector2(lastMove);

        movesForSwipe++;

        PlayNextFootstepSound();

        transform.localPosition = new Vector3(Mathf.Round(transform.localPosition.x), Mathf.Round(transform.localPosition.y), Mathf.Round(transform.localPosition.z));
        transform.rotation = Quaternion.Euler(0, 0, 0);

        position = transform.localPosition;
        rotation = transform.localRotation.eulerAngles;

		if (!isDummy)
		{
			if (cubeState != null)
				cubeState.MoveDone ();
			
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

			// Door-type neighbours of the new cell are asked AskToMoveHere from here.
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
				cubeState.MoveFinished ();

			// Auto-moving only follows a released swipe or key.
			if (swipeFinished)
			{
				StartAutoMove();
			}
		}
		else
		{
			// In dummy mode each finished step returns to Move(), which ends the run at the target
			// or rolls another step.
			Move ();
		}
	}

    public override void StopCube()
    {
        // Zeroing power ends the finish coroutine's first loop and lets the current step settle.
        swipePower = 0f;
    }

	void PlayNextFootstepSound()
	{
		SoundManager.instance.PlaySingle(AudioClipSfxEnum.Steps);
	}

	/// <summary>
	/// Places the cube at from and rolls it along lastMove with 15 units of power until its x and z
	/// equal those of to; swipeFinished is forced true so that power only drains.
	/// </summary>
	public override void StartMoveFromTo(Vector3 from, Vector3 to, int pAnimType) 
	{
		StopFinishMoveAnimation ();

		isDummy = true;
		swipeFinished = true;
		animType = pAnimType;
		fromPosition = from;
		toPosition = to;

		swipePower = 15f;
		transform.localPosition = from;

		position = transform.localPosition;

		Move ();
	}

	void BoosterTimesUp()
	{
		swipePower /= boosterPower;

		IsBoosted = false;
	}

	public override void PickUpBooster()
	{
		// Repeat pickups restart the timer, so the boost lasts boosterTime from the latest one.
		swipePower *= boosterPower;

		IsBoosted = true;

        if (boosterCoroutine != null)
            StopCoroutine(boosterCoroutine);

        boosterCoroutine = BoosterTimer();
		StartCoroutine(boosterCoroutine);
	}

	IEnumerator BoosterTimer()
	{
		yield return new WaitForSeconds(boosterTime);

		BoosterTimesUp();
	}

	void Move()
	{
		// Compares x and z exactly with toPosition; arriving reports animType and leaves dummy
		// mode, otherwise a resting dummy starts a new DummyMove.
		if (transform.localPosition.x == toPosition.x &&
			transform.localPosition.z == toPosition.z)
		{
			SceneDirector.instance.AnimationFinished(animType);

			isDummy = false;
			StopCoroutine(dummyMove);
		} 
		else 
		if (isDummy && !isMoving)
		{
			swipeFinished = true;
			isMoving = true;

			if (dummyMove != null)
				StopCoroutine(dummyMove);
			
			dummyMove = DummyMove ();
			StartCoroutine(dummyMove);			
		}
	}

	IEnumerator dummyMove;

	IEnumerator DummyMove()
	{
        WaitForEndOfFrame endOfFrame = new WaitForEndOfFrame();

		while (isMoving)
		{
			// Each frame pushes with swipeMagnitudeFactor until the step ends, when AnimFinished
			// or a fall back to 0 clears isMoving.
			ApplyMoveValues (swipeMagnitudeFactor);
			yield return endOfFrame;
		}
	}
	
	/// <summary>
	/// Reads press, hold and release of each arrow key every frame; KeyHold acts only while exactly
	/// one is held.
	/// </summary>
	void KeyboardInput()
	{
		if (Input.GetKeyDown("up"))
		{
            KeyDown(MazeDirection.North);
		}
		if (Input.GetKeyDown("down"))
		{
            KeyDown(MazeDirection.South);
		}
		if (Input.GetKeyDown("left"))
		{
            KeyDown(MazeDirection.West);
		}
		if (Input.GetKeyDown("right"))
		{
            KeyDown(MazeDirection.East);
		} 
		if (Input.GetKey("up"))
		{
            KeyHold(MazeDirection.North);
		}
		if (Input.GetKey("down"))
		{
            KeyHold(MazeDirection.South);
		}
		if (Input.GetKey("left"))
		{
            KeyHold(MazeDirection.West);
		}
		if (Input.GetKey("right"))
		{
            KeyHold(MazeDirection.East);
		} 
		if (Input.GetKeyUp("up"))
		{
            KeyUp(MazeDirection.North);
		} 
		if (Input.GetKeyUp("down"))
		{
            KeyUp(MazeDirection.South);
		}
		if (Input.GetKeyUp("left"))
		{
            KeyUp(MazeDirection.West);
		}
		if (Input.GetKeyUp("right"))
		{
            KeyUp(MazeDirection.East);
		}
	}

	public void KeyDown(MazeDirection direction)
	{
		if (GameManager.instance != null && GameManager.instance.IsGameRunning ())
		{
			swipeFinished = false;
			movesForSwipe = 0;
	    	swipeStartTime = Time.time;

			// keyPressed holds each direction once, so its count tells KeyHold how many keys are
			// down.
			if (!keyPressed.Contains(direction))
				keyPressed.Add(direction);
		}
	}

	public float dpadControlsSensitivity = 20;

	public void KeyHold(MazeDirection direction)
	{
		// Ignored while the finish coroutine runs; a new step starts with power set to
		// dpadControlsSensitivity, and later holds keep pushing by that amount.
		if (GameManager.instance != null && GameManager.instance.IsGameRunning () && !finishAnimCoroutineIsRunning && keyPressed.Count == 1)
		{
			if (!swipeDetected && !isMoving)
			{
				IsOppositeKey (direction);

				swipePower = dpadControlsSensitivity;

				Move(direction, dpadControlsSensitivity);
			} 
			else 
			{ 
				if (swipeDetected && isMoving) 
				{ 
					IsOppositeKey (direction);
					Move(direction, dpadControlsSensitivity);
				}
			}
		}
	}

	public void KeyUp(MazeDirection direction)
	{
		keyPressed.Remove(direction);

		if (GameManager.instance != null && GameManager.instance.IsGameRunning ())
		{
	    	// If no step finished during this press, power is set to 20 so a tapped step coasts
	    	// through; releasing the key of the current direction ends the gesture like a swipe
	    	// release.
	    	if (movesForSwipe == 0)
           	{
				swipePower = 20f;
           	}

			if (lastMove == direction)
				SwipeEnd (new Vector2(0,0));
		}
	}

	/// <summary>
	/// Sets recede for the key opposite lastMove and clears it for the same key; a side key leaves
	/// it unchanged.
	/// </summary>
	void IsOppositeKey(MazeDirection mazeDirection)
	{
		if (mazeDirection == MazeDirections.GetOpposite (lastMove)) {
			recede = true;
		} 
		else if (lastMove == mazeDirection)
        {
			recede = false;
		}
	}
}
