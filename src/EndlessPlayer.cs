/*
 * Player for the endless game. Every frame, whatever the state, a 0.45-unit downward line against
 * the Ground layer sets the animator's grounded flag. Collisions tagged Damage end the game
 * through ElvoniaTools, and Score triggers add one point. lastTrigger is shared by both handlers,
 * so repeated contact with the same object counts once. ElvoniaReset returns the player to its
 * start position. GameOver leaves an explosion in place and moves the player far away.
 */
using UnityEngine;

public class EndlessPlayer : MonoBehaviour {
	private Animator animator;
	
	public Transform explodeObject;
	
	public AudioClip explodeSound;
	public AudioClip scoreSound;
	
	private GameObject playerGO;
	
	private Transform lastTrigger;
	
	private ElvoniaTools elvoniaTools;
	private Vector3 startPos;
	private Quaternion startRot;
	/// <summary>
	/// The unsigned x scale of the visual child, which lets the facing methods flip it by sign
	/// alone.
	/// </summary>
	private float startScale;
	
	private Rigidbody2D myRigidbody;
	
	
	// Use this for initialization
	void Start () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		
		animator = GetComponentInChildren<Animator>();
		if(animator)
		{
			playerGO = animator.gameObject;
		}
		
		startPos = transform.position;
		// This needs an Animator child, because playerGO is set only from it.
		startScale = Mathf.Abs(playerGO.transform.localScale.x);
		myRigidbody = gameObject.GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
		CheckForGround();
		
		if(elvoniaTools.state != "playing") return;
	}
	
	
	private void FaceRight()
	{
		playerGO.transform.localScale = new Vector2(startScale, startScale);		
	}
	
	private void FaceLeft()
	{
		// For example, a startScale of 2 gives a scale of (-2, 2), which mirrors the sprite
		// horizontally.
		playerGO.transform.localScale = new Vector2(-startScale, startScale);
	}
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		// A second contact with the same object is ignored until another object is touched or
		// ElvoniaReset clears lastTrigger.
		if(lastTrigger == collision.transform) return;		
		lastTrigger = collision.transform;
		
		if(collision.transform.tag == "Damage")
		{
			elvoniaTools.GameOver();
		}
	}
	
	void OnTriggerEnter2D(Collider2D collision)
	{
		if(lastTrigger == collision.transform) return;
		lastTrigger = collision.transform;
		
		if(collision.transform.tag == "Score")
		{
			AddScore(collision.transform);
		}
	}
	
	private void Chomp ()
	{
		elvoniaTools.AddScore(1f, scoreSound);
		
		if (animator) 
		{
			animator.SetTrigger("chomp");
		}
	}
	
	private void AddScore(Transform thisTransform)
	{
		elvoniaTools.AddScore(1f, scoreSound);
		
		// This repeats what OnTriggerEnter2D already stored.
		lastTrigger = thisTransform;
	}
	
	private void CheckForGround()
	{
		//Ground check #2	
		Vector3 topRay = transform.position + new Vector3(0f, 0f, 0f);
		Vector3 bottomRay = topRay + new Vector3(0f, -0.45f, 0f);
		
		Debug.DrawLine(topRay, bottomRay, Color.white);
		
		bool hitGround = Physics2D.Linecast(topRay, bottomRay, 1 << LayerMask.NameToLayer("Ground"));
		
		if(hitGround)
		{
			if(animator)
			{
				animator.SetBool("grounded", true);
			}
		}
		else
		{
			if(animator)
			{
				animator.SetBool("grounded", false);
			}
		}
	}
	
	private void ElvoniaReset()
	{
		lastTrigger = null;
		transform.position = startPos;
	}
	
	private void GameOver()
	{
		if(explodeObject)
		{
			Transform thisExplode = Instantiate(explodeObject,  playerGO.transform.position, playerGO.transform.rotation) as Transform;
			// The explosion is parented to the player's parent, so it stays where it spawned while
			// the player is moved away.
			thisExplode.parent = transform.parent;
			
			transform.position = new Vector3(-100000, 0, 0);
			
			elvoniaTools.PlaySound(explodeSound);
		}		
	}
}
