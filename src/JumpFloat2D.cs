/*
 * Three-state jump controller: a press in "ready" starts "boosting", which holds boostSpeed every
 * frame until release, and in "falling" a held press sets the slow floatSpeed with the parachute
 * pose and plays the float sound once per hold. Ground collisions re-arm "ready"; contacts tagged
 * anything but Ground or Damage force "falling". ReadyToJump and ElvoniaReset also re-arm, though
 * ReadyToJump leaves a boost in progress alone.
 */
using UnityEngine;

public class JumpFloat2D : MonoBehaviour {
	public Vector2 boostSpeed = new Vector2(0, 10);
	public Vector2 floatSpeed = new Vector2(0, -0.05f);
	public AudioClip floatSound;
	public AudioClip[] jumpSounds;
	Rigidbody2D myRigidbody;
	ElvoniaTools elvoniaTools;
	string state = "ready";
	Animator animator;
	bool playFloatSound = true;


	void Awake () {
		elvoniaTools = FindObjectOfType(typeof (ElvoniaTools)) as ElvoniaTools;
		myRigidbody = this.gameObject.GetComponent<Rigidbody2D>();
        animator = GetComponentInChildren<Animator>();
	}

	void Update () {
		if (elvoniaTools.state != "playing") {return;}
		switch (state) {

			case "ready":
				if (eInput.rightPadDown || Input.GetMouseButton(0)) {
					state = "boosting";
					if (animator) {animator.SetBool("parachute", false);}
					// Range with int bounds excludes the upper one, so every index is valid, but
					// jumpSounds must hold at least one clip.
					elvoniaTools.PlaySound(jumpSounds[UnityEngine.Random.Range(0, jumpSounds.Length)]);
					playFloatSound = true;
				}
				break;

			case "boosting":
				// Set each frame, so gravity does not slow the boost while the press is held.
				myRigidbody.velocity = boostSpeed;
				if (!eInput.rightPadDown && !Input.GetMouseButton(0)) {
					state = "falling";
				}
				break;

			case "falling":
				if (eInput.rightPadDown || Input.GetMouseButton(0)) {
					myRigidbody.velocity = floatSpeed;
					if (animator) {animator.SetBool("parachute", true);}
					if (playFloatSound) {
						if (floatSound) {
							elvoniaTools.PlaySound(floatSound);
						}
						playFloatSound = false;
					}
				} else {
					if (animator) {animator.SetBool("parachute", false);}
					playFloatSound = true;
				}
				break;

		}
	}

	void OnCollisionEnter2D(Collision2D collision){
        if (collision.transform.tag == "Ground") {
        	state = "ready";
        } else
        if (collision.transform.tag != "Damage") {
        	state = "falling";
        }
   	}

   	void ReadyToJump () {
   		if (state == "boosting") {return;}
		state = "ready";
	}

	void ElvoniaReset () {
		state = "ready";
	}
}
