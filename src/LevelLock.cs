using UnityEngine;

public class LevelLock : MonoBehaviour {
	public int startShowing;
	public int stopShowing = 1000;
	private ElvoniaTools elvoniaTools;

	// Use this for initialization
	void Awake () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		if (elvoniaTools) {
			// Visible only while the level is in the half-open range [startShowing, stopShowing);
			// with no ElvoniaTools found it always stays visible.
			if ((elvoniaTools.level < startShowing) || (elvoniaTools.level >= stopShowing)) {
				gameObject.SetActive(false);
			}
		}
	
	}
}
