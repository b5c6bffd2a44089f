/*
 * Scrolls this object along x at the speed last set by SetScrollSpeed. It pauses on the title
 * screen when onlyDuringGame is set, and for startDelayInSeconds after ElvoniaStart. Once it moves
 * wrapDistance past its start, it either jumps back by wrapDistance, muting child particles
 * briefly, or deactivates.
 */
using UnityEngine;
using System.Collections;

public class Scroll2D : MonoBehaviour {
	private Vector3 scrollVector = new Vector2(0,0);
	public bool wrap = true;
	public float wrapDistance = 40;
	public float scrollMultiplier = 1;
	public bool onlyDuringGame = true;
	public bool hideWhenDone = true;
	private Vector2 xRange;
	public bool keepMovingAtGameEnd;
	public float startDelayInSeconds;
	
	private ElvoniaTools elvoniaTools;
	private ParticleSystem myParticle;
	
	private bool delayed;

	// Use this for initialization
	void Awake () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		if (elvoniaTools == null) {
			Destroy(gameObject);
		}
		myParticle = GetComponentInChildren<ParticleSystem>();
	}
	
	void Start() {
		// The bounds are set from the start position; for example, start x 10 with distance 40
		// gives -30 to 50.
		xRange = new Vector2(transform.position.x - wrapDistance, transform.position.x + wrapDistance);
	}
	
	void OnEnabled() {
		xRange = new Vector2(transform.position.x - wrapDistance, transform.position.x + wrapDistance);
	}
	
	// Update is called once per frame
	void Update () {
		if (elvoniaTools.state == "title" && onlyDuringGame) {
			return;	
		}
		if (delayed) {
			return;
		}
		transform.position += scrollVector * scrollMultiplier * Time.deltaTime;
		
		if (scrollVector.x < 0) {
			if (transform.position.x < xRange[0]) {
				if (wrap) {
					// Continuing the example, leaving at x -30.2 lands the object at 9.8, near its
					// start.
					transform.position = new Vector3(transform.position.x+wrapDistance,transform.position.y,transform.position.z);
					if (myParticle != null) {
						StartCoroutine("AdjustParticles");
					}
				} else if (hideWhenDone) {
					gameObject.SetActive(false);
				}
			}
		} else if (scrollVector.x > 0) {
			if (transform.position.x > xRange[1]) {
				if (wrap) {
					transform.position = new Vector3(transform.position.x - wrapDistance,transform.position.y,transform.position.z);
					if (myParticle != null) {
						StartCoroutine("AdjustParticles");
					}
				} else if (hideWhenDone) {
					gameObject.SetActive(false);
				}
			}
		}
	
	}
	
	void SetScrollSpeed(float howMuch) {
		// With keepMovingAtGameEnd set, speed changes are ignored once the game is over, so the
		// object keeps its last speed.
		if (keepMovingAtGameEnd && elvoniaTools.state == "gameOver") {
			return;
		}
		// A positive speed scrolls toward lower x.
		scrollVector = new Vector2(-howMuch,0);
	}
	
	void ElvoniaStart() {
		if (startDelayInSeconds > 0) {
			CancelInvoke("RemoveDelay");
			delayed = true;
			Invoke("RemoveDelay",startDelayInSeconds);
		}
	}
	
	void RemoveDelay() {
		delayed = false;
	}
	
	IEnumerator AdjustParticles() {
		// Emission stops for 0.5 s of real time after each jump, then resumes.
		myParticle.enableEmission = false;
		float done = Time.realtimeSinceStartup + 0.5f;
		while (Time.realtimeSinceStartup < done) {
			yield return null;
		}
		myParticle.enableEmission = true;
	}
}
