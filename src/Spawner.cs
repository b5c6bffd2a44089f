/*
 * Keeps one inactive pooled instance of each spawnObjects prefab. While the state is "playing", it
 * activates a free instance whenever the scroll distance since the last spawn runs out. The
 * counter drops by scrollSpeed per second, so spacing is measured in scrolled units rather than
 * time. SetScrollSpeed and ElvoniaReset arrive as messages, and a reset deactivates the whole pool
 * and spawns again 0.1 seconds later.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {
	
	public Transform coinObject;
	
	public Transform[] spawnObjects;
	
	public float distanceBetweenObjects = 4.0f;
	public float randomDistanceOffset = 0.0f;
	public int randomHeightOffset = 3;
	

	private int poolSize;
	private GameObject[] poolItems;

	private float showNextCounter = 1000.0f;
	private float scrollSpeed = 0.0f;
	private int hintCounter = 0;
	
	private int counter = 0;
	
	private ElvoniaTools elvoniaTools;
	
	void Start () {
		
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		if (elvoniaTools == null) {Destroy(gameObject);};
		
		poolSize = spawnObjects.Length;
		poolItems = new GameObject[poolSize];

		for(int i=0; i<poolItems.Length; i++) {
			// There is one instance per prefab, parked far off at x = -100000, so each prefab can
			// be on screen at most once at a time.
			Transform tempObject = Instantiate(spawnObjects[i], new Vector3(-100000.0f, 0.0f, 0), Quaternion.identity) as Transform;
			tempObject.parent = transform;
			poolItems[i] = tempObject.gameObject;
			poolItems[i].SetActive(false);
		}
		
		ShowNextObject();
	}

	void Update () {
		
		if (elvoniaTools.state != "playing") {return;}

		showNextCounter -= (scrollSpeed * Time.deltaTime);
			
		if (showNextCounter <= 0.0f) {
			ShowNextObject();
		}
	}
	
	void ShowNextObject () {
		// The search starts at a random index and steps forward with wraparound to the first
		// inactive item. If every item is active, no spawn happens and the counter stays at or
		// below zero, so the next playing frame tries again.
		int randomObject = Random.Range(0, poolSize);
		
		GameObject myItem = null;
		for(int i=0; i<poolItems.Length; i++) {
			if (poolItems[randomObject].activeSelf == false) {
				myItem = poolItems[randomObject];
				break;
			}
			else {
				randomObject++;
				if (randomObject >= poolSize) randomObject = 0;
			}
		}

		if (myItem) {
			myItem.SetActive(true);
			// Reset runs before the move and the offset after it, so receivers of ElvoniaOffset
			// see the spawn position.
			myItem.BroadcastMessage("ElvoniaReset", SendMessageOptions.DontRequireReceiver);
			myItem.transform.position = transform.position;
			myItem.BroadcastMessage("ElvoniaOffset", SendMessageOptions.DontRequireReceiver);
			myItem.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
			// For example, a distanceBetweenObjects of 4 with a randomDistanceOffset of 2 gives a
			// gap of 4 to 6 scrolled units.
			showNextCounter = distanceBetweenObjects + Random.Range(0.0f, randomDistanceOffset);
			
			hintCounter ++;
			// Only the first three spawns ask for a hint; the count is not cleared by
			// ElvoniaReset.
			if (hintCounter <= 3) {
				myItem.BroadcastMessage("ShowHint", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void SetScrollSpeed (float howMuch) {
		scrollSpeed = howMuch;
	}
	
	void ElvoniaReset () {
		for(int i=0; i<poolItems.Length; i++) {
			poolItems[i].SetActive(false);
		}
		counter = 0;
		Invoke("ShowNextObject", 0.1f);
	}
}
