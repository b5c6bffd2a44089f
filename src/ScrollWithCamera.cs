/*
 * Each frame, moves this object along x by the main camera's horizontal movement times
 * scrollMultiplier. It stays within wrapDistance of the camera by jumping to the other side.
 */
using UnityEngine;

public class ScrollWithCamera : MonoBehaviour {

	private Vector3 scrollVector = new Vector2(0,0);
	public float wrapDistance = 20;
	public float scrollMultiplier = 1;
	public bool onlyDuringGame;
	private Vector2 xRange;
	public bool keepMovingAtGameEnd;
	public float startDelayInSeconds;
	
	private ElvoniaTools elvoniaTools;
	private bool delayed;
	
	private Transform scrollCamera;
	private Vector3 lastCameraPos;
	private float startX;
	
	// Use this for initialization
	void Awake () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		if (elvoniaTools == null) {
			// The early return skips the camera setup on an object that is being destroyed.
			Destroy(gameObject);
			return;
		}
		
		scrollCamera = Camera.main.transform;
		lastCameraPos = new Vector3(0.4468975f,1,-10);
	}
	
	void Start() {
		ResetStartX();
	
	}
	void OnEnabled() {
		ResetStartX();
	}
	
	void ResetStartX() {
		startX = transform.position.x;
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
        
        scrollVector = scrollCamera.position - lastCameraPos;
		scrollVector = new Vector3(scrollVector.x,0,0);
        lastCameraPos = scrollCamera.position;
		// A multiplier of 1 keeps pace with the camera, while smaller values lag behind it.
		transform.position += scrollVector * scrollMultiplier;
		
		if (transform.position.x - lastCameraPos.x > wrapDistance) {
			// Moving by twice wrapDistance puts the object on the far side; with wrapDistance 20,
			// an object 21 ahead of the camera ends up 19 behind.
			transform.position = new Vector3(transform.position.x - (wrapDistance*2),transform.position.y,transform.position.z);					
		} else if (transform.position.x - lastCameraPos.x < -wrapDistance) {
			transform.position = new Vector3(transform.position.x + (wrapDistance*2),transform.position.y,transform.position.z);					
		}
	
	}
}
