/*
 * Sets the sprite width to xp percent of its width at Awake; for example, xp 25 on a 200-pixel
 * sprite gives 50.
 */
using UnityEngine;

public class UIXP : MonoBehaviour {

	private UISprite hudSprite;
	private float maxWidth;
	
	private ElvoniaTools elvoniaTools;
	
	void Awake () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		hudSprite = GetComponent<UISprite>();
		if (hudSprite) {
			maxWidth = hudSprite.width;
		}
		UpdateLabel();
	}
	
	void UpdateLabel () {
		hudSprite.width = Mathf.RoundToInt(elvoniaTools.xp / 100.0f * maxWidth);
	}

	void OnEnable() {
		UpdateLabel();
	}
}
