/*
 * Fills a UI label, a sprite name and a text mesh with one game value picked by the data key.
 * OnEnable builds the string from the shared tools object and writes it to whichever of the three
 * components exist; autoUpdate repeats this every frame and RefreshDisplay on demand. Two keys act
 * instead of writing: NewBest hides the object and MusicOn tints the sprite.
 */
using UnityEngine;

public class LabelData : MonoBehaviour {
	public string data;
	public bool autoUpdate = false;
	ElvoniaTools elvoniaTools;
	UILabel myLabel;
	UISprite mySprite;
	TextMesh myTextMesh;
	Color origColor;
	public AudioClip sound;
	public Transform particle;
	public int id = 0;

	void Awake () {
		elvoniaTools = FindObjectOfType(typeof (ElvoniaTools)) as ElvoniaTools;
		myLabel = GetComponent<UILabel>();
		mySprite = GetComponent<UISprite>();
		myTextMesh = GetComponent<TextMesh>();
		if (mySprite) {
			origColor = mySprite.color;
		}
	}

	void Update () {
		if (!autoUpdate) {return;}
		OnEnable();
	}

	void OnEnable () {
		if (!elvoniaTools) {return;}
		string myString = string.Empty;
		switch (data) {

			case "Best":
				// id is 1-based here: id 1 reads best score 0.
				myString = string.Empty + elvoniaTools.GetBestScore(id - 1);
				break;

			case "Copyright":
				myString = "v" + elvoniaTools.version + " (c) 2014 Elvonia.com";
				break;

			case "ScoreLastBest":
				myString = "Last: " + elvoniaTools.score + "\nBest: " + elvoniaTools.GetBestScore();
				break;

			case "PromoDesc":
				myString = string.Empty + PromoControl.offer;
				break;

			case "PromoYes":
				myString = string.Empty + PromoControl.yesString;
				break;

			case "Social":
				myString = elvoniaTools.social + elvoniaTools.socialButton;
				// Falls back to "score" when the two parts join to "none" or to nothing.
				if (myString  == "none" || myString == string.Empty) {
					myString = "score";
				}
				break;

			case "Level":
				myString = "Level " + elvoniaTools.level;
				break;

			case "Cheats":
				myString = string.Empty + (elvoniaTools.cheatsOn ? "on" : "off");
				break;

			case "Score":
				myString = string.Empty + elvoniaTools.score;
				break;

			case "Multiplier":
				// A multiplier of 0 or 1 shows blank text; 3 shows "x3".
				if (elvoniaTools.multiplier <= 1) {
					myString = string.Empty;
				} else {
					myString = "x" + elvoniaTools.multiplier;
				}
				break;

			case "NewBest":
				if (!elvoniaTools.newTopScore) {
					gameObject.SetActive(false);
				}
				// Returns before the write step, so the shown text is left as it was.
				return;
				
			case "MusicOn":
				if (elvoniaTools.musicVolume == 1) {
					if (mySprite) {
						// Subtracts 1 from alpha, so an opaque sprite turns transparent when
						// volume is exactly 1; any other volume restores the saved colour.
						mySprite.color = origColor - (new Color(0, 0, 0, 1));
					}
				} else {
					if (mySprite) {
						mySprite.color = origColor;
					}
				}
				return;

			case "Coins":
				myString = string.Empty + elvoniaTools.currency;
				break;

			case "Street":
				if (elvoniaTools.scoreID == 0) {
					myString = "Creepy St";
				} else if (elvoniaTools.scoreID == 1) {
					myString = "Scary St";
				} else if (elvoniaTools.scoreID == 2) {
					myString = "Eeeek St";
				} else {
					myString = string.Empty;
				}
				break;

			
			// Keeps current content; when both exist the sprite name wins over label text and is
			// then written to every target, including a TextMesh.
			default:
				if (myLabel) {
					myString = myLabel.text;
				}
				if (mySprite) {
					myString = mySprite.spriteName;
				}
				break;

		}
		// Every present target gets the same string, so a sprite here takes a name such as "Level
		// 3".
		if (mySprite) {
			mySprite.spriteName = myString;
		}
		if (myLabel) {
			myLabel.text = myString;
		}
		if (myTextMesh) {
			myTextMesh.text = myString;
		}
	}

	void RefreshDisplay () {
		OnEnable();
	}
}
