/*
 * Resets a debris piece to the local pose it had on creation, clears its velocity and pushes it
 * with a random upward force and a fixed spin. It runs once, from Awake.
 */
using UnityEngine;

public class Explode : MonoBehaviour
{
	private Vector3 initPos;
	private Quaternion initRot;
	private Rigidbody2D myRigidbody;

	void Awake ()
	{
		initPos = transform.localPosition;
		initRot = transform.localRotation;
		myRigidbody = gameObject.GetComponent<Rigidbody2D>();
		
		ExplodeNow();
	}
	
	void OnEnable ()
	{
	}
	
	void ExplodeNow ()
	{
		transform.localPosition = initPos;
		transform.localRotation = initRot;
		myRigidbody.velocity = new Vector2(0f, 0f);
		myRigidbody.AddForce(new Vector2((float)Random.Range(-10, 30), (float)Random.Range(20, 60)));
		myRigidbody.AddTorque(-300f);
	}
}
