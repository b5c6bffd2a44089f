using UnityEngine;

public class SoundAdjustVolume : MonoBehaviour {
	
	private AudioSource myAudio; 
	private ElvoniaTools elvoniaTools;
	
	void Start () {
		// OnEnable runs before Start, so the first enable finds no references; the volume is set
		// here instead.
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		myAudio = GetComponent<AudioSource>();
		OnEnable();
	}
	
	void OnEnable() {
		if (!elvoniaTools || !myAudio) return;
		myAudio.volume = elvoniaTools.musicVolume;
	}

	void RefreshDisplay() {
		OnEnable();
	}
}
