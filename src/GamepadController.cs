using UnityEngine;
using System.Collections;

/// <summary>
/// Kept across scenes: maps the gamepad's named buttons to joystick buttons and reads both sticks
/// each frame; shows the gamepad layout at the start of a round.
/// </summary>
[System.Serializable]
public class GamepadController : MonoBehaviour
{
	/// <summary>JUMP, BRAKE, RESET, MIRROR, NITRO, EXIT, PAUSE, TOGGLECAM and SLOWMO, each on a joystick button.</summary>
	public button[] buttons;
	public Texture2D gamepadLayout;
	public float layoutSeconds = 4f;
	public static Vector2 joyLeft;
	public static Vector2 joyRight;
	private static GamepadController current;
	private bool showing = false;

	public void Awake()
	{
		current = this;
		DontDestroyOnLoad(gameObject);
	}

	public void Update()
	{
		joyLeft = new Vector2(Input.GetAxis("Joy Left X"), Input.GetAxis("Joy Left Y"));
		joyRight = new Vector2(Input.GetAxis("Joy Right X"), Input.GetAxis("Joy Right Y"));
	}

	private static string joystickKey(string name)
	{
		if (current)
			foreach (button b in current.buttons)
				if (b.InputName == name)
					return "joystick button " + b.ButtonNum;
		return null;
	}

	/// <summary>True while the named button is held.</summary>
	public static bool StateButton(string name)
	{
		string key = joystickKey(name);
		return key != null && Input.GetKey(key);
	}

	/// <summary>True in the frame the named button goes down.</summary>
	public static bool StateButtonDown(string name)
	{
		string key = joystickKey(name);
		return key != null && Input.GetKeyDown(key);
	}

	public IEnumerator showGamepad(bool show)
	{
		if (show)
		{
			showing = true;
			yield return new WaitForSeconds(layoutSeconds);
			showing = false;
		}
	}

	public void OnGUI()
	{
		if (showing)
			GUI.DrawTexture(new Rect(Screen.width / 2 - 256, Screen.height / 2 + 130, 512, 128), gamepadLayout);
	}

	public void Main()
	{
	}
}
