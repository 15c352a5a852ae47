/*
 * Walks a cube forward by toggling the Animator's forward flag one step at a time until its z
 * equals the target's, then reports animType to SceneDirector.
 */
using UnityEngine;

public class DummyCube : MonoBehaviour 
{
	public Animator animator;
	bool isMoving = false;
	Vector3 fromPosition;
	Vector3 toPosition;
	int footstepIndex = 0;
	int animType = 0;

	private static int forwardHash = Animator.StringToHash("forward");

	void Start () {
    	
	}

	public void StartMoveFromTo(Vector3 from, Vector3 to, int pAnimType) 
	{
		animType = pAnimType;
		fromPosition = from;
		toPosition = to;

		transform.position = from;

		Move ();
	}

	void Move()
	{
		if (!isMoving)
		{
			if (transform.position.z != toPosition.z)
			{
				isMoving = true;
				animator.SetBool(forwardHash, true);
			}
		}
	}

	/// <summary>
	/// Runs at the end of each step, rounding the position to whole units so the exact z comparison
	/// can match, then walks again or reports arrival.
	/// </summary>
	public void AnimFinished()
	{
		isMoving = false;
		
		animator.SetBool(forwardHash, false);

		transform.position = new Vector3(Mathf.Round(transform.position.x), Mathf.Round(transform.position.y), Mathf.Round(transform.position.z));
		transform.rotation = Quaternion.Euler(0, 0, 0);

		if (!toPosition.z.Equals(transform.position.z))
		{
			Move();
		}
		else 
		{
			SceneDirector.instance.AnimationFinished(animType);
		}
	}
	
	void PlayNextFootstepSound()
	{
		footstepIndex++;
		
		SoundManager.instance.PlaySingle(AudioClipSfxEnum.Steps);
	}
}
