/*
 * Draws the driving HUD and runs the nitro meter through powerup_manager, which every frame reads
 * shared GameManager state, animates powerup icons into screen slots and draws the speedometer,
 * the nitro gauge and a panel for the current game mode. The small components spin transforms,
 * swap hover textures, quit the application or pick a cube map for a renderer's material. CheckHS
 * links the rest: SetupHS runs a system command to read the machine's hardware address, and DHS
 * decodes the stored "userid" value and compares the result with that address.
 */
using System;
using UnityEngine;

[System.Serializable]
public class powerup_manager : MonoBehaviour
{
	public Texture2D guiTOPon;
	public Texture2D guiTrickMaster;
	public Texture2D guiAirSpeed;
	public Texture2D guiBonusRoundup;
	public Texture2D guiBubbleBonus;
	public Texture2D pSuperspin;
	public Texture2D pMirror;
	public Texture2D pNitro;
	public Texture2D pTeleport;
	public Texture2D pSlider;
	public Texture2D[] pGravity;
	public Texture2D[] speedo;
	/// <summary>
	/// Total number of objects tagged "hardarea", counted once in Start and shown as the
	/// denominator of the "found/total" label.
	/// </summary>
	private int htr_num = 0;
	public Texture2D[] nitro;
	/// <summary>
	/// Queue of free icon y positions; Start fills it from the bottom of the screen upward and
	/// Update shifts one off each time a powerup is first enabled, so icons stack in the order they
	/// were activated.
	/// </summary>
	private UnityScript.Lang.Array yPositions = new UnityScript.Lang.Array();
	/// <summary>
	/// Current y of each icon. -70 keeps a 60-pixel icon fully above the screen, and OnGUI draws an
	/// icon only once its value exceeds -70.
	/// </summary>
	private int pSuperspinMover = -70;
	private int pMirrorMover = -70;
	private int pNitroMover = -70;
	private int pTeleportMover = -70;
	private int pGravityMover = -70;
	private int pSliderMover = -70;
	/// <summary>
	/// Target y each icon eases toward, taken from yPositions.
	/// </summary>
	private int pSuperspinMoveto = -70;
	private int pMirrorMoveto = -70;
	private int pNitroMoveto = -70;
	private int pTeleportMoveto = -70;
	private int pGravityMoveto = -70;
	private int pSliderMoveto = -70;
	/// <summary>
	/// Set once the powerup has claimed a slot, so each of the six powerups takes at most one of
	/// the eight slots.
	/// </summary>
	private bool pSuperspinDone = false;
	private bool pMirrorDone = false;
	private bool pNitroDone = false;
	private bool pTeleportDone = false;
	private bool pGravityDone = false;
	private bool pSliderDone = false;
	public AudioSource audio_pickupGravity;
	public AudioSource audio_pickupNitro;
	private bool nitroPlayed = false;
	private int gravity_num = 0;
	/// <summary>
	/// Speedometer reading as a whole number from 0 to 100.
	/// </summary>
	private int speed = 0;
	/// <summary>
	/// Extra lift in pixels for the icon column when a gamepad is in use.
	/// </summary>
	private int offset = 0;

	public void Start()
	{
		htr_num = GameObject.FindGameObjectsWithTag("hardarea").Length;
		if (GameManager.opt_gamepad)
		{
			offset = 40;
		}
		// Eight slots spaced 65 pixels apart, working upward. For example, with a height of 720
		// and the gamepad offset of 40, the first slot is at 615 and the second at 550.
		for (int i = 1; i < 9; i++)
		{
			yPositions.Add(Screen.height - offset - 65 * i);
		}
	}

