/*
 * Swaps a start object for an activated object the first time the player touches this piece during
 * play, and adds one point with a sound. ElvoniaReset restores the start object and clears done so
 * the piece can score again.
 */
using UnityEngine;

public class ActivatedByPlayer : MonoBehaviour
{
	public GameObject startObject;
	public GameObject activatedObject;
	public AudioClip scoreSound;
	private Transform lastTrigger;
	private ElvoniaTools elvoniaTools;
	private GameObject gameControl;
	private bool done;
	public Color changeColor = Color.white;

	// Use this for initialization
	void Start ()
	{
		ElvoniaReset();
		gameControl = GameObject.Find("GameControl");
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
	}
	
	void Activated ()
	{
		if (elvoniaTools.state != "playing") return;
		if (done == true) return;
		
		startObject.SetActive(false);
		activatedObject.SetActive(true);
		// White means no tint, so only a non-white changeColor is broadcast, and only when
		// GameControl was found.
		if ((changeColor != Color.white) && (gameControl))
			gameControl.BroadcastMessage("ChangeColor", changeColor, SendMessageOptions.DontRequireReceiver);

		elvoniaTools.AddScore(1, scoreSound);
		done = true;
	}
	
	void ElvoniaReset ()
	{
		done = false;
		startObject.SetActive(true);
		activatedObject.SetActive(false);
	}
}
