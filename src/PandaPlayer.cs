/*
 * Drives the player during play. Each frame it casts a short line forward to find Damage and lines
 * downward to find Ground, sets the animator's grounded flag, and pins x to the start position. A
 * Damage hit, or a collision tagged Damage or Fall, ends the game through ElvoniaTools. Score
 * triggers add one point per trigger object. On GameOver the sprite is replaced by an explosion,
 * or the collider becomes a trigger, and ElvoniaReset undoes both.
 */
using UnityEngine;

public class PandaPlayer : MonoBehaviour
{
	private Animator animator;
	private GameObject playerGO;
	public Transform explodeObject;
	public CircleCollider2D myCollider;

	private Vector3 startPos;
	private Quaternion startRot;
	private Vector3 spriteStartPos;

	private Transform lastTrigger;
	private ElvoniaTools elvoniaTools;
	
	public AudioClip damageSound;
	public AudioClip fallSound;
	public AudioClip scoreSound;

	// Use this for initialization
	void Start ()
	{
		// No null check here, so the scene needs ElvoniaTools.
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		
		myCollider = GetComponent<CircleCollider2D>();
		animator = (Animator)GetComponentInChildren(typeof(Animator));
		if (animator)
		{
			playerGO = animator.gameObject;
			spriteStartPos = playerGO.transform.localPosition;
		}

		startPos = transform.position;
	}
	
	void Update ()
	{
		if (elvoniaTools.state != "playing") return;

		// The forward line starts 0.2 below center and runs 1 unit right. Any Damage-layer
		// collider on it ends the game.
		Vector3 rayPos = transform.position + new Vector3(0f, -0.2f, 0f);
		
		// direction
		Vector3 rayOffset = rayPos + new Vector3(1f, 0f, 0f);
		Debug.DrawLine (rayPos, rayOffset, Color.white);
		bool hitDamage = Physics2D.Linecast(rayPos, rayOffset, 1 << LayerMask.NameToLayer("Damage"));
		
		if (hitDamage == true)
		{
			elvoniaTools.GameOver();
			elvoniaTools.PlaySound(damageSound);
			elvoniaTools.ShakeCamera(1f);
		}
		else
		{
			// down left check
			rayPos = transform.position + new Vector3(-0.3f, 0f, 0f);
			rayOffset = rayPos + new Vector3(0f, -0.5f, 0f);
			Debug.DrawLine (rayPos, rayOffset, Color.white);
			RaycastHit2D hit = Physics2D.Linecast(rayPos, rayOffset, 1 << LayerMask.NameToLayer("Ground"));
			
			if (hit)
			{
				Grounded();
				hit.transform.gameObject.BroadcastMessage("Activated", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				// down center check
				rayPos = transform.position + new Vector3(0f, 0f, 0f);
				rayOffset = rayPos + new Vector3(0f, -0.5f, 0f);
				Debug.DrawLine (rayPos, rayOffset, Color.yellow);
				hit = Physics2D.Linecast(rayPos, rayOffset, 1 << LayerMask.NameToLayer("Ground"));
					
				if (hit)
				{
					Grounded();
					hit.transform.gameObject.BroadcastMessage("Activated", SendMessageOptions.DontRequireReceiver);
				}
				else Flying();
			}
		}

		// keep the player in the x axis
		transform.position = new Vector3(startPos.x, transform.position.y, transform.position.z);
	}
	
	void OnCollisionEnter2D (Collision2D collision)
	{
		if (collision.transform.tag == "Ground")
		{
			if (animator)
				animator.SetBool("grounded", true);
		}
		else if (collision.transform.tag == "Damage")
		{
			elvoniaTools.PlaySound(damageSound);
			elvoniaTools.ShakeCamera(1f);			
			elvoniaTools.GameOver();
		}
		else if (collision.transform.tag == "Fall")
		{
			elvoniaTools.PlaySound(fallSound);
			elvoniaTools.GameOver();
		}
	}

	void OnTriggerEnter2D (Collider2D collision)
	{
		// Skips re-entering the same trigger, so one score object scores only once until another
		// is recorded or ElvoniaReset clears it.
		if (lastTrigger == collision.transform) return;

		if (collision.transform.tag == "Score")
		{
			elvoniaTools.AddScore(1, scoreSound);
			lastTrigger = collision.transform;
		}
	}
	
	void Flying ()
	{		
		if (animator)
			animator.SetBool("grounded", false);
	}
	
	void Grounded ()
	{
		if (animator)
			animator.SetBool("grounded", true);

		// ReadyToJump reaches this object and its children on every grounded frame.
		gameObject.BroadcastMessage("ReadyToJump", SendMessageOptions.DontRequireReceiver);
	}
	
	void ElvoniaReset ()
	{
		lastTrigger = null;
		// Undoes the trigger fallback from GameOver so the body collides again.
		myCollider.isTrigger = false;
		if (playerGO) playerGO.transform.localPosition = spriteStartPos;
	}
	
	void GameOver ()
	{
		if (explodeObject)
		{
			Transform thisExplode = Instantiate(explodeObject, playerGO.transform.position, playerGO.transform.rotation) as Transform;
			// Parented to the player so the debris moves with it.
			thisExplode.parent = transform;
			// Moves the sprite far off screen to hide it, since it is not disabled; ElvoniaReset brings
			// it back.
			playerGO.transform.position = new Vector3(-100000f, 0f, 0f);
		}
		else myCollider.isTrigger = true;
	}
}
