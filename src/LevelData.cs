/*
 * Sets up a scene: with no shared tools object it loads the scene named gameName plus "Splash" and
 * stops; otherwise it sets the camera background and starting clock, then starts music half a
 * second later.
 */
using UnityEngine;

public class LevelData : MonoBehaviour {
	public string gameName;
	public Color backgroundColor;
	public AudioClip music;
	public AudioClip background;
	ElvoniaTools elvoniaTools;
	public int clock = 60;


	void Awake () {
		elvoniaTools = FindObjectOfType(typeof (ElvoniaTools)) as ElvoniaTools;
    	if (elvoniaTools == null) {
    		Application.LoadLevel(gameName + "Splash");
    		return;
    	}
		Camera.main.backgroundColor = backgroundColor;
		elvoniaTools.clockStart = clock;
		// StartMusic runs 0.5 s later, and plays each clip only if one is assigned.
		Invoke("StartMusic", .5f);
	}

	void StartMusic () {
		if (music) {
			elvoniaTools.PlayMusic(music);
		}
		if (background) {
			elvoniaTools.PlayBGSound(background);
		}
	}
}
