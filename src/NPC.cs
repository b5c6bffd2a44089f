/*
 * Drives a walking enemy that moves at constant horizontal speed. It turns at walls, at ledges
 * when neverFall is set, and at the edge of its patrol range, flipping its visual child to face
 * its direction. Each Collected call scores, and the last hit plays a death jump. ElvoniaReset
 * restores its state and restarts the periodic collision checks that OnEnable also starts.
 */
using UnityEngine;
using System.Collections;

public class NPC : MonoBehaviour {
	
	private GameObject playerGO;
	private Animator animator;
	public bool showDebug;
	public float speed = -1;
	public float range;
	public bool neverFall;
	public int hitsToDie = 1;
	public int score = 10;
	public Transform hitObject;
	public AudioClip hitSound;
	public Transform dieObject;
	public AudioClip dieSound;
	
	private BoxCollider2D myCollider;
	private ElvoniaTools elvoniaTools;
	
	private string state = "ready";
	
	private Vector3 startPos;
	private Quaternion startRot;
	private float startSpeed;
	private float startScale;
	private float startX;

	private Rigidbody2D myRigidbody;
	
	private int hits;
	private LayerMask myLayerMask;
	
	private bool hitWait;
	

	// Use this for initialization
	void Awake () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		
		myCollider = GetComponent<BoxCollider2D>();
		myRigidbody = gameObject.GetComponent<Rigidbody2D>();
		myCollider.isTrigger = false;
		myRigidbody.isKinematic = false;
		myRigidbody.fixedAngle = true;
		
		animator = GetComponentInChildren<Animator>();
		
		if (animator) {
			// The object holding the first Animator found in the children is the visual that is
			// flipped, rotated and scaled.
			playerGO = animator.gameObject;
		}
		
		startSpeed = speed;
		startScale = Mathf.Abs(playerGO.transform.localScale.x);
		startRot = playerGO.transform.rotation;
		
		SpeedChange(speed);
		startX = transform.position.x;
		
		
		// This mask covers every layer except Player, so the wall and ground casts ignore the
		// player.
		myLayerMask =  ~(1 << LayerMask.NameToLayer("Player"));
		
		if (!hitObject) {
			hitObject = dieObject;
		}
		
		if (!hitSound) {
			hitSound = dieSound;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (state == "dead") {
			return;
		}
		
		if (range != 0) {
			// This is the signed distance walked past startX in the facing direction. For example,
			// with startX 0, range 3 and speed 2, the NPC turns once x passes 3; with speed -2 it
			// turns below -3, so it patrols ±range.
			if (range - ((transform.position.x - startX) * Mathf.Sign(speed)) < 0) {
				SpeedChange(-1 * speed);
			}
		}
	
	}
	
	
	
	void CheckForCollision() {
		if (myRigidbody.velocity.y < -0.01f) {
			return;
		}
		if (startSpeed == 0) {
			return;
		}
		
		if (showDebug) {
			print("Check collision: " + myRigidbody.velocity.x);
		}
		
		// A speed magnitude that differs from the starting one means it was pushed or stopped, so
		// it resumes full speed in whichever direction it is now moving.
		if (Mathf.Abs(myRigidbody.velocity.x) != Mathf.Abs(startSpeed)) {
			if (showDebug) {
				//push by an object, change direction understand different speed
				print("Got pushed!!!: " + myRigidbody.velocity.x + " " + startSpeed);
			}
			SpeedChange(Mathf.Sign(myRigidbody.velocity.x)*Mathf.Abs(startSpeed));
		}
		
		Vector3 fwd = transform.position + new Vector3(Mathf.Sign(speed) * 0.7f,0.2f,0);
		Vector3 endFwd = fwd + new Vector3(Mathf.Sign(speed) * 0.25f,0,0);
		Debug.DrawLine(fwd,endFwd,Color.white);
		// The wall check is a 0.25-unit cast that starts 0.7 units ahead and 0.2 units up.
		bool collide = Physics2D.Linecast(fwd, endFwd, myLayerMask);
		if (!collide && neverFall) {
			//check ground ahead
			if (myRigidbody.velocity.y > -0.01f) {
				fwd = transform.position + new Vector3(Mathf.Sign(speed) * 0.6f,0.2f,0);
				endFwd = fwd + new Vector3(0,-1,0);
				Debug.DrawLine(fwd,endFwd,Color.yellow);
				// This casts 1 unit down from just ahead; no hit means a ledge, which counts as a
				// collision and turns the NPC around.
				collide = !Physics2D.Linecast(fwd, endFwd, myLayerMask);
			}
		}
		if (collide) {
			SpeedChange(-speed);	
		}

		
		
	}
	
