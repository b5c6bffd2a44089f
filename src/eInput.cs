using UnityEngine;

/// <summary>
/// Reads the keyboard, a gamepad and touch in one place, so scripts ask for a stick, a pad direction or
/// a button rather than for a key. controlType names what the player used last: "touch" for touch or
/// the mouse, "pad" once keys or a gamepad are used.
/// </summary>
public static class eInput
{
	private static string lastControl = "touch";

	public static string controlType {
		get {
			CheckControl();
			return lastControl;
		}
	}

	// Stick axes run from -1 to 1. The input manager also maps the arrow keys onto them.
	public static float leftJoyX { get { CheckControl(); return Input.GetAxis("Horizontal"); } }
	public static float leftJoyY { get { CheckControl(); return Input.GetAxis("Vertical"); } }

	public static bool leftPadLeft { get { CheckControl(); return Input.GetKey(KeyCode.LeftArrow); } }
	public static bool leftPadRight { get { CheckControl(); return Input.GetKey(KeyCode.RightArrow); } }
	public static bool leftPadUp { get { CheckControl(); return Input.GetKey(KeyCode.UpArrow); } }
	public static bool leftPadDown { get { CheckControl(); return Input.GetKey(KeyCode.DownArrow); } }

	// Confirm or jump: space or the pad's A button, true while held.
	public static bool rightPadDown { get { CheckControl(); return Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.JoystickButton0); } }

	// Back: the pad's B button.
	public static bool rightPadRight { get { CheckControl(); return Input.GetKey(KeyCode.JoystickButton1); } }

	public static bool Select { get { CheckControl(); return Input.GetKey(KeyCode.JoystickButton6); } }

	/// <summary>
	/// Every read checks what is held, so the control type follows the player: a touch or the mouse
	/// switches to "touch", a key, pad button or stick to "pad". With nothing held it stays as it was.
	/// </summary>
	private static void CheckControl() {
		if (Input.GetMouseButton(0)) {
			lastControl = "touch";
		}
		else if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0 || Input.GetKey(KeyCode.Space)
			|| Input.GetKey(KeyCode.JoystickButton0) || Input.GetKey(KeyCode.JoystickButton1) || Input.GetKey(KeyCode.JoystickButton6)) {
			lastControl = "pad";
		}
	}
}
