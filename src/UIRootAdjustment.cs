/*
 * Each frame, sets the UIRoot manual height to targetHeight in landscape, or scales it by height
 * over width in portrait; for example, 720 on a 1080x1920 screen gives 1280.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
public class UIRootAdjustment : MonoBehaviour {
	private UIRoot mRoot;
	public int targetHeight = 720;
	
	void Awake () { mRoot = GetComponent<UIRoot>(); }
	
	void Update () {
		if ( Screen.width > Screen.height ) {
			// landscape
			mRoot.manualHeight = targetHeight;
		} else {
			// portrait
			mRoot.manualHeight =
				Mathf.RoundToInt(targetHeight *
					((float) Screen.height / (float) Screen.width));
		}
	}

	
}
