/*
 * Keeps the camera between 0.5 and 1 unit ahead of the followed transform on x, and leaves y and z
 * unchanged.
 */
using UnityEngine;

public class CameraSideScroll : MonoBehaviour
{
	private ElvoniaTools elvoniaTools;
	public Vector4 limits;
	public Transform follow;
	private Vector3 targetPos;

	// Use this for initialization
	void Awake ()
	{
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		targetPos = transform.position;
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		Vector3 diff = transform.position - follow.position;
		if (diff.x < 0.5f)
			targetPos = new Vector3(follow.position.x + 0.5f, transform.position.y, transform.position.z);
		if (diff.x > 1f)
			targetPos = new Vector3(follow.position.x + 1f, transform.position.y, transform.position.z);
		
		// Each physics step covers 5% of the gap, so a 2 unit gap closes by 0.1 on this step.
		transform.position += (targetPos - transform.position) * 0.05f;
	}
}
