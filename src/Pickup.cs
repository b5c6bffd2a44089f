/*
 * A collectible that may be hidden at load by chance. When Collected, it awards score and currency
 * once, plays its sound and effect, and can win the level; ElvoniaReset puts it back.
 */
using UnityEngine;

public class Pickup : MonoBehaviour {
	public int score = 10;
	public float chanceOfAppearing = 100;
	public bool winLevel;
	public bool hideWhenCollect = true;
	public int currency;
	
	public AudioClip collectSound;
	public Transform collectObject;
	
	private ElvoniaTools elvoniaTools;
	
	private Animator animator;

	private string state = "ready";
	
	private Vector3 startPos;
	

	// Use this for initialization
	void Awake () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		animator = GetComponentInChildren<Animator>();
		
		startPos = transform.position;
		
		//chance to not appear
		float chance = Random.Range(0f,100f);
		// A chance of 30 keeps it about 30% of the time, and 100 always keeps it, since the roll
		// never exceeds 100.
		if (chance > chanceOfAppearing) {
			gameObject.SetActive(false);
		}
	}
	
	void ElvoniaReset() {
		transform.position = startPos;
		state = "ready";
	}
	
	void Collected() {
		// Repeated Collected calls award nothing until ElvoniaReset sets the state back to ready.
		if (state != "ready") return;
		state = "dead";
		
		elvoniaTools.ShowScore(score,transform.position);
		elvoniaTools.AddScore(score,null);
		elvoniaTools.AddCurrency(currency);
		elvoniaTools.PlaySound(collectSound);
		
		if (collectObject) {
			Transform collectParticle = Instantiate(collectObject, transform.position, transform.rotation) as Transform;
		}
		if (hideWhenCollect) {
			// Moved far below instead of deactivated so ElvoniaReset messages still reach it and
			// can put it back.
			transform.position = startPos - new Vector3(0,10000,0);
		}
		
		if (winLevel) {
			elvoniaTools.LevelWon();
		}
	}
}