	public void Update()
	{
		if (GameManager.pausing || !GameManager.can_start)
		{
			return;
		}
		// Reverse RPM counts as forward speed. For example, -57.8 becomes 57.8, stays inside the
		// clamp and truncates to 57.
		speed = (int) Mathf.Clamp(Mathf.Abs(GameManager.speedoRPM), 0f, 100f);
		// The order of these checks decides which slot each icon gets when several powerups are
		// enabled in the same frame. Each icon restarts above the screen, so it slides down into
		// place.
		if (GameManager.superjumpEnabled && !pSuperspinDone)
		{
			pSuperspinMover = -70;
			pSuperspinMoveto = (int)yPositions.Shift();
			pSuperspinDone = true;
		}
		if (GameManager.mirrorEnabled && !pMirrorDone)
		{
			pMirrorMover = -70;
			pMirrorMoveto = (int)yPositions.Shift();
			pMirrorDone = true;
		}
		if (GameManager.teleportEnabled && !pTeleportDone)
		{
			pTeleportMover = -70;
			pTeleportMoveto = (int)yPositions.Shift();
			pTeleportDone = true;
		}
		if (GameManager.gravityEnabled && !pGravityDone)
		{
			pGravityMover = -70;
			pGravityMoveto = (int)yPositions.Shift();
			pGravityDone = true;
		}
		if (GameManager.nitroEnabled && !pNitroDone)
		{
			pNitroMover = -70;
			pNitroMoveto = (int)yPositions.Shift();
			pNitroDone = true;
		}
		if (GameManager.sliderEnabled && !pSliderDone)
		{
			pSliderMover = -70;
			pSliderMoveto = (int)yPositions.Shift();
			pSliderDone = true;
		}
		// Each frame closes 6·deltaTime of the remaining gap, truncated to whole pixels. At about
		// 60 fps t≈0.1, so moving from -70 toward 600 gives -3, then 57, and so on. Movement stops
		// once a step would be smaller than one pixel.
		if (pSuperspinMover < pSuperspinMoveto)
		{
			pSuperspinMover = (int) Mathf.Lerp(pSuperspinMover, pSuperspinMoveto, Time.deltaTime * 6);
		}
		if (pMirrorMover < pMirrorMoveto)
		{
			pMirrorMover = (int) Mathf.Lerp(pMirrorMover, pMirrorMoveto, Time.deltaTime * 6);
		}
		if (pNitroMover < pNitroMoveto)
		{
			pNitroMover = (int) Mathf.Lerp(pNitroMover, pNitroMoveto, Time.deltaTime * 6);
		}
		if (pTeleportMover < pTeleportMoveto)
		{
			pTeleportMover = (int) Mathf.Lerp(pTeleportMover, pTeleportMoveto, Time.deltaTime * 6);
		}
		if (pGravityMover < pGravityMoveto)
		{
			pGravityMover = (int) Mathf.Lerp(pGravityMover, pGravityMoveto, Time.deltaTime * 6);
		}
		if (pSliderMover < pSliderMoveto)
		{
			pSliderMover = (int) Mathf.Lerp(pSliderMover, pSliderMoveto, Time.deltaTime * 6);
		}
		// The meter runs only while the car is on the ground. While airborne this block is
		// skipped, so GameManager.nitro keeps the value it last had.
		if (((GameManager.nitroTime > -1) && GameManager.nitroEnabled) && !GameManager.gTimer.cLogic.offGround)
		{
			if (Input.GetButton("nitro") || (GameManager.opt_gamepad && GamepadController.StateButton("NITRO")))
			{
				// nitroPlayed limits the pickup sound to one play per button hold; releasing the
				// button clears it.
				if (GameManager.instance.can_sfx() && !nitroPlayed)
				{
					nitroPlayed = true;
					audio_pickupNitro.Play();
				}
				// Holding the button drains 10 units per second at a 2.5× boost, so a full meter
				// of 50 lasts about 5 seconds. Below 0.2 the meter snaps to 0 and the boost ends.
				if (GameManager.nitroTime < 0.2f)
				{
					GameManager.nitro = 1f;
					GameManager.nitroTime = 0f;
				}
				else
				{
					GameManager.nitroTime -= Time.deltaTime * 10;
					GameManager.nitro = 2.5f;
				}
			}
			else
			{
				// Refills at 2 units per second, so an empty meter takes about 25 seconds to fill.
				// The clamp below catches a step that overshoots 50.
				if (GameManager.nitroTime < 50f)
				{
					GameManager.nitroTime += Time.deltaTime * 2;
				}
				if (GameManager.nitroTime > 50f)
				{
					GameManager.nitroTime = 50f;
				}
				GameManager.nitro = 1f;
				nitroPlayed = false;
			}
		}
	}

