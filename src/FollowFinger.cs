/*
 * Each frame, moves this object to the point where a ray from the main camera through the mouse
 * position meets the z = 0 plane.
 */
using UnityEngine;

public class FollowFinger : MonoBehaviour {
	
	//Follow X and Y
	private Plane collidePlane;
	
	void Start () {
		collidePlane = new Plane(new Vector3(0, 0, 1), new Vector3(0, 0, 0));
		
	}
	
	void Update () {
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
    	float rayDist;
    	if (collidePlane.Raycast(ray, out rayDist)) {
			transform.position = ray.GetPoint(rayDist);
		}
	}
}
