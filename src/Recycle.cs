/*
 * Drops this object from its start point again and again, scoring 1 each time it falls past the
 * player's height. Once it falls below the negative of its start height, it goes back to the start
 * with a fresh spin.
 */
using UnityEngine;

public class Recycle : MonoBehaviour {

    private float resetY;
    private Vector3 startPos;
    private Quaternion startRot;
    private ElvoniaTools elvoniaTools;
    private GameObject player;
    public AudioClip scoreSound;
    private string state = "ready";

	// Use this for initialization
	void Start () {
        elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
        player = GameObject.Find("Player");
        startPos = transform.position;
        startRot = transform.rotation;
        // For example, a start y of 6 resets the object once it falls below -6.
        resetY = -startPos.y;
        MoveToStart();
	}
	
	// Update is called once per frame
	void Update () {
        if ( transform.position.y < resetY )MoveToStart();
	    //see we need to score
        if (state != "ready") {
            return;    
        }
        if (transform.position.y < player.transform.position.y) {
            state = "done";
            elvoniaTools.AddScore(1,scoreSound);
        }
	}
	
	void MoveToStart() {
        state = "ready";
        transform.position = startPos;
        transform.rotation = startRot;
	    rigidbody.velocity = Vector3.zero;
	    rigidbody.angularVelocity = new Vector3(0,0,Random.Range(4f,4f));
	    // The spin is always 4 around z, reversed for about half the drops.
	    if (Random.Range(0f,10f) < 5) rigidbody.angularVelocity *= -1;
	}
}