	public void OnGUI()
	{
		if (GameManager.pausing)
		{
			return;
		}
		GUI.depth = 2;
		GUI.skin = GameManager.instance.mySkin;
		// Zero-padded to three digits, so a speed of 7 shows as "007".
		GUI.Label(new Rect(Screen.width - 190, Screen.height - 83, 200, 30), speed.ToString().PadLeft(3, '0'), "interface_values_big");
		if (GameManager.opt_fps)
		{
			GUI.Label(new Rect(Screen.width - 190, Screen.height - 60, 200, 30), GameManager.fps, "interface_values_small");
		}
		// speed / 2 is integer division before Round, so 57 maps to frame 28 and 100 maps to frame
		// 50. The speedo array therefore needs at least 51 frames.
		GUI.DrawTexture(new Rect(Screen.width - 200, Screen.height - 200, 200, 200), speedo[(int) Mathf.Round(speed / 2)]);
		if (GameManager.nitroEnabled)
		{
			// The 0–50 meter is converted to an int index, so the nitro array also needs frames up
			// to index 50.
			GUI.DrawTexture(new Rect(Screen.width - 200, Screen.height - 200, 200, 200), nitro[UnityScript.Lang.UnityBuiltins.parseInt(GameManager.nitroTime)]);
		}
		// Modes 0 and 5 draw the top panel at 65% opacity, then restore full opacity so the labels
		// placed inside the 640×128 group stay solid. Positions inside the group are relative to
		// the panel's corner.
		if ((GameManager.gameModeNum == 0) || (GameManager.gameModeNum == 5))
		{
			Color guiColor = GUI.color;
			guiColor.a = 0.65f;
			GUI.color = guiColor;
			GUI.DrawTexture(new Rect(Screen.width / 2 - 320, 2, 640, 128), guiTOPon);
			guiColor = GUI.color;
			guiColor.a = 1f;
			GUI.color = guiColor;
			GUI.BeginGroup(new Rect(Screen.width / 2 - 320, 2, 640, 128));
			GUI.Label(new Rect(202, 10, 30, 20), GameManager.bon5000.ToString(), "interface_values");
			GUI.Label(new Rect(142, 10, 30, 20), GameManager.bon500.ToString(), "interface_values");
			GUI.Label(new Rect(82, 10, 30, 20), GameManager.bon100.ToString(), "interface_values");
			GUI.Label(new Rect(396, 5, 60, 20), GameManager.hangTime.ToString(), "interface_values_less");
			GUI.Label(new Rect(454, 5, 60, 20), GameManager.superSpin.ToString(), "interface_values_less");
			GUI.Label(new Rect(509, 5, 60, 20), GameManager.Wheelie.ToString(), "interface_values_less");
			// The score is padded to eight digits, so 1234 shows as 00001234.
			GUI.Label(new Rect(240, 16, 160, 20), String.Format("{0:00000000}", GameManager.genScore), "interface_values_big");
			// In mode 5 the timer turns red under 30.2 seconds. The colour is reset to white right
			// after so later labels are not tinted.
			if ((GameManager.gameTimer < 30.2f) && (GameManager.gameModeNum == 5))
			{
				GUI.color = Color.red;
			}
			GUI.Label(new Rect(282, 51, 100, 20), String.Format("{0:0.0} sec", GameManager.gameTimer), "interface_values_left");
			GUI.color = Color.white;
			GUI.Label(new Rect(182, 42, 60, 20), String.Format("{0}/{1}", GameManager.hardtoreach_num, htr_num), "interface_values");
			GUI.Label(new Rect(400, 42, 60, 20), GameManager.outofarena_num.ToString(), "interface_values");
			GUI.EndGroup();
		}
		else if (GameManager.gameModeNum == 1)
		{
			GUI.DrawTexture(new Rect(Screen.width - 380, Screen.height - 140, 380, 140), guiAirSpeed);
			GUI.Label(new Rect(Screen.width - 354, Screen.height - 69, 200, 30), GameManager.speedScore.ToString().PadLeft(6, '0'), "interface_values_big");
			GUI.Label(new Rect(Screen.width - 293, Screen.height - 105, 100, 20), String.Format("{0:0.0} sec", GameManager.gameTimer), "interface_values_left");
		}
		else if (GameManager.gameModeNum == 2)
		{
			GUI.DrawTexture(new Rect(Screen.width - 380, Screen.height - 140, 380, 140), guiBonusRoundup);
			GUI.Label(new Rect(Screen.width - 345, Screen.height - 77, 200, 30), GameManager.num_bonuses.ToString().PadLeft(2, '0'), "interface_values_biggest");
			GUI.Label(new Rect(Screen.width - 293, Screen.height - 105, 100, 20), String.Format("{0:0.0} sec", GameManager.gameTimer), "interface_values_left");
		}
		else if (GameManager.gameModeNum == 3)
		{
			GUI.DrawTexture(new Rect(Screen.width - 380, Screen.height - 140, 380, 140), guiBubbleBonus);
			// At 12 or more, the count is replaced with "--".
			if (GameManager.nextBubble < 12)
			{
				GUI.Label(new Rect(Screen.width - 345, Screen.height - 77, 200, 30), GameManager.nextBubble.ToString().PadLeft(2, '0'), "interface_values_biggest");
			}
			else
			{
				GUI.Label(new Rect(Screen.width - 345, Screen.height - 77, 200, 30), "--", "interface_values_biggest");
			}
			GUI.Label(new Rect(Screen.width - 293, Screen.height - 105, 100, 20), String.Format("{0:0.0} sec", GameManager.gameTimer), "interface_values_left");
		}
		else if (GameManager.gameModeNum == 4)
		{
			GUI.DrawTexture(new Rect(Screen.width - 380, Screen.height - 140, 380, 140), guiTrickMaster);
			GUI.BeginGroup(new Rect(Screen.width - 376, Screen.height - 130, 224, 100));
			// Each trick counter shows progress against its target (20 spins, 10 hang time, 10
			// wheelies) and switches to "DONE" once the target is reached.
			if (GameManager.superSpin < 20)
			{
				GUI.Label(new Rect(4, 15, 50, 90), GameManager.superSpin.ToString().PadLeft(2, '0'), "interface_values_big");
				GUI.Label(new Rect(8, 40, 50, 90), "20", "interface_values");
			}
			else
			{
				GUI.Label(new Rect(0, 35, 60, 90), "DONE", "interface_values_small");
			}
			if (GameManager.hangTime < 10)
			{
				GUI.Label(new Rect(68, 15, 50, 90), GameManager.hangTime.ToString().PadLeft(2, '0'), "interface_values_big");
				GUI.Label(new Rect(72, 40, 50, 90), "10", "interface_values");
			}
			else
			{
				GUI.Label(new Rect(64, 35, 60, 90), "DONE", "interface_values_small");
			}
			if (GameManager.Wheelie < 10)
			{
				GUI.Label(new Rect(131, 15, 50, 90), GameManager.Wheelie.ToString().PadLeft(2, '0'), "interface_values_big");
				GUI.Label(new Rect(135, 40, 50, 90), "10", "interface_values");
			}
			else
			{
				GUI.Label(new Rect(127, 35, 60, 90), "DONE", "interface_values_small");
			}
			GUI.EndGroup();
			GUI.Label(new Rect(Screen.width - 353, Screen.height - 105, 100, 20), String.Format("{0:0.0} sec", GameManager.gameTimer), "interface_values_left");
		}
		// Icons sit at the left edge, 72×60, at their current animated y.
		if (pSuperspinMover > -70)
		{
			GUI.DrawTexture(new Rect(0f, pSuperspinMover, 72, 60), pSuperspin);
		}
		if (pMirrorMover > -70)
		{
			GUI.DrawTexture(new Rect(0f, pMirrorMover, 72, 60), pMirror);
		}
		if (pNitroMover > -70)
		{
			GUI.DrawTexture(new Rect(0f, pNitroMover, 72, 60), pNitro);
		}
		if (pTeleportMover > -70)
		{
			GUI.DrawTexture(new Rect(0f, pTeleportMover, 72, 60), pTeleport);
		}
		if (pGravityMover > -70)
		{
			GUI.DrawTexture(new Rect(0f, pGravityMover, 72, 60), pGravity[gravity_num]);
		}
		if (pSliderMover > -70)
		{
			GUI.DrawTexture(new Rect(0f, pSliderMover, 72, 60), pSlider);
		}
	}

