/*
 * Drives one menu button: a spring animation on its scale, a cycle of idle, selected, pressed and
 * acted states, and gamepad navigation to neighbouring buttons. When enabled it can stay hidden
 * for showDelay seconds of real time, then appear and optionally select itself. Update triggers
 * the action when the selected button is pressed, or simply selected under touch control. The
 * action plays a sound, calls ButtonTimer and broadcasts actionMethod with the button's name to
 * GameControl. Acting leaves the state at -1, which halts Update until another state change.
 */
using UnityEngine;
using System.Collections;

public class eUIButton : MonoBehaviour {

	private GameObject target;
	
	public bool squishy = true;
	public bool startsSelected = false;
	public eUIButton selectOnUp;
	public eUIButton selectOnDown;
	public eUIButton selectOnLeft;
	public eUIButton selectOnRight;
	
	public float showDelay = 1.0f;

	/// <summary>
	/// Other components can overwrite this; UIBuyItem sets it to BuyItem.
	/// </summary>
	[HideInInspector]
	public string actionMethod = "ButtonClicked";
	
	//States
	//-1=notReady, 0=idle, 1=selected, 2=pressed, 3=acted
	private int state = 0;
	
	private UISprite buttonSprite;
	private Color buttonColor;
	
	private float targetScale = 1.0f;
	private float currentScale = 1.0f;

	private ElvoniaTools elvoniaTools;

	private float springVelocity;
	private float randomOffset;
	private float myDelta;
	
	void Awake () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		target = GameObject.Find("GameControl");
		buttonSprite = gameObject.GetComponent<UISprite>();
		if (buttonSprite) {
			buttonColor = buttonSprite.color;
		}
		
