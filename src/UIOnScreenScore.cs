/*
 * Shows a score text that drifts upward, then after half a second fades it out in 100 steps and
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

public class UIOnScreenScore : MonoBehaviour {

	public TextMesh myTextMesh;
	private Color origColor;
	
	void ChangeScore (string newText) {

		myTextMesh.text = newText;
		origColor = myTextMesh.color;
		
		StartCoroutine("FadeAwayCR");
	}
	
	void Update () {
		transform.position += new Vector3(0, Time.deltaTime * 1.0f, 0);
	}
	
	IEnumerator FadeAwayCR () {
		
		float done = Time.realtimeSinceStartup + 0.5f;
		while (Time.realtimeSinceStartup < done) {
			yield return null;
		}
		
		for(int i=0; i<100; i++) {

			done = Time.realtimeSinceStartup + 0.01f;
			while (Time.realtimeSinceStartup < done) {
				yield return null;
			}
			
			// Alpha is reduced by i/100 from the starting colour, so the last step removes 0.99.
			// Steps are at least 0.01 seconds of real time apart.
			myTextMesh.color = origColor - new Color(0, 0, 0, i/100.0f);
		}	
		Destroy(gameObject);
	}
}
