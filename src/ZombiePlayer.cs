using UnityEngine;

/// <summary>
/// Player that stays at a fixed x while the world scrolls, scoring on Score triggers and ending the
/// game on Damage contacts.
/// </summary>
public class ZombiePlayer : MonoBehaviour {
	private Animator animator;
	
	public Transform explodeObject;
	public AudioClip explodeSound;
	public AudioClip scoreSound;
	
	private GameObject playerGO;
	/// <summary>
	/// The last object touched, so repeated contact events from the same object count only once.
	/// </summary>
	private Transform lastTrigger;
	
	private ElvoniaTools elvoniaTools;
	
	private Vector3 startPos;
	private Quaternion startRot;
	
	void Start () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
	
		animator = GetComponentInChildren<Animator>();
		
		// This is the object the animator is attached to.
		if (animator) playerGO = animator.gameObject;
				
		// Save starting position.
		startPos = transform.position;
	}
	
	void Update () {
		CheckForGround();
		
		// We're not playing, so don't worry about us :]
		if (elvoniaTools.state != "playing") return;
		
		// Keep player from scrolling.
		transform.position = new Vector3 (startPos.x, transform.position.y, transform.position.z);
	}
	
	// Player has ran into something harmful.
	void OnCollisionEnter2D (Collision2D collision ) {
		// Collisions and triggers share this field, so touching the same object again in a row is
		// ignored whichever way it comes in.
		if (lastTrigger == collision.transform) return;
	
		lastTrigger = collision.transform;
		
		// Did we run into damager.
		if (collision.transform.tag == "Damage") {
			// Game Over!
			elvoniaTools.GameOver ();
		}
	}
	
	// Got a point?
	void OnTriggerEnter2D (Collider2D collision) {
		if (lastTrigger == collision.transform) return;
	
		lastTrigger = collision.transform;
		
		// Touched a point object.
		if (collision.transform.tag == "Score") {
			// Add score.
			AddScore(collision.transform);
		}
	}
	
	/// <summary>
	/// Called by broadcast from an NPC that touches the player; worth one point.
	/// </summary>
	void Chomp () {
		elvoniaTools.AddScore(1, scoreSound);

		if (animator) animator.SetTrigger("chomp"); 
	}
	
	void AddScore (Transform thisTransform) {
		elvoniaTools.AddScore(1, scoreSound);
		
		lastTrigger = thisTransform;
	}

	// Check if our player is on the ground or not.
	void CheckForGround () {
		Vector3 lineStart = transform.position+new Vector3(0,0,0);
		Vector3 lineEnd = lineStart+new Vector3(0,-0.45f,0);
		
		Debug.DrawLine(lineStart, lineEnd, Color.white);
		
		// Casts 0.45 units straight down against the Ground layer only.
		bool grounded = Physics2D.Linecast(lineStart, lineEnd, 1 << LayerMask.NameToLayer("Ground"));
		
		if (grounded) {
			if (animator) animator.SetBool("grounded", true);
		} else {
			if (animator) animator.SetBool("grounded", false);
		}
	}
	
	void ElvoniaReset () {
		// Cleared on reset so the first object touched in the new game is not skipped.
		lastTrigger = null;
	}
	
	// Game is over, play some effects.
	void GameOver () {
		if (explodeObject) {
			// Needs an animator child, since playerGO is set only when one is found.
			Transform newExplode = Instantiate(explodeObject, playerGO.transform.position, playerGO.transform.rotation) as Transform;
			newExplode.parent = transform.parent;
		
			// Moves the player far off screen rather than disabling it, so it still gets Update
			// and reset messages.
			transform.position = new Vector3 (-100000,0,0);
			
			elvoniaTools.PlaySound(explodeSound); 
		}
	}
}