		// The random phase offsets each button's squish wobble, so buttons do not pulse in step.
		randomOffset = Random.Range(0.0f, 100.0f);
	}

	void OnEnable() {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		
		// With a delay, the button starts at zero scale in state -1, so Update leaves it invisible
		// until ShownDelayCR calls Show.
		if (showDelay != 0.0f) {
			springVelocity = 0.0f;
			state = -1;
			currentScale = 0.0f;
			targetScale = 0.0f;
			transform.localScale = Vector3.zero;
			StartCoroutine("ShownDelayCR");
		}
		else {
			if (startsSelected) {
				ChangeState(0);
				StartCoroutine("SelectButtonDelayCR");
			}
			else {
				ChangeState(0);
				OnHover(false);
			}
		}
	}
	
	IEnumerator ShownDelayCR () {
		// Real time is used, so the delay also passes while Time.timeScale is 0.
		float done = Time.realtimeSinceStartup + showDelay;
		while (Time.realtimeSinceStartup < done) {
			yield return null;
		}
		Show();
	}
	
	void Show () {
		ChangeState(0);
		if (startsSelected) {
			StartCoroutine("SelectButtonDelayCR");
		}
	}

	IEnumerator SelectButtonDelayCR () {	
		float done = Time.realtimeSinceStartup + 0.25f;
		while (Time.realtimeSinceStartup < done) {
			yield return null;
		}
		SelectButton();
	}

	void SelectButton () {
		// Under touch control nothing is selected automatically; the button just returns to idle.
		if (eInput.controlType == "touch") {
			OnHover(false);
			return;
		}
		
		UICamera.selectedObject = gameObject;
		OnHover(true);
	}

	void OnEnableBUTTONKEYS() {
		if (startsSelected) {
			//if nothing is selected, select this
			if (UICamera.selectedObject == null || !NGUITools.GetActive(UICamera.selectedObject)) {
				UICamera.selectedObject = gameObject;
			} else {
				//otherwise send a notification.
				UICamera.Notify(gameObject, "OnHover", true);
			}
		}
	}

	void OnSelect (bool isOver) {
		if (!enabled) return;
		
		if (isOver) {
			ChangeState(1);
		}
		else {
			ChangeState(0);
		}
	}

	void OnHover (bool isOver) {
		if (!enabled) return;
		
		if (isOver) {
			ChangeState(1);
		}
		else {
			ChangeState(0);
		}
	}
	
	/// <summary>
	/// Acts as soon as it is pressed, then clears the selection and returns to idle 0.4 seconds
	/// later through MakeIdleCR.
	/// </summary>
	void OnPressORIG (bool isPressed) {
		if (!enabled) return;
		if (!elvoniaTools.buttonReady) return;
		
		if (isPressed) {
			elvoniaTools.PlaySound(Resources.Load(elvoniaTools.gameName+"/button") as AudioClip);
			elvoniaTools.ButtonTimer(0.5f);
			Send ();
			ChangeState(2);
			StartCoroutine("MakeIdleCR");
		}
	}
	
	/// <summary>
	/// Press and release only change the state here; the action fires from Update while this button
	/// is selected and in state 2.
	/// </summary>
	void OnPress (bool isPressed) {
		if (!enabled) return;
		if (!elvoniaTools.buttonReady) return;
		
		if (isPressed) {
			ChangeState(2);
		}
		else {
			ChangeState(0);
		}
	}
	
	/// <summary>
	/// ChangeState(3) sends the message and leaves the state at -1, so Update cannot call DoAction
	/// twice for one press.
	/// </summary>
	void DoAction () {
		elvoniaTools.PlaySound(Resources.Load(elvoniaTools.gameName+"/button") as AudioClip);
		elvoniaTools.ButtonTimer(0.5f);
		ChangeState(3);
	}
	
	IEnumerator MakeIdleCR () {
		float done = Time.realtimeSinceStartup + 0.4f;
		while (Time.realtimeSinceStartup < done) {
			yield return null;
		}
		UICamera.selectedObject = null;
		ChangeState(0);
	}
	
	void Update () {

		if (state == -1) return;
		
		// Damped spring: each frame the velocity gains a quarter of the gap to targetScale and is
		// then multiplied by 0.8. For example, going from 1.0 toward 1.1, the first step gives a
		// velocity of 0.02 and a scale of 1.02.
		float tension = 0.25f;
		float dampening = 0.8f;
		
		springVelocity = (springVelocity + ((targetScale - currentScale) * tension)) * dampening;
		currentScale += springVelocity;
		
		if (squishy) {
			// The wobble of up to 0.04 stretches x while it squashes y, cycling at 5 radians per
			// second of real time.
			myDelta = Mathf.Sin((Time.realtimeSinceStartup + randomOffset) * 5.0f) * 0.04f;
		}
		
		// Screenshot mode holds the button at full size with no wobble.
		if (elvoniaTools.screenshot) {
			currentScale = 1.0f;
			myDelta = 0.0f;
		}
		
		transform.localScale = new Vector3(currentScale + myDelta, currentScale - myDelta, currentScale);
		
		// For the selected button, a press (state 2) triggers the action right away, in the same
		// frame. With touch the selection a tap makes (state 1) is the press.
		if (UICamera.selectedObject == gameObject) {
			if (state == 2 || (state == 1 && eInput.controlType == "touch")) {
				DoAction();
			}
			else {
				CheckButtonChange();
			}
		}
	}
	
	void CheckButtonChange () {
		if (!elvoniaTools.buttonReady) return;
		if (eInput.controlType == "touch") return;
		
		// A stick direction needs more than 0.9 on its axis. Directions are checked in the order
		// left, right, up, down, so at most one move happens per frame, and each successful move
		// calls ButtonTimer(0.5f).
		if (eInput.leftJoyX < -0.9 || eInput.leftPadLeft) {
			if (selectOnLeft != null) {
				UICamera.selectedObject = selectOnLeft.gameObject;
				elvoniaTools.ButtonTimer(0.5f);
			}
		}
		else if (eInput.leftJoyX > 0.9 || eInput.leftPadRight) {
			if (selectOnRight != null) {
				UICamera.selectedObject = selectOnRight.gameObject;
				elvoniaTools.ButtonTimer(0.5f);
			}
		}
		else if (eInput.leftJoyY > 0.9 || eInput.leftPadUp) {
			if (selectOnUp != null) {
				UICamera.selectedObject = selectOnUp.gameObject;
				elvoniaTools.ButtonTimer(0.5f);
			}
		}
		else if (eInput.leftJoyY < -0.9 || eInput.leftPadDown) {
			if (selectOnDown != null) {
				UICamera.selectedObject = selectOnDown.gameObject;
				elvoniaTools.ButtonTimer(0.5f);
			}
		}
		else if (eInput.rightPadDown) {
			// The confirm button puts the button into the pressed state, so the action fires on the
			// next Update.
			OnPress(true);
			elvoniaTools.ButtonTimer(0.5f);
		}
	}
	
	/// <summary>
	/// Every change clears the spring velocity. States 1 and 2 also restart the scale from 1.0, so
	/// the spring heads toward 1.1 or 0.9 from rest size. Both darken the sprite by 0.25 per colour
	/// channel, and idle restores the colour saved at Awake.
	/// </summary>
	void ChangeState (int newState) {
		
		state = newState;
		springVelocity = 0;
		
		switch (state) {
			
			case 0:
				targetScale = 1.0f;
				if (buttonSprite) {
					buttonSprite.color = buttonColor;
				}
				break;
				
			case 1:
				targetScale = 1.1f;
				currentScale = 1.0f;
				if (buttonSprite) {
					buttonSprite.color = buttonColor - new Color(0.25f, 0.25f, 0.25f, -0f);
				}
				break;
				
			case 2:
				targetScale = 0.9f;
				currentScale = 1.0f;
				if (buttonSprite) {
					buttonSprite.color = buttonColor - new Color(0.25f, 0.25f, 0.25f, 0.0f);
				}
				break;
				
			case 3:
				Send ();
				state = -1;
				break;
		}
	}

	void Send () {
		// The message goes to GameControl and all of its children; if GameControl was not found at
		// Awake nothing is sent, but the selection is still cleared.
		if (target != null) target.BroadcastMessage(actionMethod, transform.name, SendMessageOptions.DontRequireReceiver);
		UICamera.selectedObject = null;
	}
}
