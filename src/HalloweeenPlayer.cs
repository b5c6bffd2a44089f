/*
 * Player character handler: sorts contacts by tag into pickups, stomps, hits and falls, gated by a
 * string state of ready, blink or dead. A hit costs a life and starts a blinking coroutine during
 * which further hits are ignored; with no lives left, or on a fall, it calls
 * ElvoniaTools.GameOver. Reset and game-over messages restore the start position or spawn an
 * explosion.
 */
using UnityEngine;
using System.Collections;


public class HalloweeenPlayer : MonoBehaviour
{
	Animator animator;
	string state = "ready";
	GameObject playerGO;
	public Transform explodeObject;
	public AudioClip explodeSound;
	public AudioClip scoreSound;
	public AudioClip fallSound;

	Transform lastTrigger;

	CircleCollider2D myCollider;
	ElvoniaTools elvoniaTools;
	
	Vector3 startPos;
	Quaternion startRot;
	float startScale;

	Rigidbody2D myRigidbody;


	void Start()
	{
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		myCollider = GetComponent<CircleCollider2D>();
		animator = GetComponentInChildren<Animator>();
		if (animator) playerGO = animator.gameObject;
		startPos = transform.position;
		// Stored as a magnitude so FaceLeft and FaceRight mirror the sprite by sign alone.
		startScale = Mathf.Abs(playerGO.transform.localScale.x);
		
		myRigidbody = gameObject.GetComponent<Rigidbody2D>();
	}
	
	void LevelWon()
	{
		// Height bonus: y=3 gives 6*2.5=15, times 10 is 150; results are clamped to 50..200, so
		// y=-3 gives 50 and y=7 gives 200.
		int bonus = Mathf.RoundToInt((transform.position.y+3) * 2.5f);
		bonus = Mathf.Clamp(bonus * 10, 50, 200);
		elvoniaTools.ShowScore(bonus, transform.position);
		elvoniaTools.AddScore(bonus);
	}

	void FaceRight() 
	{
		if (playerGO)
		{
			playerGO.transform.localScale = new Vector2(startScale, startScale);
		}
	}

	void FaceLeft() 
	{ 
		if (playerGO)
		{
			playerGO.transform.localScale = new Vector2(-startScale, startScale);
		}
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (state == "dead") return;
		DoCollision(collision.gameObject);
	}

	/// <summary>
	/// Runs every physics step while touching, so damage repeats until the blink state takes over.
	/// </summary>
	void OnCollisionStay2D(Collision2D collision)
	{
		if (state == "dead") return;
		DoCollision(collision.gameObject);
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		if (state == "dead") return;
		DoCollision(collision.gameObject);
	}

	void DoCollision(GameObject collidedGO)
	{
		if (collidedGO.transform.tag == "Pickup")
		{
			collidedGO.BroadcastMessage("Collected", SendMessageOptions.DontRequireReceiver);
			if (animator) animator.SetTrigger("chomp");
		}
		else if (collidedGO.transform.tag == "Damage")
		{
			PlayerAttacked();
		}
		else if (collidedGO.transform.tag == "Enemy")
		{
			// Landing from at least 0.1 above the enemy stomps it and bounces; any other contact
			// is a hit.
			if (transform.position.y >= collidedGO.transform.position.y + 0.1f) 
			{
				collidedGO.BroadcastMessage("Collected", SendMessageOptions.DontRequireReceiver);
				gameObject.BroadcastMessage("Bounce", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				PlayerAttacked();
			}
		}
		else if (collidedGO.transform.tag == "Fall")
		{
			PlayerFall();
		}
	}

	void Chomp()
	{
		elvoniaTools.AddScore(1, scoreSound);
		if (animator) animator.SetTrigger("chomp");
	}
	
	IEnumerator LostLifeCR()
	{
		for (int i=0; i < 20; i++)
		{
			// Delays grow from 0.02 s to 0.1 s: three at 0.02, then 0.03 to 0.09, then ten at 0.1,
			// about 1.5 s in all. An even count of toggles and the final SetActive leave the
			// sprite visible.
			float done = Time.realtimeSinceStartup + Mathf.Clamp(0.01f * i, 0.02f, 0.1f);
			while (Time.realtimeSinceStartup < done) yield return null;
			
			playerGO.SetActive(!playerGO.activeSelf);
		}
		playerGO.SetActive(true);
		
		state = "ready";
	}
	
	void PlayerFall()
	{	
		state = "dead";
		// As a trigger the collider no longer blocks, so the body drops through the level.
		myCollider.isTrigger = true;
		elvoniaTools.GameOver();
	}

	void PlayerAttacked()
	{
		// While blinking a hit costs nothing, however long the contact lasts.
		if (state == "blink") return;
		elvoniaTools.AddLives(-1);
		
		elvoniaTools.multiplier = 0;
		
		// With startLives 0 the player never dies from hits and loses 10 points instead. Survivors
		// get an upward knockback with horizontal velocity reversed.
		if (elvoniaTools.lives > 0 || elvoniaTools.startLives == 0)
		{
			state = "blink";
			myRigidbody.velocity = new Vector2(-myRigidbody.velocity.x, 15);
			if (explodeSound) elvoniaTools.PlaySound(explodeSound);
			elvoniaTools.ShakeCamera(0.5f);
			if (elvoniaTools.startLives == 0) elvoniaTools.AddScore(-10);
			StartCoroutine(LostLifeCR());
		}
		else
		{
			state = "dead";
			myCollider.isTrigger = true;
			myRigidbody.velocity = new Vector2(myRigidbody.velocity.x, 10);
			if (animator) animator.SetTrigger("died");
			if (fallSound) elvoniaTools.PlaySound(fallSound);
			elvoniaTools.ShakeCamera(1f);
			elvoniaTools.PlayMusic();
			elvoniaTools.GameOver();
		}
	}
	
	void ElvoniaReset()
	{
		// Returns to the start position facing right with a solid collider.
		lastTrigger = null;
		transform.position = startPos;
		if (myCollider) myCollider.isTrigger = false;
		FaceRight();
		state = "ready";
	}

	void GameOver()
	{
		if (explodeObject)
		{
			Transform playerExplode = Instantiate(explodeObject, playerGO.transform.position, playerGO.transform.rotation) as Transform;
			// Parented to the player's parent so the explosion stays put as the player moves.
			playerExplode.parent = transform.parent;
			elvoniaTools.PlaySound(explodeSound);
		}
	}
}
