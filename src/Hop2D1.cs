/*
 * Pad-driven variant of the hopping controller that adds air steering and wall sliding. Update
 * starts a jump on each fresh left or right press, records facing, probes the ground while the
 * body is not rising, then runs CheckSide. CheckGround assumes the body is airborne and clears
 * that flag and the jump count only on a hit. While airborne, CheckSide pushes the body sideways
 * in the facing direction unless a mid-height linecast meets something; then it records which side
 * the wall is on and slows the fall while the player presses toward it. Turning away from a
 * recorded wall restores jumps, and ElvoniaReset restores the start state.
 */
using UnityEngine;

public class Hop2D1 : MonoBehaviour {
	public AudioClip jumpSound;
	public AudioClip bounceSound;
	public float mySpeed = 4.0f;
	public float myJumpMultiplier = 3.0f;
	/// <summary>
	/// Turns on the wall branch of CheckSide; without it a wall hit only stops the sideways push.
	/// </summary>
	public bool wallJump = true;
	GameObject playerGO;
	float volume;
	bool canJump = true;
	bool inputReleased = true;
	Rigidbody2D myRigidbody;
	ElvoniaTools elvoniaTools;
	int jumpCharge;
	Animator animator;
	float jumping;
	bool facingRight = true;
	bool inAir = false;
	Vector3 startPoint;
	Vector3 endPoint;
	/// <summary>
	/// Side of the last wall touched in the air: 1 right, -1 left, 0 none or grounded.
	/// </summary>
	float wallSlide;

	void Awake() {
    	elvoniaTools = FindObjectOfType(typeof (ElvoniaTools)) as ElvoniaTools;
    	if (elvoniaTools == null) {
    		Destroy(gameObject);
    	}
		myRigidbody = this.gameObject.GetComponent<Rigidbody2D>();
        animator = GetComponentInChildren<Animator>();
	}

	/// <summary>
	/// Puts movement back to a standing start and sends the cleared jumping value to the animator
	/// at once, so the pose resets without waiting for the next Update.
	/// </summary>
	void ElvoniaReset () {
		print ("Player reset");
		inputReleased = true;
		canJump = true;
		jumping = 0;
		inAir = false;
		jumping = 0.0f;
		facingRight = true;
		jumpCharge = 0;
		if (animator) {
			animator.SetFloat("jumping", jumping);
		}
	}

	void Update () {
		// On game over only horizontal speed is zeroed, so gravity still acts; input, ground and
		// side checks are all skipped.
		if (elvoniaTools.state == "gameOver") {
			print ("GameOver");
			myRigidbody.velocity = new Vector2(0, myRigidbody.velocity.y);
			return;
		}

		if (eInput.leftPadRight && canJump && inputReleased) {
			inputReleased = false;
			Jump();
			BroadcastMessage("FaceRight", SendMessageOptions.DontRequireReceiver);
			facingRight = true;
		}
		if (eInput.leftPadLeft && canJump && inputReleased) {
			inputReleased = false;
			Jump();
			BroadcastMessage("FaceLeft", SendMessageOptions.DontRequireReceiver);
			facingRight = false;
		}
		// Input counts as released only when neither direction is held, so rolling straight from
		// left to right does not start a second jump.
		if (!eInput.leftPadLeft && !eInput.leftPadRight) {
			inputReleased = true;
		}
		if (myRigidbody.velocity.y < 0.1f) {
			CheckGround();
		}

		if (jumpCharge == 0) { jumping = 0.0f;} 
		else { jumping += (1 - jumping) * Time.deltaTime * 5f; }
       	if (animator) {
            animator.SetFloat("jumping", jumping);
        }
        // Runs after CheckGround so it reads the inAir value set earlier this frame.
        CheckSide();
	}