	public void Main()
	{
	}
}

[System.Serializable]
public class teleport_Spin_Arrows : MonoBehaviour
{
	public void Update()
	{
		// Spins about the local X axis at 10 degrees per second in the negative direction,
		// frame-rate independent through deltaTime.
		transform.Rotate(Time.deltaTime * -10, 0, 0);
	}

	public void Main()
	{
	}
}

[System.Serializable]
public class teleport_Spin_MIddle : MonoBehaviour
{
	public void Update()
	{
		// Same axis as the arrows but six times faster and in the opposite direction.
		transform.Rotate(Time.deltaTime * 60f, 0, 0);
	}

	public void Main()
	{
	}
}

[System.Serializable]
public class ButtonStates : MonoBehaviour
{
	public Texture normal;
	public Texture over;

	/// <summary>
	/// Hover swaps the GUITexture to over and exit restores normal, so both fields must be assigned
	/// for the button to look right.
	/// </summary>
	public void OnMouseEnter()
	{
		guiTexture.texture = over;
	}

	public void OnMouseExit()
	{
		guiTexture.texture = normal;
	}

	public void Main()
	{
	}
}

[System.Serializable]
public class CheckHS : MonoBehaviour
{
	public CheckHS() {
	}

	/// <summary>
	/// Returns false at once when no "userid" is stored, without running any system command.
	/// Otherwise it reads the local address through SetupHS, passes an empty email, and returns
	/// true only when GetMac reports a match.
	/// </summary>
	public static bool DoCheckHS()
	{
		string userId = PlayerPrefs.GetString("userid");
		string email = String.Empty;
		if ((userId != String.Empty))
		{
			return (DHS.GetMac(userId, SetupHS.SetUpTheHS(), email) != 0);
		}
		else
		{
			return false;
		}
	}

