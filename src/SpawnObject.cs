/*
 * On Awake, creates one copy of objectToSpawn here as this object's sibling; the editor marks the
 * spot red.
 */
using UnityEngine;

public class SpawnObject : MonoBehaviour {
	
	public Transform objectToSpawn;

	void Awake () {
		
		Transform tempType = Instantiate(objectToSpawn, transform.position, Quaternion.identity) as Transform;
		tempType.parent = transform.parent;
	}
	
	//Debug only
	void OnDrawGizmos () {
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position, 0.5f);
	}
}
