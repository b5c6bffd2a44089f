/*
 * While the game is playing, each right-pad down press or left mouse click sets the body to a
 * fixed velocity, plays the jump sound and asks the object and its children to show boost
 * particles.
 */
using UnityEngine;

public class Jump2D : MonoBehaviour {
	public Vector2 jumpForce;
	public AudioClip jumpSound;
	Rigidbody2D myRigidbody;
	ElvoniaTools elvoniaTools;

	void Awake () {
		elvoniaTools = FindObjectOfType(typeof (ElvoniaTools)) as ElvoniaTools;
		myRigidbody = this.gameObject.GetComponent<Rigidbody2D>();
	}

	void Update () {
		if (elvoniaTools.state != "playing") {return;}
		if (eInput.rightPadDown || Input.GetMouseButtonDown(0)) {
			// Velocity is replaced, not added, so every tap gives the same motion however fast the
			// body was falling.
			myRigidbody.velocity = jumpForce;
			elvoniaTools.PlaySound(jumpSound);
			gameObject.BroadcastMessage("BoostParticles", SendMessageOptions.DontRequireReceiver);
		}
	}
}
