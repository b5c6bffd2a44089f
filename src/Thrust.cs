/*
 * Each physics step pushes the 2D rigidbody with force 10 in the direction of the object's z
 * rotation.
 */
using UnityEngine;

public class Thrust : MonoBehaviour {
	
	void Start () {
	
	}
	
	void FixedUpdate () {
		float rot = (transform.localEulerAngles.z + Random.Range(-0.0f, 0.0f)) * Mathf.Deg2Rad;
		Vector2 thrust = new Vector2( Mathf.Cos(rot), Mathf.Sin(rot));
		rigidbody2D.AddForce(thrust * 10);
	}
}