	public void Main()
	{
	}
}

[System.Serializable]
public class DHS : MonoBehaviour
{
	public DHS() {
	}

	/// <summary>
	/// All operations here are late-bound. A serial outside 46–61 characters fails at once.
	/// Otherwise each dash-separated part is digit-reversed, parsed, reduced by the email length
	/// and turned into one character. The result must be at least 12 characters long or the
	/// Substring calls throw.
	/// </summary>
	public static int GetMac(object ser, object ma, object email)
	{
		object serialLength = Boo.Lang.Runtime.RuntimeServices.GetProperty(ser, "Length");
		object emailLength = Boo.Lang.Runtime.RuntimeServices.GetProperty(email, "Length");
		object macAddress = UnityScript.Lang.UnityRuntimeServices.Invoke(ma, "Replace", new object[] {
			"-",
			String.Empty}, typeof(MonoBehaviour));
		if ((Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", serialLength, 46)) || Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", serialLength, 61))))
		{
			return 0;
		}
		string decoded = String.Empty;
		UnityScript.Lang.Array parts = new UnityScript.Lang.Array();
		parts = ((UnityScript.Lang.Array) (System.Array) ser.ToString().Split(new char[] {
				'-'}));
		int i = 0;
		int value = 0;
		for (; (i < parts.length); i = checked((i + 1)))
		{
			value = UnityScript.Lang.UnityBuiltins.parseInt(DHS.Rev(parts[i]));
			// For example, with an empty email a part "56" reverses to "65" and becomes character
			// 65, 'A'.
			decoded = Boo.Lang.Runtime.RuntimeServices.op_Addition(decoded, System.Convert.ToChar(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", value, emailLength)));
		}
		string swapped = String.Empty;
		// Moves characters 6–11 in front of 0–5 and then reverses the whole string. For example,
		// "ABCDEFGHIJKL" becomes "GHIJKLABCDEF" and then "FEDCBALKJIHG", which is compared with
		// the address after its dashes are removed.
		swapped = Boo.Lang.Runtime.RuntimeServices.op_Addition(decoded.Substring(6, 6), decoded.Substring(0, 6));
		string reversed = DHS.Rev(swapped);
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(reversed, macAddress))
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Builds the reverse by appending one-character substrings from the last index down to 0. An
	/// empty input skips the loop and returns an empty string.
	/// </summary>
	public static string Rev(object txtt)
	{
		string result = String.Empty;
		object lastIndex = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", Boo.Lang.Runtime.RuntimeServices.GetProperty(txtt, "Length"), 1);
		for (object i = lastIndex; Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", i, 0)); i = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", i, 1))
		{
			result = (string) Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", result, Boo.Lang.Runtime.RuntimeServices.Invoke(txtt, "Substring", new object[] { i, 1 })), typeof(string));
		}
		return result;
	}

	/// <summary>
	/// Prepends "0" until the text reaches numm characters, so ("42", 5) gives "00042". If the text
	/// is already that long or longer, nothing is added.
	/// </summary>
	public static string Rpad(object txtt, object numm)
	{
		object length = Boo.Lang.Runtime.RuntimeServices.GetProperty(txtt, "Length");
		object padCount = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", numm, length);
		string result = String.Empty;
		for (int i = 0; Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", i, padCount)); i = checked((i + 1)))
		{
			result = Boo.Lang.Runtime.RuntimeServices.op_Addition(result, "0");
		}
		result = (string) Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", result, txtt), typeof(string));
		return result;
	}

	public void Main()
	{
	}
}

