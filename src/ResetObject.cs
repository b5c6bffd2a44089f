/*
 * Restores the pose captured in Awake on ElvoniaReset, and on ElvoniaOffset moves the object
 * vertically at random.
 */
using UnityEngine;
using System;

public class ResetObject : MonoBehaviour {
	
	private Vector3 startPos;
	private Quaternion startRot;

	public int randomOffset;
	
	// Use this for initialization
	void Awake () {
		startPos = transform.position;
		startRot = transform.rotation;
	}
	
	void ElvoniaReset() {
		transform.position = startPos;
		transform.rotation = startRot;
		
	}
	void ElvoniaOffset() {
		// Integer Range excludes its maximum, so a randomOffset of 3 gives -3 to 2.
		transform.position += new Vector3(0,UnityEngine.Random.Range(-randomOffset,randomOffset),0);
	}
}
