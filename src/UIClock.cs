/*
 * On enable, shows the ElvoniaTools clock value in the label, or deactivates this object when
 * clockStart is zero; UpdateLabel sets any given text.
 */
using UnityEngine;

public class UIClock : MonoBehaviour {

	private ElvoniaTools elvoniaTools;
	private UILabel myLabel;
	
	void Awake () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		myLabel = GetComponent<UILabel>();
	}
	
	void UpdateLabel (string newText) {
		if (myLabel) {
			myLabel.text = newText;
		}
	}
	
	void OnEnable() {
		
		if (!elvoniaTools) return;
		
		if (elvoniaTools.clockStart == 0) {
			gameObject.SetActive(false);
		}
		else {
			if (myLabel) {
				myLabel.text = "" + elvoniaTools.clock;
			}
		}
	}
}