	void SpeedChange(float newSpeed) {
		speed = newSpeed;
		myRigidbody.velocity = new Vector2(speed, myRigidbody.velocity.y);
		
		if (speed == 0) {
			if (animator) {
				animator.SetBool("stopped",true);
			}
		} else if (speed > 0) {
            // Facing is shown by the sign of the visual's x scale, while its size stays at the
            // absolute scale read in Awake.
            playerGO.transform.localScale = new Vector2(startScale, startScale);
			if (animator) {
				animator.SetBool("stopped",false);
			}
		} else {
			playerGO.transform.localScale = new Vector2(-startScale, startScale);
			if (animator) {
				animator.SetBool("stopped",false);
			}
		}
		
	}
	
	void Collected() {
		// Hits within 0.1 s of the last counted hit are ignored, so one contact cannot count
		// several times.
		if (hitWait == true) return;
		hitWait = true;
		Invoke ("HitWaitEnd",0.1f);
		
		hits++;
		// Both branches award the same score. The final hit uses the death effect and sound and
		// starts DieCR; earlier hits use the hit versions and turn the NPC around.
		if (hits >= hitsToDie) {
			elvoniaTools.ShowScore(score,transform.position);
			elvoniaTools.AddScore(score,dieSound);
			Transform hitParticle = Instantiate(dieObject, playerGO.transform.position + new Vector3(0,1f,0),playerGO.transform.rotation) as Transform;
			StartCoroutine("DieCR");
		} else {
			elvoniaTools.ShowScore(score,transform.position);
			elvoniaTools.AddScore(score,hitSound);
			Transform hitParticle = Instantiate(hitObject, playerGO.transform.position + new Vector3(0,1f,0),playerGO.transform.rotation) as Transform;
			SpeedChange(-speed);
		}
	}
	
	void HitWaitEnd() {
		CancelInvoke("HitWaitEnd");
		hitWait = false;
	}
	
	IEnumerator DieCR() {
		if (state != "dead") {
			CancelInvoke("CheckForCollision");
			state = "dead";

			// With its collider off and the upward force below, the NPC jumps and then passes
			// through the ground instead of landing.
			myCollider.enabled = false;
			
			float done = Time.realtimeSinceStartup + 0.1f;
			while (Time.realtimeSinceStartup < done) {
				yield return null;
			}
			
			if (animator) {
				animator.SetBool("died",true);
			}
			playerGO.transform.localScale = new Vector2(startScale, startScale);
			myRigidbody.AddForce(new Vector2(0,1100));
		}
	}
	
	void OnDisable() {
		CancelInvoke("CheckForCollision");
	}
	
	void OnEnable() {
		if ((startSpeed != 0) || neverFall) {
			CancelInvoke("CheckForCollision");
			InvokeRepeating ("CheckForCollision",0.1f,0.5f);
		}
	}
	
	void ElvoniaReset() {
		
		myCollider.enabled = true;
		// The patrol range is re-centred on wherever the NPC stands at reset.
		startX = transform.position.x;
		hits = 0;
		state = "ready";
		hitWait = false;
		
		if (animator) {
			animator.SetBool("died",false);
		}
		playerGO.transform.rotation = startRot;
		
		SpeedChange(startSpeed);
		
		if ((startSpeed != 0) || neverFall) {
			CancelInvoke("CheckForCollision");
			InvokeRepeating ("CheckForCollision",0.1f,0.5f);
		}
	}

}