	void CheckSide() {
		if (inAir) {
			// dir is +1 facing right and -1 facing left; it sets both the ray direction and the
			// sign of the sideways push.
			float dir = -1;
			if (facingRight) {dir = 1;}
			bool hit = false;

			//Check side below middle
			startPoint = transform.position + new Vector3(0, -.4f, 0);
			// Two rays 0.6 long, at 0.4 below and 0.4 above the centre, cover the body's height;
			// the upper one is cast only if the lower one misses.
			endPoint = startPoint + new Vector3(.6f * dir, 0, 0);
			hit = HitSomething(startPoint, endPoint);
			if (!hit) {

				//Check side above middle
				startPoint = transform.position + new Vector3(0, .4f, 0);
				endPoint = startPoint + new Vector3(.6f * dir, 0, 0);
				hit = HitSomething(startPoint, endPoint);
			}
			if (!hit) {
				myRigidbody.velocity = new Vector2(mySpeed * dir, myRigidbody.velocity.y);
				// Example: touching a right wall sets wallSlide to 1; after the player turns left,
				// dir is -1, so wallSlide equals -dir and jumps and input are restored, letting
				// the player kick off the wall.
				if (wallSlide == -dir) {
					jumpCharge = 0;
					wallSlide = 0f;
					canJump = true;
					inputReleased = true;
				}
			} else {
				if (wallJump) {
					wallSlide = dir;
					if ((facingRight && eInput.leftPadRight) || (!facingRight && eInput.leftPadLeft)) {
						// Only a falling body is clamped to a slow -1 slide with no sideways
						// speed; a body still rising keeps its velocity.
						if (myRigidbody.velocity.y < 0) {
							myRigidbody.velocity = new Vector2(0, -1);
						}
					}
				}
			}
		} else {
			wallSlide = 0f;
		}
	}

	bool HitSomething(Vector3 startPoint, Vector3 endPoint) {
		bool hit = false;
		Debug.DrawLine(startPoint, endPoint, Color.red);
		RaycastHit2D hitSomething = Physics2D.Linecast(startPoint, endPoint, ~(1 << LayerMask.NameToLayer("Player")));
		if (hitSomething) {hit = true;} 
		return hit;
	}

	void CheckGround() {

		//Check ground below left
		startPoint = transform.position + new Vector3(-0.2f, 0, 0);
		endPoint = startPoint + new Vector3(0, -.6f, 0);
		Debug.DrawLine(startPoint, endPoint, Color.red);
		RaycastHit2D hit = Physics2D.Linecast(startPoint, endPoint, ~(1 << LayerMask.NameToLayer("Player")));
		// Airborne is the default; any of the three rays that hits clears it along with the jump
		// count.
		inAir = true;
		if (hit) {
			inAir = false;
			jumpCharge = 0;
		} else {

			//Check ground below middle
			startPoint = transform.position + new Vector3(0, 0, 0);
			endPoint = startPoint + new Vector3(0, -.6f, 0);
			Debug.DrawLine(startPoint, endPoint, Color.yellow);
			hit = Physics2D.Linecast(startPoint, endPoint, ~(1 << LayerMask.NameToLayer("Player")));
			if (hit) {
				inAir = false;
				jumpCharge = 0;
			} else {

				//Check ground below right
				startPoint = transform.position + new Vector3(0.2f, 0, 0);
				endPoint = startPoint + new Vector3(0, -.6f, 0);
				Debug.DrawLine(startPoint, endPoint, Color.green);
				hit = Physics2D.Linecast(startPoint, endPoint, ~(1 << LayerMask.NameToLayer("Player")));
				if (hit) {
					inAir = false;
					jumpCharge = 0;
				} 
			}
		}
	}

	void Bounce() {
		jumpCharge = 0;
		inputReleased = false;
		myRigidbody.velocity = new Vector2(myRigidbody.velocity.x, mySpeed * myJumpMultiplier);
		canJump = false;
		Invoke("JumpReset", .1f);
		if (bounceSound) {
			elvoniaTools.PlaySound(bounceSound);
		}
	}

	void Jump() {
		if (jumpCharge >= 2) { return;}
		// Marks the body airborne at once so CheckSide steers from the same frame, before the
		// ground rays run.
		inAir = true;
		myRigidbody.velocity = new Vector2(myRigidbody.velocity.x, mySpeed * myJumpMultiplier);
		jumpCharge++;
		canJump = false;
		if (jumpSound) {
			elvoniaTools.PlaySound(jumpSound);
		}
		Invoke("JumpReset", .1f);
	}

	void JumpReset() {
		CancelInvoke("JumpReset");
		canJump = true;
	}
}
