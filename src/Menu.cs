/*
 * Runs a menu system in which every child not tagged Overlay is a menu found by name, with one
 * current at a time. Showing a menu hides the current one, activates the new menu's whole
 * hierarchy and plays its tweens forward. Hiding plays group 0 backward and deactivates the menu a
 * second later. All waits use real time, so they still run when the time scale is zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Menu : MonoBehaviour {

	[HideInInspector]
	public List<Transform> menus;
	
	/// <summary>
	/// Holds the menu now shown, or "none" after a request for a name that has no matching child.
	/// </summary>
	private string currentMenu = string.Empty;
	private string returnMenu = string.Empty;
	private bool ready = true;
    private ElvoniaTools elvoniaTools;
	
	// Use this for initialization
	void Start () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		// Overlays stay active and are kept out of the menu list, so switching menus never hides
		// them.
		foreach (Transform child in transform) {
			if ( child.tag != "Overlay" ) {
				menus.Add(child);	
				if ( child.name == "Black" ) {
					child.gameObject.SetActive(true);
				} else {
                    child.gameObject.SetActive(false);
				}
			} else {
				child.gameObject.SetActive(true);
			}
		}

		StartCoroutine("ShowFirstMenu");
		
	}
	
	IEnumerator ShowFirstMenu() {
		Transform fadeMenu = MenuTransform("Black");
        if (fadeMenu)
        {
            // Black covers the screen for 0.1 s before Splash is requested; if there is no Black
            // child, no first menu is ever shown.
            float done = Time.realtimeSinceStartup + 0.1f;
            while (Time.realtimeSinceStartup < done)
            {
                yield return null;
            }
            fadeMenu.gameObject.SetActive(false);
            ShowMenu("Splash");
        }
	}
	
	public void FadeInOut() {
		StartCoroutine(FadeInOutCR());
	}

    public void ShowPromo()
    {
        if (PromoControl.status == "loaded")
        {
            ShowMenu("Promo");
            PromoControl.PromoDone();
        }
    }

	IEnumerator FadeInOutCR() {

		Transform fadeMenu = MenuTransform("Fade");
		if (fadeMenu) {
			SetActiveRecursivelyLegacy(fadeMenu.gameObject, true);
			ActivateTween(fadeMenu, 0, true);
			
			// The fade plays forward for 0.6 s and backward for 0.3 s, then group 1 is reset and
			// the overlay is hidden, about 0.9 s in all.
			float done = Time.realtimeSinceStartup + 0.6f;
			while (Time.realtimeSinceStartup < done) {
				yield return null;
			}

			ActivateTween(fadeMenu, 0, false);
			
			done = Time.realtimeSinceStartup + 0.3f;
			while (Time.realtimeSinceStartup < done) {
				yield return null;
			}
			ResetTween(fadeMenu, 1);
			fadeMenu.gameObject.SetActive(false);
		}
	}
	
	public void ShowMenuFade(string thisMenu) {
		StartCoroutine(ShowMenuFadeCR(thisMenu));
	}
	
	IEnumerator ShowMenuFadeCR(string thisMenu) {
		Transform tMenu = MenuTransform(thisMenu);
        if (tMenu == null)
        {
            thisMenu = "none";
        }
        else
        {
            //wait for the active gameobject, unless it is the menu already shown
            while (tMenu.gameObject.activeSelf && currentMenu != thisMenu)
            {
                yield return null;
            }
        }
		
		if (currentMenu != thisMenu) {
			Hide(currentMenu);
		}
		
		Transform fadeMenu = MenuTransform("Fade");
		if (fadeMenu) {
			SetActiveRecursivelyLegacy(fadeMenu.gameObject, true);
			ActivateTween(fadeMenu, 0, true);
			
			// The overlay plays forward for 1 s and back for 0.5 s, so the new menu appears about
			// 1.5 s after the wait above.
			float done = Time.realtimeSinceStartup + 1;
			while (Time.realtimeSinceStartup < done) {
				yield return null;
			}

			ActivateTween(fadeMenu, 0, false);
			
			done = Time.realtimeSinceStartup + 0.5f;
			while (Time.realtimeSinceStartup < done) {
				yield return null;
			}
			fadeMenu.gameObject.SetActive(false);
		}

		if (tMenu) {
			SetActiveRecursivelyLegacy(tMenu.gameObject, true);
			ActivateTween(tMenu, 0, true);
			ActivateTween(tMenu, 1, true);
		}
		
		currentMenu = thisMenu;
	}
	public void ShowMenu(string thisMenu) {
        // A request for Start goes to Promo once the promo reports loaded, and PromoControl is
        // told that the promo was shown.
        if (thisMenu == "Start" && PromoControl.status == "loaded")
        {
            thisMenu = "Promo";
            PromoControl.PromoDone();
        } 
        // The coroutine is started and stopped by name because StopCoroutine with a string only
        // stops coroutines that were started with that string. This cancels a show that is still
        // waiting, so the latest request wins.
        StopCoroutine("ShowMenuCR");
		StartCoroutine("ShowMenuCR",thisMenu);
	}
	
	void PauseMenu() {
		returnMenu = currentMenu;
		ShowMenu("Pause");
	}
	
	void QuitMenu() {
		// Keeping returnMenu from becoming Quit stops ReturnMenu from leading back into the Quit
		// menu.
		if ((currentMenu != "Quit") && (returnMenu != "Quit")) {
			returnMenu = currentMenu;
			ShowMenu("Quit");
		}
	}
	
	void ReturnMenu() {
		ShowMenu(returnMenu);	
	}
	
	IEnumerator ShowMenuCR(string thisMenu) {
		Transform tMenu = MenuTransform(thisMenu);
        if (tMenu == null)
        {
            thisMenu = "none";
        }
        else
        {
            //wait for the active gameobject, unless it is the menu already shown
            while (tMenu.gameObject.activeSelf && currentMenu != thisMenu)
            {
                yield return null;
            }
        }
		
		// The wait above holds back a menu that is still active, such as one HideCR is fading out,
		// until it is deactivated; the current menu passes straight through.
		if (currentMenu != thisMenu) {
			Hide(currentMenu);
		}

		if (tMenu) {
			// The hierarchy is activated before the tweens are played because
			// GetComponentsInChildren skips inactive objects by default, and ActivateTween would
			// otherwise miss tweens under hidden children.
			SetActiveRecursivelyLegacy(tMenu.gameObject, true);
			ActivateTween(tMenu, 0, true);
			ActivateTween(tMenu, 1, true);
		}
		
		currentMenu = thisMenu;
	}
	
	public void Hide(string thisMenu) {
		StartCoroutine(HideCR(thisMenu));
	}
	
	IEnumerator HideCR(string thisMenu) {
		Transform tMenu = MenuTransform(thisMenu);
		if (tMenu) {
			ActivateTween(tMenu, 0, false);
			
			float done = Time.realtimeSinceStartup + 1;
			while (Time.realtimeSinceStartup < done) {
				yield return null;
			}
			
			tMenu.gameObject.SetActive(false);
		}
	}
	
	public Transform MenuTransform(string thisMenu) {
		Transform foundMenu = null;
		// Returns the first exact name match, or null, which the show coroutines turn into "none".
		foreach(Transform menu in menus) {
			if (menu.name == thisMenu) {
				foundMenu = menu;
				break;
			}
		}
		return foundMenu;
	}
	
	void ResetTween(Transform t, int tweenID) {
		UITweener[] tweens = t.GetComponentsInChildren<UITweener>();
		foreach (UITweener tween in tweens) {
			if (tween.tweenGroup == tweenID) {
				tween.Reset();
			}
		}
	}
	
	/// <summary>
	/// Group 0 is played forward to show a menu and backward to hide it; group 1 is played forward
	/// on show and reset after FadeInOut.
	/// </summary>
	void ActivateTween(Transform t, int tweenID, bool forward) {
		UITweener[] tweens = t.GetComponentsInChildren<UITweener>();
		foreach (UITweener tween in tweens) {
			if (tween.tweenGroup == tweenID) {
				tween.Play(forward);
			}
		}
	}

	public static void SetActiveRecursivelyLegacy(GameObject go, bool active)
    {
		go.SetActive(active);
		
		foreach (Transform child in go.transform) 
            SetActiveRecursivelyLegacy(child.gameObject, active);
    }
}