[System.Serializable]
public class HSQuery : MonoBehaviour
{
	public HSQuery() {
	}

	/// <summary>
	/// Starts the program directly, without the shell and without a window, with all three standard
	/// streams redirected. The returned running Process belongs to the caller.
	/// </summary>
	public static System.Diagnostics.Process shellp(string filename, string arguments)
	{
		System.Diagnostics.Process process = new System.Diagnostics.Process();
		process.StartInfo.Arguments = arguments;
		process.StartInfo.CreateNoWindow = true;
		process.StartInfo.UseShellExecute = false;
		process.StartInfo.RedirectStandardOutput = true;
		process.StartInfo.RedirectStandardInput = true;
		process.StartInfo.RedirectStandardError = true;
		process.StartInfo.FileName = filename;
		process.Start();
		return process;
	}

	/// <summary>
	/// Standard output is read to the end before WaitForExit, so a child that fills the pipe buffer
	/// cannot block while waiting to exit. The using block disposes the process afterward.
	/// </summary>
	public static string shell(string filename, string arguments)
	{
		using System.Diagnostics.Process process = HSQuery.shellp(filename, arguments);
		string output = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		return output;
	}

	public void Main()
	{
	}
}

[System.Serializable]
public class QuitButtonTwo : MonoBehaviour
{
	public void OnMouseDown()
	{
		// Has no effect when running inside the editor.
		Application.Quit();
	}

	public void Main()
	{
	}
}

[System.Serializable]
public class SendHS : MonoBehaviour
{
	public SendHS() {}
	public void Main() {}
}

[System.Serializable]
public class SetupHS : MonoBehaviour
{
	// Computer's MAC address.
	
	public SetupHS() {
	}

	/// <summary>
	/// Returns the address as a dash-separated string on macOS or the Windows player, and null on
	/// any other platform.
	/// </summary>
	public static object SetUpTheHS()
	{
		object output = null;
		UnityScript.Lang.Array lines = new UnityScript.Lang.Array();
		object mac = null;
		object line = null;
		object cleaned = null;
		int lineIndex = 99;
		int i;
		bool wasFullScreen;
		int height;
		int width;
		object index;
		object result = null;

