/*
 * Pad-driven hop controller with level-based upgrades, held-jump damping and a bounce combo.
 * Update passes the held direction to JumpCheck each frame: the first frame of a press launches a
 * jump, and later frames of the same press may damp vertical speed. Releasing clears the press so
 * the next one can launch. Ground contact through Grounded clears the jump count and the shared
 * score multiplier. Bounce raises the multiplier and relaunches at last frame's vertical speed.
 * ElvoniaReset restores the start state and, if upgrades are on, sets the allowed moves from the
 * current level.
 */
using UnityEngine;

public class HopAnalog2D : MonoBehaviour {
	public AudioClip jumpSound;
	public AudioClip bounceSound;
	public float mySpeed = 4.0f;
	public float myJumpMultiplier = 3.0f;
	/// <summary>
	/// When set, ElvoniaReset overwrites maxJumps, leftJump and pressHold from the level, replacing
	/// inspector values.
	/// </summary>
	public bool canUpgrade = true;
	public int maxJumps = 2;
	public bool wallJump = true;
	public bool pressHold;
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
	float wallSlide;
	/// <summary>
	/// Direction whose press started the current jump ("Right", "Left" or "none"); damping applies
	/// only while that same key stays held.
	/// </summary>
	string pressKey = "none";
	/// <summary>
	/// Time.time of the launching press; 0 means no press in progress, which JumpCheck treats as
	/// leave to launch.
	/// </summary>
	float pressTimer;
	float releaseTimer;
	float maxJumpTime = 0.2f;
	/// <summary>
	/// Inspector speed saved in Awake so JumpCheck and Bounce can put mySpeed back.
	/// </summary>
	float startSpeed;
	/// <summary>
	/// Vertical speed from the end of the previous Update; Bounce uses its size, so a body that was
	/// falling at -7 is sent up at 7.
	/// </summary>
	float lastYvel;
	/// <summary>
	/// Scratch value, left at 0 after a launch so the first damped frame seeds it from the current
	/// vertical speed.
	/// </summary>
	float jumpSpeed;
	LayerMask myLayerMask;
	bool leftJump = false;

