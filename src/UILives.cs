/*
 * Updates the life sprites 0.1 seconds after each enable, showing one fewer than startLives and
 * colouring them by the lives left.
 */
using UnityEngine;

public class UILives : MonoBehaviour {

	public UISprite[] hudSprites;
	
	private ElvoniaTools elvoniaTools;
	
	public Color colorActive;
	public Color colorInactive;
	
	// Use this for initialization
	void Awake () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
	}
	

	void UpdateLabel () {

		for(int i=0; i<hudSprites.Length; i++) {
			
			// For example, startLives 3 and lives 2 show sprites 0 and 1, with sprite 0 in the
			// active colour and sprite 1 in the inactive one.
			if (i >= elvoniaTools.startLives-1) {
				hudSprites[i].gameObject.SetActive(false);
				continue;
			}
			else {
				
				hudSprites[i].gameObject.SetActive(true);
				
				if (i >= (elvoniaTools.lives)-1) {
					hudSprites[i].color = colorInactive;
				}
				else {
					hudSprites[i].color = colorActive;
				}
				
			}
			
		}
	}
	
	void OnEnable() {
		if (elvoniaTools) {
			Invoke("UpdateLabel", 0.1f);
		}
	}
}