		if ((Application.platform == RuntimePlatform.OSXPlayer) || (Application.platform == RuntimePlatform.OSXEditor))
		{
			output = HSQuery.shell("ifconfig", "en0 ether");
			lines = ((UnityScript.Lang.Array) (System.Array) output.ToString().Split(new char[] {
					'\n'}));
			// The loop keeps overwriting lineIndex, so the last line containing "ether" is the one
			// used.
			for (i = 0; (i < lines.length); i = checked((i + 1)))
			{
				if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", Boo.Lang.Runtime.RuntimeServices.Invoke(lines[i], "IndexOf", new object[] {
									"ether"}), -1)))
				{
					lineIndex = i;
				}
			}
			line = UnityScript.Lang.UnityRuntimeServices.Invoke(lines[lineIndex], "Trim", new object[0], typeof(MonoBehaviour));
			cleaned = UnityScript.Lang.UnityRuntimeServices.Invoke(line, "Replace", new object[] {
				":",
				"-"}, typeof(MonoBehaviour));
			// Dropping the first six characters removes the leading "ether " from the trimmed
			// line, leaving the colon-separated address now joined with dashes.
			mac = UnityScript.Lang.UnityRuntimeServices.Invoke(cleaned, "Substring", new object[] {
				6}, typeof(MonoBehaviour));
			result = mac;
		}
		else
			if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			wasFullScreen = Screen.fullScreen;
			height = Screen.height;
			width = Screen.width;
			output = HSQuery.shell("ipconfig", "/all");
			// Removing spaces, tabs and dots turns "Physical Address. . . : " into
			// "PhysicalAddress:". The 16 added below skips those 15 letters and the colon, and the
			// 17 characters taken are six hex pairs with five dashes. IndexOf finds the first
			// adapter listed.
			cleaned = UnityScript.Lang.UnityRuntimeServices.Invoke(output, "Replace", new object[] {
				" ",
				String.Empty}, typeof(MonoBehaviour));
			cleaned = UnityScript.Lang.UnityRuntimeServices.Invoke(cleaned, "Replace", new object[] {
				"\t",
				String.Empty}, typeof(MonoBehaviour));
			cleaned = UnityScript.Lang.UnityRuntimeServices.Invoke(cleaned, "Replace", new object[] {
				".",
				String.Empty}, typeof(MonoBehaviour));
			mac = cleaned;
			index = UnityScript.Lang.UnityRuntimeServices.Invoke(mac, "IndexOf", new object[] {
				"PhysicalAddress"}, typeof(MonoBehaviour));
			index = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", index, 16);
			mac = UnityScript.Lang.UnityRuntimeServices.Invoke(mac, "Substring", new object[] {
				index,
				17}, typeof(MonoBehaviour));
			// Reapplies the saved width and height in full-screen mode if the game was full-screen
			// before the command ran.
			if (wasFullScreen)
			{
				Screen.SetResolution(width, height, true);
			}
			result = mac;
		}
		return result;
	}

	public void Main()
	{
	}
}

[System.Serializable]
public class swapCubeMap : MonoBehaviour
{
	public void Start()
	{
		swap();
	}

	/// <summary>
	/// On the "_Title" scene, the cube map comes from the cubeMapList object's array, indexed by
	/// GameManager.env_choice, and the material is left unchanged if that object is absent. In
	/// every other scene it comes from GameManager.gTimer. Either way it sets the material's
	/// "_Cube" property.
	/// </summary>
	public void swap()
	{
		if ((Application.loadedLevelName == "_Title"))
		{
			if (GameObject.Find("cubeMapList"))
			{
				cubeMapList list = ((cubeMapList) GameObject.Find("cubeMapList").GetComponent("cubeMapList"));
				renderer.material.SetTexture("_Cube", list.cubeMaps[GameManager.env_choice]);
			}
		}
		else
		{
			renderer.material.SetTexture("_Cube", GameManager.gTimer.myCubeMap);
		}
	}

	public void Main()
	{
	}
}
