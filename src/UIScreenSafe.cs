/*
 * On devices whose model string contains the checked text, shrinks this camera's viewport to the
 * central 90 percent, leaving 5 percent on every side.
 */
using UnityEngine;

public class UIScreenSafe : MonoBehaviour
{
	void Awake() 
	{
		bool amazonAlphaTablet = false;
		
			if( SystemInfo.deviceModel.ToLower().IndexOf("amazon aftb") != -1 ) {
				amazonAlphaTablet = true;
			}
		
		if( amazonAlphaTablet ) {
			Camera camera = gameObject.GetComponent<Camera>();
			if( camera != null ) {
				camera.rect = new Rect(0.05f, 0.05f, 0.9f, 0.9f);
			}
		}
	}
}
