/*
 * Lets a 2D rigidbody simulate only while the shared state is "playing" or "gameOver", and holds
 * it kinematic in every other state.
 */
using UnityEngine;

/// <summary>
/// Requires a ElvoniaTools and a Rigidbody2D.
/// </summary>
public class GravityToggle : MonoBehaviour
{
	private Rigidbody2D myRigidbody;
	private ElvoniaTools elvoniaTools;
	
	void Awake()
	{
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		
		myRigidbody = gameObject.GetComponent<Rigidbody2D>();
	}
	
	void Update()
	{
		if (elvoniaTools.state == "playing" || elvoniaTools.state == "gameOver")
		{
			myRigidbody.isKinematic = false;
		}
		else
		{
			myRigidbody.isKinematic = true;
		}
	}
}
