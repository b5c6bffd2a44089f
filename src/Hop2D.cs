/*
 * Drives a hopping 2D character from the left analog stick: each push past the ±0.3 dead zone
 * launches one jump with a sideways kick, and up to two jumps can chain before ground contact
 * gives them back. Update ignores input unless the shared tools object reports "playing", calls
 * Jump, and probes for ground with three short downward linecasts whenever the body is not rising
 * fast. Jump and Bounce set upward speed and block further jumps until a delayed JumpReset runs a
 * tenth of a second later. The jump count also drives an eased animator value.
 */
using UnityEngine;

public class Hop2D : MonoBehaviour {
	public AudioClip jumpSound;
	public AudioClip bounceSound;
	public float mySpeed = 4.0f;
	public float myJumpMultiplier = 3.0f;
	GameObject playerGO;
	float volume;
	bool canJump = true;
	/// <summary>
	/// Holding the stick yields one hop, not one per frame, because a new jump needs the stick to
	/// return inside the dead zone first.
	/// </summary>
	bool inputReleased = true;
	Rigidbody2D myRigidbody;
	ElvoniaTools elvoniaTools;
	/// <summary>
	/// Counts jumps since the last ground hit; Jump refuses at 2 and CheckGround sets it back to 0.
	/// </summary>
	int jumpCharge;
	Animator animator;
	float jumping;

	void Awake() {
    	elvoniaTools = FindObjectOfType(typeof (ElvoniaTools)) as ElvoniaTools;
    	if (elvoniaTools == null) {
    		Destroy(gameObject);
    	}
		myRigidbody = this.gameObject.GetComponent<Rigidbody2D>();
        animator = GetComponentInChildren<Animator>();
	}

	void Update () {
		if (elvoniaTools.state != "playing") {return;}

		if (eInput.leftJoyX > 0.3 && canJump && inputReleased) {
			// On a third push the sideways speed is left alone, and Jump returns early, but the
			// facing message is still sent.
			if (jumpCharge < 2) {
				myRigidbody.velocity = new Vector2(mySpeed, myRigidbody.velocity.y);
			}
			inputReleased = false;
			Jump();
			BroadcastMessage("FaceRight", SendMessageOptions.DontRequireReceiver);
		}
		if (eInput.leftJoyX < -0.3 && canJump && inputReleased) {
			if (jumpCharge < 2) {
				myRigidbody.velocity = new Vector2(-mySpeed, myRigidbody.velocity.y);
			}
			inputReleased = false;
			Jump();
			BroadcastMessage("FaceLeft", SendMessageOptions.DontRequireReceiver);
		}
		if (eInput.leftJoyX < 0.3 && eInput.leftJoyX > -0.3) {
			inputReleased = true;
		}
		// Ground is probed only when the body is not rising faster than 0.1, so the rays just
		// after takeoff do not clear the jump count while the feet are still near the floor.
		if (myRigidbody.velocity.y < 0.1f) {
			CheckGround();
		}

		if (jumpCharge == 0) { jumping = 0.0f;} 
		else { jumping += (1 - jumping) * Time.deltaTime * 5f; }
       	if (animator) {
            animator.SetFloat("jumping", jumping);
        }
	}

	void CheckGround() {

		//Check ground below left
		Vector3 startPoint = transform.position + new Vector3(-0.2f, 0, 0);
		Vector3 endPoint = startPoint + new Vector3(0, -.6f, 0);
		Debug.DrawLine(startPoint, endPoint, Color.red);
		// Rays run 0.6 units down from three points 0.2 apart and skip the Player layer so the
		// character's own collider never counts as ground; the first hit ends the search.
		RaycastHit2D hit = Physics2D.Linecast(startPoint, endPoint, ~(1 << LayerMask.NameToLayer("Player")));
		if (hit) {jumpCharge = 0;} else {

			//Check ground below middle
			startPoint = transform.position + new Vector3(0, 0, 0);
			endPoint = startPoint + new Vector3(0, -.6f, 0);
			Debug.DrawLine(startPoint, endPoint, Color.yellow);
			hit = Physics2D.Linecast(startPoint, endPoint, ~(1 << LayerMask.NameToLayer("Player")));
			if (hit) {jumpCharge = 0;} else {

				//Check ground below right
				startPoint = transform.position + new Vector3(0.2f, 0, 0);
				endPoint = startPoint + new Vector3(0, -.6f, 0);
				Debug.DrawLine(startPoint, endPoint, Color.green);
				hit = Physics2D.Linecast(startPoint, endPoint, ~(1 << LayerMask.NameToLayer("Player")));
				if (hit) {jumpCharge = 0;} 
			}
		}
	}

	void Bounce() {
		// A bounce clears the jump count, so both jumps are available again after it.
		jumpCharge = 0;
		// Marks input as held so a direction already pushed does not fire a jump the moment the
		// lock lifts.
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
		myRigidbody.velocity = new Vector2(myRigidbody.velocity.x, mySpeed * myJumpMultiplier);
		jumpCharge++;
		canJump = false;
		if (jumpSound) {
			elvoniaTools.PlaySound(jumpSound);
		}
		Invoke("JumpReset", .1f);
	}

	void JumpReset() {
		// Clears any other pending JumpReset, so a second scheduled call cannot run later.
		CancelInvoke("JumpReset");
		canJump = true;
	}
}