	void Awake() {
    	elvoniaTools = FindObjectOfType(typeof (ElvoniaTools)) as ElvoniaTools;
    	if (elvoniaTools == null) {
    		Destroy(gameObject);
    	}
		myRigidbody = this.gameObject.GetComponent<Rigidbody2D>();
        animator = GetComponentInChildren<Animator>();
        startSpeed = mySpeed;
        if (pressHold) {
        	maxJumpTime = .2f;
        } else {
        	maxJumpTime = 0.2f;
        }
        // Excludes both the Player and Ignore Raycast layers; only CheckGround uses it, while
        // HitSomething excludes Player alone.
        myLayerMask = ~((1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Ignore Raycast")));
	}

	void PressReset() {
        pressTimer = 0f;
		releaseTimer = 0f;
        pressKey = "none";
	}

	void JumpCheck (string myKey) {
		if (pressTimer == 0f) {
			// Example with maxJumps 2 from the ground: the first press launches (count 1), release
			// and a second press launches (count 2), and a third press does nothing until
			// Grounded.
			if (jumpCharge < maxJumps) {
				jumpCharge++;
				inAir = true;
				pressKey = myKey;
				pressTimer = Time.time;
				releaseTimer = 0f;
				if (jumpSound) {
					elvoniaTools.PlaySound(jumpSound);
				}	
				mySpeed = startSpeed;		
				jumpSpeed = mySpeed * myJumpMultiplier;
				myRigidbody.velocity = new Vector2(myRigidbody.velocity.x, jumpSpeed);
				jumpSpeed = 0;
			}

		} else {
			// Damping starts only from the second jump on, and only for the key that launched it.
			if (pressKey == myKey && pressHold && jumpCharge > 1) {
				float overTime = (Time.time - pressTimer);
				// With maxJumpTime 0.2 the window is from 0.2 to 0.8 seconds after the press.
				if (overTime > maxJumpTime && overTime < (maxJumpTime * 4)) {
            		if (jumpSpeed == 0) {
            			jumpSpeed = myRigidbody.velocity.y;
            		}
            		// Moves speed toward zero by ten times its value per second, about a sixth per
            		// frame at 60 fps, so the body slows to a near hover.
            		jumpSpeed += ((0 - myRigidbody.velocity.y) * Time.deltaTime * 10);
					myRigidbody.velocity = new Vector2(myRigidbody.velocity.x, jumpSpeed);
				}
			}
		}
	}

	void Update () {
		// Outside play only sideways speed is zeroed; the ground check, animation and lastYvel
		// below still run.
		if (elvoniaTools.state != "playing") {
			myRigidbody.velocity = new Vector2(0, myRigidbody.velocity.y);
		} else {

			// Right wins when both are held; left is ignored until leftJump is on, and falls into
			// the release branch.
			if (eInput.leftPadRight) {
				if (facingRight == false) {BroadcastMessage("FaceRight", SendMessageOptions.DontRequireReceiver);}
				facingRight = true;
				JumpCheck("Right");
			} else 
			if (eInput.leftPadLeft && leftJump) {
				if (facingRight == true) {BroadcastMessage("FaceLeft", SendMessageOptions.DontRequireReceiver);}
				facingRight = false;
				JumpCheck("Left");
			} else {
				// Any frame without a usable press clears the press, so the next press launches a
				// new jump if any remain.
				pressTimer = 0f;
				releaseTimer = Time.time;
				pressKey = "none";
			}
			CheckSide();
		}
	
		if (myRigidbody.velocity.y < 0.1f) {
			CheckGround();
		}

		// Unlike jumpCharge, inAir stays true after a bounce, so the animation keeps easing toward
		// 1.
		if (!inAir) { jumping = 0.0f;} 
		else { jumping += (1 - jumping) * Time.deltaTime * 5f; }
       	if (animator) {
            animator.SetFloat("jumping", jumping);
        }
		lastYvel = myRigidbody.velocity.y;
	}

	void ElvoniaReset () {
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
		// Thresholds: below level 2 only single right jumps; 2 unlocks left, 4 a double jump, 10
		// hold damping, 15 a triple jump.
		if (canUpgrade) {
			maxJumps = 1;
			leftJump = false;
			pressHold = false;
			if (elvoniaTools.level >= 2) {leftJump = true;}
			if (elvoniaTools.level >= 4) {maxJumps = 2;}
			if (elvoniaTools.level >= 10) {pressHold = true;}
			if (elvoniaTools.level >= 15) {maxJumps = 3;}
		}
	}

	void CheckSide() {
		if (inAir) {
			float dir = -1;
			if (facingRight) {dir = 1;}
			bool hit = false;

			//Check side below middle
			startPoint = transform.position + new Vector3(0, -.4f, 0);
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
		RaycastHit2D hit = Physics2D.Linecast(startPoint, endPoint, (int)myLayerMask);
		inAir = true;
		if (hit) {
			Grounded();
		} else {

			//Check ground below middle
			startPoint = transform.position + new Vector3(0, 0, 0);
			endPoint = startPoint + new Vector3(0, -.6f, 0);
			Debug.DrawLine(startPoint, endPoint, Color.yellow);
			hit = Physics2D.Linecast(startPoint, endPoint, (int)myLayerMask);
			if (hit) {
				Grounded();
			} else {

				//Check ground below right
				startPoint = transform.position + new Vector3(0.2f, 0, 0);
				endPoint = startPoint + new Vector3(0, -.6f, 0);
				Debug.DrawLine(startPoint, endPoint, Color.green);
				hit = Physics2D.Linecast(startPoint, endPoint, (int)myLayerMask);
				if (hit) {
					Grounded();
				} 
			}
		}
	}

	/// <summary>
	/// Landing also sets the multiplier to 0, so a chain of bounces ends on touching ground.
	/// </summary>
	void Grounded () {
		pressTimer = 0f;
		inAir = false;
		jumpCharge = 0;
		elvoniaTools.SetMultiplier(0);
	}

	void Bounce() {
		jumpCharge = 0;
		// pressKey "Right" and a live pressTimer make a held right count as the same press, so it
		// cannot launch a new jump until released; with the count at 0 it does not damp either.
		elvoniaTools.SetMultiplier(elvoniaTools.multiplier + 1);
		inAir = true;
		jumping = 1.0f;
		pressTimer = Time.time;
		releaseTimer = 0;
		pressKey = "Right";
		mySpeed = startSpeed;
		myRigidbody.velocity = new Vector2(myRigidbody.velocity.x, Mathf.Abs(lastYvel));
		if (bounceSound) {
			elvoniaTools.PlaySound(bounceSound);
		}
	}

	void Jump() {
		// Launches at full jump speed if jumps remain, without the press timing that JumpCheck
		// keeps.
		if (jumpCharge >= maxJumps) { return;}
		inAir = true;
		myRigidbody.velocity = new Vector2(myRigidbody.velocity.x, mySpeed * myJumpMultiplier);
		jumpCharge++;
		if (jumpSound) {
			elvoniaTools.PlaySound(jumpSound);
		}
	}

	void JumpReset() {
		CancelInvoke("JumpReset");
		canJump = true;
	}
}
