/*
 * Player body for the scrolling game. Each frame while the state is "playing", it casts a short
 * line to the right against the Damage layer, and a hit ends the game. If nothing is hit, it casts
 * two short lines downward against the Ground layer. Touching ground sets the animator's grounded
 * flag, sends ReadyToJump to the children and sends Activated to the object that was hit.
 * Collisions are sorted by tag into landing, damage and falling, and Score triggers add one point.
 * ElvoniaReset and GameOver are message receivers that restore the player or take it out of play.
 */
using UnityEngine;

public class CyberpunkPlayer : MonoBehaviour {
	private Animator animator;
	
	public Transform explodeObject;
	
	public BoxCollider2D myCollider;
	
	public AudioClip damageSound;
	public AudioClip fallSound;
	public AudioClip scoreSound;
	
	private GameObject playerGO;
	
	
	/// <summary>
	/// The last Score trigger counted. ElvoniaReset clears it.
	/// </summary>
	private Transform lastTrigger;
	
	private ElvoniaTools elvoniaTools;
	private Vector3 startPos;
	private Quaternion startRot;
	
	// Use this for initialization
	void Start () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		
		myCollider = GetComponent<BoxCollider2D>();
		
		animator = GetComponentInChildren<Animator>();
		if(animator)
		{
			playerGO = animator.gameObject;
			startPos = playerGO.transform.localPosition;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(elvoniaTools.state != "playing") return;
		
		// The line starts 0.2 below the origin and runs one unit to the right.
		Vector3 topRay = transform.position + new Vector3(0f, -0.2f, 0f);
		Vector3 bottomRay = topRay + new Vector3(1f, 0f, 0f);
		
		Debug.DrawLine(topRay, bottomRay, Color.white);
		
		// 1 shifted by the layer index makes a mask that holds only the Damage layer.
		bool hitObstacle = Physics2D.Linecast(topRay, bottomRay, 1 << LayerMask.NameToLayer("Damage"));
		if(hitObstacle)
		{
			elvoniaTools.GameOver();
			elvoniaTools.PlaySound(damageSound);
			elvoniaTools.ShakeCamera(1f);
		}
		else
		{
			//Ground check #1		
			topRay = transform.position + new Vector3(-0.3f, 0f, 0f);
			bottomRay = topRay + new Vector3(0f, -0.5f, 0f);
			
			Debug.DrawLine(topRay, bottomRay, Color.white);
			
			RaycastHit2D hitGround = Physics2D.Linecast(topRay, bottomRay, 1 << LayerMask.NameToLayer("Ground"));
			if(hitGround)
			{
				Grounded();
				
				//Set the platform or whatever the ground is to "Activated"
				hitGround.transform.gameObject.BroadcastMessage("Activated", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				//Ground check #2	
				topRay = transform.position + new Vector3(0f, 0f, 0f);
				bottomRay = topRay + new Vector3(0f, -0.5f, 0f);
				
				Debug.DrawLine(topRay, bottomRay, Color.yellow);
				
				hitGround = Physics2D.Linecast(topRay, bottomRay, 1 << LayerMask.NameToLayer("Ground"));
				if(hitGround)
				{
					Grounded();
					
					//Set the platform or whatever the ground is to "Activated"
					hitGround.transform.gameObject.BroadcastMessage("Activated", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		if(collision.transform.tag == "Ground")
		{			
			if(animator)
			{
				animator.SetBool("grounded", true);
			}
		}
		else if(collision.transform.tag == "Damage")
		{
			elvoniaTools.PlaySound(damageSound);
			elvoniaTools.ShakeCamera(1f);			
			elvoniaTools.GameOver();
		}
		else if(collision.transform.tag == "Fall")
		{
			elvoniaTools.PlaySound(fallSound);
			elvoniaTools.GameOver();
		}
	}
	
	void OnCollisionExit2D(Collision2D collision)
	{
		// Any collision ending, even one with a non-ground object, clears the grounded flag until
		// a probe or a Ground collision sets it again.
		if(animator)
		{
			animator.SetBool("grounded", false);
		}
	}	
	
	void OnTriggerEnter2D(Collider2D collision)
	{
		// The same score trigger is counted once, even if entered again before ElvoniaReset
		// clears it.
		if(lastTrigger == collision.transform) return;
		
		if(collision.transform.tag == "Score")
		{
			elvoniaTools.AddScore(1f, scoreSound);
			lastTrigger = collision.transform;
		}
	}
	
	private void Grounded()
	{
		if(animator)
		{
			animator.SetBool("grounded", true);
		}
		// Children that handle ReadyToJump are told on every grounded frame, not only on landing.
		gameObject.BroadcastMessage("ReadyToJump", SendMessageOptions.DontRequireReceiver);
	}
	
	private void ElvoniaReset()
	{
		lastTrigger = null;
		myCollider.isTrigger = false;
		// startPos is set only when an Animator child was found, so the position is restored only
		// in that case.
		if(playerGO) playerGO.transform.localPosition = startPos;
	}
	
	private void GameOver()
	{
		if(explodeObject)
		{
			// The explosion is parented to the player, and the visual child is moved to x =
			// -100000 instead of being disabled. ElvoniaReset brings it back.
			Transform thisExplode = Instantiate(explodeObject,  playerGO.transform.position, playerGO.transform.rotation) as Transform;
			thisExplode.parent = transform;
			
			playerGO.transform.position = new Vector3(-100000, 0, 0);
		}
		else
		{
			// Without an explosion prefab the collider becomes a trigger so the player drops
			// through the level; ElvoniaReset turns it back.
			myCollider.isTrigger = true;
		}
	}
}
