/*
 * Boosts the body while input is held during play by setting its velocity to boostForce each
 * frame, and fades an attached audio source's volume up while boosting and down otherwise.
 */
using UnityEngine;

public class Boost2D : MonoBehaviour
{
	public Vector2 boostForce = new Vector2(0f, 6f);
	private float volume;
	private Rigidbody2D myRigidbody;
	private ElvoniaTools elvoniaTools;

	void Awake ()
	{
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		if (elvoniaTools == null) Destroy (gameObject);

		myRigidbody = gameObject.GetComponent<Rigidbody2D>();
	}

	// Update is called once per frame
	void Update ()
	{
		if (elvoniaTools.state != "playing")
		{
			volume = 0f;
		}
		else if (eInput.rightPadDown || Input.GetMouseButton(0))
		{
			myRigidbody.velocity = boostForce;
			// The volume rises 10 per second, so it is full after 0.1 s held; on release it falls
			// 20 per second and is silent in 0.05 s.
			volume = Mathf.Clamp(volume + 10f * Time.deltaTime, 0, 1);
			gameObject.BroadcastMessage("BoostParticles", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			volume = Mathf.Clamp(volume - 20f * Time.deltaTime, 0, 1);
		}

		if (audio)
			audio.volume = volume;
	}
}
