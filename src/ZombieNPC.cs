/*
 * Drives a walking enemy that slides sideways at its own speed, turns around when a linecast ahead
 * finds an obstacle, and dies when it touches the player. Awake records speed, scale and rotation
 * so ElvoniaReset, broadcast at a new game, can restore them. OnEnable schedules CheckForCollision
 * every half second, and SpeedChange keeps the sprite facing the way speed points. On player
 * contact it sends Chomp and runs DieCR, which throws the body upward.
 */
using UnityEngine;
using System.Collections;

public class ZombieNPC : MonoBehaviour {
	private Animator animator;
	
	public Transform explodeObject;
	public AudioClip explodeSound;
	public AudioClip scoreSound;
	
	private GameObject playerGO;
	private BoxCollider2D myCollider;
	private Transform lastTrigger;
	
	private ElvoniaTools elvoniaTools;
	
	private Vector3 startPos;
	private Quaternion startRot;
	
	/// <summary>
	/// Units per second along x; the sign sets direction, so -1 walks toward negative x.
	/// </summary>
	public float speed = -1;
	private float startSpeed;
	
	private float startScale;
	
	private string state = "ready";

	void Awake () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		
		myCollider = GetComponent<BoxCollider2D>();
	
		animator = GetComponentInChildren<Animator>();
		
		// This is the object the animator is attached to.
		if (animator) playerGO = animator.gameObject;
		
		startSpeed = speed;
		
		// Store the original scale.
		startScale = Mathf.Abs(playerGO.transform.localScale.x);
		
		// Store the original rotation.
		startRot = playerGO.transform.rotation;
		
		SpeedChange(speed);
	}
	
	void Update () {
		// Dead, don't scroll.
		if (state == "dead") return;
		
		// Move along at the current speed.
		transform.position += new Vector3 (speed*Time.deltaTime, 0, 0);
	}
	
	void CheckForCollision () {
		// Dead, don't turn.
		if (state == "dead") return;
		
		// The line starts ahead in the direction of travel; with speed -1 it runs from (-0.75,
		// 0.2) to (-2.25, 0.4) relative to the enemy, and the mask skips the Player layer.
		Vector3 lineStart = transform.position+new Vector3(Mathf.Sign(speed)*.75f,.2f,0);
		Vector3 lineEnd = lineStart+new Vector3(Mathf.Sign(speed)*1.5f,.2f,0);
		
		Debug.DrawLine(lineStart, lineEnd, Color.white);
		
		bool center = Physics2D.Linecast(lineStart, lineEnd, ~(1 << LayerMask.NameToLayer("Player")));		
		
		if (center) {
			// Any hit reverses direction, which also flips the sprite.
			SpeedChange(-speed);
		}
	}
	
	void SpeedChange (float newSpeed) {
		speed = newSpeed;
		
		// Face the direction of travel.
		if (speed==0) {
			if (animator) animator.SetBool("stopped", true);
		} else if (speed>0) {
			playerGO.transform.localScale = new Vector2(startScale, startScale);
			
			if (animator) animator.SetBool("stopped", false);
		} else {
			playerGO.transform.localScale = new Vector2(-startScale, startScale);
			
			if (animator) animator.SetBool("stopped", false);
		}		
	}
	
	void OnCollisionEnter2D (Collision2D collision ) {
		if (collision.transform.tag == "Ground") {
			if (animator) animator.SetBool("grounded", true);
		} else if (collision.transform.tag == "Player") {
			collision.gameObject.BroadcastMessage("Chomp", SendMessageOptions.DontRequireReceiver);
			
			// Fire the guy into the air.
			StartCoroutine("DieCR");
		}
	}	
	
	IEnumerator DieCR () {
		// Guard so repeated player contacts kill only once; becoming a kinematic trigger stops
		// further collisions during the pause.
		if (state != "dead") {
			state = "dead";
			myCollider.isTrigger = true;
			rigidbody2D.isKinematic = true;
			
			// Wait a moment.
			var done = Time.realtimeSinceStartup+0.1f;
			while (Time.realtimeSinceStartup<done) yield return null;
			
			Transform newExplode = Instantiate(explodeObject, playerGO.transform.position+new Vector3(0,1,0), playerGO.transform.rotation) as Transform;
			if (animator) animator.SetBool("died", true);
			
			playerGO.transform.localScale = new Vector2(startScale, startScale);
			
			// Physics returns only after the pause, so the force throws the body up and slightly
			// left.
			rigidbody2D.isKinematic = false;
			rigidbody2D.AddForce(new Vector2(-10,600));
		}
	}
	
	// Stop the check.
	void OnDisable () {
		CancelInvoke("CheckForCollision");
	}
	
	void OnEnable () {
		// Repeat the check every 0.5s.
		InvokeRepeating("CheckForCollision", 0.5f, 0.5f);
	}
	
	void ElvoniaReset () {
		lastTrigger = null;
		
		myCollider.isTrigger = false;
		
		state = "ready";
		if (animator) animator.SetBool("died", false);
		
		// Restore the starting rotation.
		playerGO.transform.rotation = startRot;
		
		// Going through SpeedChange restores the facing along with the speed.
		SpeedChange(startSpeed);
	}
}
