using UnityEngine;

public class CheckForPress : MonoBehaviour
{
	private GameObject target;
	// Use this for initialization
	
	void Awake ()
	{
		target = GameObject.Find("GameControl");
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Sends Tap every frame the pad is held; the controller's lockout keeps it from repeating.
		if (eInput.leftPadRight || eInput.leftPadLeft)
		{
			target.BroadcastMessage("ButtonClicked", "Tap", SendMessageOptions.DontRequireReceiver);
		}
	}
}
