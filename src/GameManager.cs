/*
 * Holds the game's shared state in static fields, read and written by the other scripts, on a
 * single object that survives scene loads. Awake loads the saved options and best lists from
 * PlayerPrefs, and Start runs the licence check and loads "_Demo" or "_Title". Update clears the
 * jump, reset and mirror flags once their inputs are released. On each scene load,
 * OnLevelWasLoaded either resets every round field (when gTimer is set) or ranks the finished
 * round into its best list (when showTrophy is set). Best lists are paired score and name arrays,
 * chosen by mode index through bests and names.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The one object of "_Setup", kept across scenes: the game's state and options, the menu sounds and
/// music, the best lists, and the licence check that sends the player to the demo or the title.
/// </summary>
[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class GameManager : MonoBehaviour
{
	public static GameManager instance;
	/// <summary>
	/// When this is set at a scene load, OnLevelWasLoaded treats the scene as an arena and starts a
	/// fresh round.
	/// </summary>
	public static gameTimer gTimer;
	public static string version = "1.0.0";
	public static string gfxCard = string.Empty;
	public static string fps = string.Empty;

	// Licence
	public static bool DEMO = true;
	public static string userid = string.Empty;
	public static string iWoz = string.Empty;

	// Options, read at start under their own names (Awake gives their defaults)
	public static int opt_quality;
	public static int opt_nighttime;
	public static bool opt_obstacles;
	public static bool opt_gamepad;
	public static bool opt_fps;
	public static int opt_mirror;
	public static int opt_def_camera;
	public static float opt_highspeed;
	public static float opt_sensitivity;
	public static float opt_gravity;
	public static float opt_volume;
	public static bool opt_sfx;
	public static bool opt_gameoptions;

	// Menus
	public static int env_choice = 0;
	public static int car_choice = 0;
	public static int gameModeNum = 0;
	public static bool show_scores = false;
	public static bool show_instructions = false;
	public static bool show_gameoptions = false;
	public static bool show_globalscores = false;
	public static bool scores_saved = false;
	public static bool showTrophy = false;
	public static bool gameRunning = false;

	// The round
	public static float genScore = 0f;
	public static int speedScore = 0;
	/// <summary>
	/// At round start this is timedSeconds in mode 5 and 0 otherwise; rankRound uses it as the
	/// result for modes 1 to 4.
	/// </summary>
	public static float gameTimer = 0f;
	public static int countdowntogo = 0;
	public static bool can_start = false;
	public static bool pausing = false;
	public static float speedoRPM = 0f;
	public static bool buttonAcc = false;
	public static bool buttonDec = false;
	public static bool jumping = false;
	public static bool resetting = false;
	public static bool mirroring = false;
	public static string last_trig = string.Empty;
	public static int bon100 = 0;
	public static int bon500 = 0;
	public static int bon5000 = 0;
	public static int num_bonuses = 0;
	public static int hangTime = 0;
	public static int superSpin = 0;
	public static int Wheelie = 0;
	public static bool hardtoreach = false;
	public static int hardtoreach_num = 0;
	public static int outofarena_num = 0;
	public static int nextBubble = 1;
	public static int bubbleCount = 0;
	public static int numTeleports = 0;
	public static bool nitroEnabled = false;
	public static bool teleportEnabled = false;
	public static bool mirrorEnabled = false;
	public static bool superjumpEnabled = false;
	public static bool gravityEnabled = false;
	public static bool sliderEnabled = false;
	/// <summary>
	/// Multiplies a driven wheel's target speed; startRound puts it back to 1.
	/// </summary>
	public static float nitro = 1f;
	public static float nitroTime = 0f;

	// Power-up messages, each shown the first time its power-up is taken
	public static bool showMessages = true;
	public static bool showNitro = false;
	public static bool showTeleport = false;
	public static bool showMirror = false;
	public static bool showSuperjump = false;
	public static bool showGravity = false;
	public static bool showSlider = false;
	public static bool firstNitro = true;
	public static bool firstTeleport = true;
	public static bool firstMirror = true;
	public static bool firstSuperjump = true;
	public static bool firstGravity = true;
	public static bool firstSlider = true;

	public GUISkin mySkin;
	public GamepadController GPC;
	/// <summary>Normal, Start, FanFare, HighScore, ESC, Switch and Camera, found by name.</summary>
	public AudioClip[] menuSounds;
	/// <summary>The timed mode's clock and the air-speed mode's bank at the start of a round.</summary>
	public float timedSeconds = 120f;
	public int speedBank = 25000;

	// Best lists: higher scores for free play (0) and timed (5), lower times for modes 1 to 4.
	public float[] bestFreeplay = new float[5];
	public float[] bestAirspeed = new float[5];
	public float[] bestBonus = new float[5];
	public float[] bestBubble = new float[5];
	public float[] bestTrick = new float[5];
	public float[] bestTime = new float[5];
	public string[] nameFreeplay = new string[5];
	public string[] nameAirspeed = new string[5];
	public string[] nameBonus = new string[5];
	public string[] nameBubble = new string[5];
	public string[] nameTrick = new string[5];
	public string[] nameTime = new string[5];
	/// <summary>
	/// The index matches gameModeNum and the array order in bests and names; each name builds keys
	/// such as "bestTrick3" and "nameTrick3".
	/// </summary>
	private string[] modeNames = new string[] { "Freeplay", "Airspeed", "Bonus", "Bubble", "Trick", "Time" };

	private AudioSource titleTrack;

	public void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		// If no "TitleTrack" object exists, titleTrack stays null, and Start and music_volume skip
		// the music.
		GameObject music = GameObject.Find("TitleTrack");
		if (music)
		{
			DontDestroyOnLoad(music);
			titleTrack = music.audio;
		}
		gfxCard = SystemInfo.graphicsDeviceName.ToLower();

		// Each default applies only when the key has never been saved.
		opt_quality = PlayerPrefs.GetInt("opt_quality", 2);
		opt_nighttime = PlayerPrefs.GetInt("opt_nighttime", 0);
		opt_obstacles = PlayerPrefs.GetInt("opt_obstacles", 1) != 0;
		opt_gamepad = PlayerPrefs.GetInt("opt_gamepad", 0) != 0;
		opt_fps = PlayerPrefs.GetInt("opt_fps", 0) != 0;
		opt_mirror = PlayerPrefs.GetInt("opt_mirror", 0);
		opt_def_camera = PlayerPrefs.GetInt("opt_def_camera", 1);
		// Car divides by opt_highspeed, so it must not be 0.
		opt_highspeed = PlayerPrefs.GetFloat("opt_highspeed", 30f);
		opt_sensitivity = PlayerPrefs.GetFloat("opt_sensitivity", 3f);
		opt_gravity = PlayerPrefs.GetFloat("opt_gravity", 3f);
		opt_volume = PlayerPrefs.GetFloat("opt_volume", 0.5f);
		opt_sfx = PlayerPrefs.GetInt("opt_sfx", 1) != 0;
		opt_gameoptions = PlayerPrefs.GetInt("opt_gameoptions", 0) != 0;

		// Fills five slots per mode; an unsaved slot reads as 0 and an empty name, and rankRound
		// treats a 0 score as a free slot.
		for (int mode = 0; mode < modeNames.Length; mode++)
			for (int i = 0; i < bests(mode).Length; i++)
			{
				bests(mode)[i] = PlayerPrefs.GetFloat("best" + modeNames[mode] + i);
				names(mode)[i] = PlayerPrefs.GetString("name" + modeNames[mode] + i);
			}

		userid = PlayerPrefs.GetString("userid");
		iWoz = PlayerPrefs.GetString("iWoz");
	}

	/// <summary>Plays the title track, then sends the player to the demo menu, or to the title once licensed.</summary>
	public void Start()
	{
		// DEMO must be set before the scene choice below, which depends on it.
		DEMO = !CheckHS.DoCheckHS();
		if (titleTrack)
		{
			titleTrack.loop = true;
			music_volume(opt_volume);
			titleTrack.Play();
		}
		if (DEMO)
			Application.LoadLevel("_Demo");
		else
			Application.LoadLevel("_Title");
	}

	/// <summary>Car sets jumping, resetting and mirroring; each clears once its key and its gamepad button are let go.</summary>
	public void Update()
	{
		// A held gamepad button keeps the flag only while opt_gamepad is on; with it off, only the
		// keyboard button counts.
		if (!Input.GetButton("jump") && !(opt_gamepad && GamepadController.StateButton("JUMP")))
			jumping = false;
		if (!Input.GetButton("reset") && !(opt_gamepad && GamepadController.StateButton("RESET")))
			resetting = false;
		if (!Input.GetButton("mirror") && !(opt_gamepad && GamepadController.StateButton("MIRROR")))
			mirroring = false;
	}

	/// <summary>An arena starts its round afresh; a round that ended for the scores is ranked once.</summary>
	public void OnLevelWasLoaded(int level)
	{
		// gTimer is checked first, so loading an arena never ranks a round, even if showTrophy is
		// set.
		if (gTimer)
			startRound();
		else if (showTrophy)
		{
			// Cleared before ranking, so a later scene load does not rank the same round again.
			showTrophy = false;
			rankRound();
		}
	}

	private void startRound()
	{
		genScore = 0f;
		speedScore = speedBank;
		gameTimer = gameModeNum == 5 ? timedSeconds : 0f;
		can_start = false;
		pausing = false;
		gameRunning = true;
		speedoRPM = 0f;
		jumping = resetting = mirroring = false;
		last_trig = string.Empty;
		bon100 = bon500 = bon5000 = num_bonuses = 0;
		hangTime = superSpin = Wheelie = 0;
		hardtoreach = false;
		hardtoreach_num = outofarena_num = 0;
		nextBubble = 1;
		bubbleCount = 0;
		numTeleports = 0;
		nitroEnabled = teleportEnabled = mirrorEnabled = superjumpEnabled = gravityEnabled = sliderEnabled = false;
		nitro = 1f;
		nitroTime = 0f;
		showNitro = showTeleport = showMirror = showSuperjump = showGravity = showSlider = false;
		// Sets world gravity to the standard 9.81 downward at the start of each round.
		Physics.gravity = new Vector3(0f, -9.81f, 0f);
	}

	private void rankRound()
	{
		int mode = gameModeNum;
		// Modes 0 and 5 rank by score, higher is better; the other modes rank by time, lower is
		// better.
		float result = (mode == 0 || mode == 5) ? genScore : gameTimer;
		float[] best = bests(mode);
		string[] name = names(mode);
		for (int i = 0; i < best.Length; i++)
		{
			// A slot holding 0 or less counts as free, whatever the result. Example in mode 1 with
			// best [40,55,0,0,0] and result 50: slot 0 fails (50 is not below 40), slot 1 passes,
			// entries shift down, and the list becomes [40,50,55,0,0].
			if (best[i] <= 0f || ((mode == 0 || mode == 5) ? result > best[i] : result < best[i]))
			{
				// Shifting from the end drops the fifth entry and opens slot i.
				for (int j = best.Length - 1; j > i; j--)
				{
					best[j] = best[j - 1];
					name[j] = name[j - 1];
				}
				best[i] = result;
				// The entry takes the name saved under "uname"; if none is saved, PlayerPrefs
				// returns an empty string.
				name[i] = PlayerPrefs.GetString("uname");
				// All five slots are saved, because the shift moved every entry below i; a null
				// name is saved as empty.
				for (int k = 0; k < best.Length; k++)
				{
					PlayerPrefs.SetFloat("best" + modeNames[mode] + k, best[k]);
					PlayerPrefs.SetString("name" + modeNames[mode] + k, name[k] ?? string.Empty);
				}
				// Only the first qualifying slot is used; a result that beats no entry while the
				// list has no free slot is not recorded.
				return;
			}
		}
	}

	private float[] bests(int mode)
	{
		// Builds the lookup on each call; a mode outside 0 to 5 throws IndexOutOfRangeException.
		return new float[][] { bestFreeplay, bestAirspeed, bestBonus, bestBubble, bestTrick, bestTime }[mode];
	}

	private string[] names(int mode)
	{
		return new string[][] { nameFreeplay, nameAirspeed, nameBonus, nameBubble, nameTrick, nameTime }[mode];
	}

	public bool can_sfx()
	{
		return opt_sfx;
	}

	public void playMenuSound(string name)
	{
		if (!can_sfx())
			return;
		// Plays every clip with a matching name; if none matches, nothing plays.
		foreach (AudioClip clip in menuSounds)
			if (clip.name == name)
				audio.PlayOneShot(clip);
	}

	public void music_volume(float v)
	{
		if (titleTrack)
			titleTrack.volume = v;
	}

	public void Main()
	{
	}
}
