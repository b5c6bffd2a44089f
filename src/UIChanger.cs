/*
 * Saves the label's text at Awake and restores it on every enable; UpdateLabel can replace the
 * text in between.
 */
using UnityEngine;

public class UIChanger : MonoBehaviour {
	
	public AudioClip sound;
	public Transform particle;

	private UILabel myLabel;
	private string origLabel = (string.Empty);
	
	void Awake () {
		myLabel = GetComponent<UILabel>();
		if (myLabel) {
			origLabel = myLabel.text;
		}
	}

	void UpdateLabel (string newText) {
		if (myLabel) {
			myLabel.text = newText;
		}
	}
	
	void OnEnable() {
		if (myLabel) {
			myLabel.text = origLabel;
		}
	}

	public void ShowExtras () {
	}
}
