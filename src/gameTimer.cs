/*
 * Runs one play session from setup to the end fade. Awake registers the component with
 * GameManager, picks a bonus spin rate from the quality option and turns camera effects on or off.
 * Start reads the best score for the game mode, puts power-ups, bubbles and point bonuses on
 * tagged markers, and spawns the chosen car on a random spawn point. It then wires the car to the
 * follow camera, starts the watcher coroutines and waits on the countdown. Update forces
 * Time.timeScale to tscale, handles the player keys, spins bonuses and advances or ends the mode
 * timer, handing the end to Waiting, which fades and loads the title scene. OnGUI draws from the
 * shared fields countdown, faderBack, faderText and outofbounds and the GameManager flags; in this
 * class GameManager.can_start is set only at the end of countdown_go, and most of Update waits for
 * it.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class gameTimer : MonoBehaviour
{

	public GUISkin mySkin;
	public Camera camMain;
	public Collider camCollider;
	public AudioClip audio_countdown_beep;
	public AudioClip audio_countdown_go;
	public AudioClip audio_slowmo;
	public AudioClip audio_a10sec;
	public GameObject bonus_100p;
	public GameObject bonus_500p;
	public GameObject bonus_5000p;
	public GameObject bonus_1to41;
	/// <summary>
	/// Set in Start to the car's "Mirror" child; Update shows or hides it when the mirror option
	/// cycles.
	/// </summary>
	public static GameObject rev_mirror;

	/// <summary>
	/// Update copies this value into Time.timeScale every frame: 1 is normal speed, 0 is paused and
	/// 0.2 is slow motion.
	/// </summary>
	private float tscale = 1;
	private int b_mirror = 99;
	private int b_superjump = 99;
	private int b_teleport = 99;
	private int b_nitro = 99;
	private int b_gravity = 99;

	public SmoothFollow follow;
	/// <summary>
	/// The car spawned in Start; Caroutofbounds and reSpawnCar move it.
	/// </summary>
	private GameObject car;
	public Car cLogic;

	/// <summary>
	/// Indexed by GameManager.car_choice, and each entry is loaded as "cars/" plus the name from
	/// Resources, so a choice outside 0–9 throws in Start.
	/// </summary>
	private string[] carNames = new string[] {
		"Car_Razor",
		"Car_Buzz",
		"Car_Flame",
		"Car_Truck",
		"Car_Trike",
		"Car_General",
		"Car_Hummer",
		"Car_Zorg",
		"Car_Striker",
		"Car_Policecar"
	};

	public GameObject bon_nitro;
	public GameObject bon_teleport;
	public GameObject bon_mirror;
	public GameObject bon_superjump;
	public GameObject bon_gravity;
	public GameObject bon_slider;

	public Texture2D pause_gui;
	public Transform teleport;

	/// <summary>
	/// Alpha of the full-screen black box in OnGUI, where 1 hides the scene and 0 or less draws
	/// nothing; Awake, doFader and Waiting drive it.
	/// </summary>
	public float faderBack = 0;
	/// <summary>
	/// Alpha of the end message label drawn over the black box; only Waiting raises it.
	/// </summary>
	private float faderText = 0;
	/// <summary>
	/// Update starts Waiting only while this is true, and Waiting clears it at once, so the end
	/// sequence starts a single time per session.
	/// </summary>
	private bool fadeOk = true;

	/// <summary>
	/// Picks the end label: true draws "game_cancelled" and false draws "well_done".
	/// </summary>
	private bool did_quit = false;

	/// <summary>
	/// True during the two seconds between a fall and the respawn, while OnGUI shows the
	/// "outofarena" banner.
	/// </summary>
	private bool outofbounds = false;
	public ParticleEmitter teleport_particle;

	private bool showCrazy = false;
	private bool showTimed = false;
	private bool showTrick = false;
	private bool showBubble = false;
	private bool showAir = false;
	private bool showBonus = false;
	private bool showWait = false;

	public Texture2D p_Gravity;
	public Texture2D p_Superjump;
	public Texture2D p_Nitro;
	public Texture2D p_Mirror;
	public Texture2D p_Teleport;
	public Texture2D p_Slider;

	/// <summary>
	/// OnGUI draws the countdown panel while this is 1 to 4; countdown_go steps it through 3, 2, 1
	/// and then 0, which hides the panel.
	/// </summary>
	private int countdown = 4;
	private string countdown_type = string.Empty;
	/// <summary>
	/// The text "Not Set Yet" is a marker checked by OnGUI and countdown_go; it stays when the mode
	/// has no best score above 0 or the mode number is none of 0 to 5.
	/// </summary>
	private string countdown_score = "Not Set Yet";
	private string countdown_name = "Not Set Yet";
	/// <summary>
	/// Null until countdown_go loads the first image, so the panel can't show before then.
	/// </summary>
	private Texture2D countdownBack;

	public Cubemap myCubeMap;

	private Transform carTransform;

	/// <summary>
	/// Read once when the component is created; OnGUI lays out against these values and doesn't
	/// follow later resolution changes.
	/// </summary>
	private int screenWidth = Screen.width;
	private int screenWidthHalf = Screen.width / 2;
	private int screenHeight = Screen.height;
	private int screenHeightHalf = Screen.height / 2;

	/// <summary>
	/// Objects spun by Update; Start and fill_powerup_places add to it, and Update drops entries
	/// whose object has been destroyed.
	/// </summary>
	private UnityScript.Lang.Array bonusestospin = new UnityScript.Lang.Array();
	private Transform tbonus;
	/// <summary>
	/// Update spins bonuses only every spinModulator-th frame and multiplies the angle by the same
	/// value, so the average speed stays near 50 degrees per second. At 60 fps with 4, each spin is
	/// 200 × 1/60 ≈ 3.3 degrees, 15 times a second, which makes 50.
	/// </summary>
	private int spinModulator = 2;


	public void Awake()
	{
		// Published as GameManager.gTimer before any Start runs, so other components can reach
		// this instance from their own Start.
		GameManager.gTimer = this;

		// Lower quality spins less often: quality 0 gives 4, quality 1 gives 3, and 2 or more
		// gives 2.
		if (GameManager.opt_quality < 1)
			spinModulator = 4;
		else if (GameManager.opt_quality < 2)
			spinModulator = 3;
		else
			spinModulator = 2;
		
		camMain = Camera.main;

		// String.Contains is case sensitive, so effects turn on only when gfxCard holds lowercase
		// "geforce" and none of the listed model numbers. Any other card, or quality 0, turns off
		// both effects.
		if (SystemInfo.supportsImageEffects 
		    && GameManager.opt_quality > 0
		    && GameManager.gfxCard.Contains("geforce") 
		    && !GameManager.gfxCard.Contains("5200") 
		    && !GameManager.gfxCard.Contains("5500") 
		    && !GameManager.gfxCard.Contains("6100") 
		    && !GameManager.gfxCard.Contains("7300") 
		    && !GameManager.gfxCard.Contains("7600") 
		    && !GameManager.gfxCard.Contains("8880")) {
			// Motion blur needs quality 2 or more, while glow needs only quality 1. Each
			// GetComponent result is cast and used directly, so the main camera must carry both
			// MotionBlur and GlowEffect.
			if (GameManager.opt_quality > 1)
				((Behaviour)camMain.GetComponent(typeof(MotionBlur))).enabled = true;
			else
				((Behaviour)camMain.GetComponent(typeof(MotionBlur))).enabled = false;

			((Behaviour)camMain.GetComponent(typeof(GlowEffect))).enabled = true;
		} else {
			((Behaviour)camMain.GetComponent(typeof(GlowEffect))).enabled = false;
			((Behaviour)camMain.GetComponent(typeof(MotionBlur))).enabled = false;
		}

		// Starts fully black, so the first frame hides the level until doFader("IN") in Start
		// fades it in.
		faderBack = 1;
	}

	
	/// <summary>
	/// Unity runs this as a coroutine; everything before the last yield happens in the first frame,
	/// and the final yield keeps it alive until the countdown ends.
	/// </summary>
	public IEnumerator Start()
	{

		// Time.timeScale is global and survives a scene load, so both it and tscale are reset
		// here.
		Time.timeScale = 1;
		tscale = 1;

		// Change timers etc.
		int gameMode = GameManager.gameModeNum;

		// Each mode sets the countdown heading. Only when the top stored entry (index 0) is above
		// 0 does it replace the score marker with that value and the name with "BY " plus the
		// stored name.
		if (gameMode == 0) {
		
			#region freeplay
			countdown_type = "Best Score";
			if (GameManager.instance.bestFreeplay[0] > 0) {
				countdown_score = GameManager.instance.bestFreeplay[0].ToString();
				countdown_name = "BY " + GameManager.instance.nameFreeplay[0];
			}
		
		
			#endregion

		} else if (gameMode == 1) {
		
			#region speedfun
			countdown_type = "Best Time";
			if (GameManager.instance.bestAirspeed[0] > 0) {
				countdown_score = GameManager.instance.bestAirspeed[0].ToString();
				countdown_name = "BY " + GameManager.instance.nameAirspeed[0];
			}
		
			#endregion
		
		} else if (gameMode == 2) {
		
			#region bonus hunt
			countdown_type = "Best Time";
			if (GameManager.instance.bestBonus[0] > 0) {
				countdown_score = GameManager.instance.bestBonus[0].ToString();
				countdown_name = "BY " + GameManager.instance.nameBonus[0];
			}
		
			#endregion
		
		} else if (gameMode == 3) {
		

			#region countdown bubble
			countdown_type = "Best Time";
		
			if (GameManager.instance.bestBubble[0] > 0) {
				countdown_score = GameManager.instance.bestBubble[0].ToString();
				countdown_name = "BY " + GameManager.instance.nameBubble[0];
			}
		
			#endregion
		
		} else if (gameMode == 4) {
		
			#region trick attack
			countdown_type = "Best Time";
			if (GameManager.instance.bestTrick[0] > 0) {
				countdown_score = GameManager.instance.bestTrick[0].ToString();
				countdown_name = "BY " + GameManager.instance.nameTrick[0];
			}
		
			#endregion
		
		} else if (gameMode == 5) {
		
			#region timed
		
			countdown_type = "Best Score";
			if (GameManager.instance.bestTime[0] > 0) {
				countdown_score = GameManager.instance.bestTime[0].ToString();
				countdown_name = "BY " + GameManager.instance.nameTime[0];
			}
			#endregion
		
		}


		// Allows the end sequence again for this session.
		fadeOk = true;

		// Runs before the point bonuses, so the power-ups also join bonusestospin.
		fill_powerup_places();

		// GameObject.Find returns null when "_Obsticles" is absent, so the guard skips the call
		// instead of throwing.
		if (GameManager.opt_quality < 1 || !GameManager.opt_obstacles) {
			GameObject _obs = GameObject.Find("_Obsticles");
			if (_obs)
				_obs.SetActiveRecursively(false);
		}


		GameManager.countdowntogo = 3;

		// Bubble mode places 11 bubbles numbered 1 to 11 on random "wp1to41" markers.
		if (GameManager.gameModeNum == 3) {
			int it = 1;
			int spawnindex = 1;
			int pick = 99;
			GameObject bubble = null;
			GameObject[] all1to41 = GameObject.FindGameObjectsWithTag("wp1to41");


			// Each chosen marker is removed with DestroyImmediate and the tag search is run again,
			// so no marker is used twice. A deferred Destroy would leave the marker in the next
			// search of the same frame. With no markers left, Random.Range(0, 0) returns 0 and
			// indexing the empty array throws, so at least 11 markers are needed.
			for (int i = 1; i <= 11; i++) {
				pick = UnityEngine.Random.Range(0, all1to41.Length);
				
				bubble = (GameObject)UnityEngine.Object.Instantiate(bonus_1to41, all1to41[pick].transform.position, Quaternion.identity);
				// The object name and the floating text both carry the bubble's order number.
				bubble.transform.name = it.ToString();
				((TextMesh)bubble.GetComponent("TextMesh")).text = it.ToString();
				UnityEngine.Object.DestroyImmediate(all1to41[pick].gameObject);
				all1to41 = GameObject.FindGameObjectsWithTag("wp1to41");
				it = it + 1;
			}
		}

		// Runs in every mode, after any bubbles are placed.
		GameObject bonus1to21 = GameObject.Find("_1to21");
		Destroy(bonus1to21);



		// Point bonuses appear only in freeplay, timed and bonus hunt. Here num_bonuses is reset
		// to the marker count; in other modes it keeps whatever value it held and still gets the
		// one-fifth cut below.
		if (GameManager.gameModeNum == 0 || GameManager.gameModeNum == 5 || GameManager.gameModeNum == 2) {
			GameObject[] all100p = GameObject.FindGameObjectsWithTag("wp100p");
			GameManager.num_bonuses = all100p.Length;

			// Each marker is swapped for a bonus with its position and rotation. A deferred
			// Destroy is enough here because the tag search isn't repeated.
			foreach (GameObject f100p in all100p) {
				GameObject b100 = (GameObject)UnityEngine.Object.Instantiate(bonus_100p, f100p.transform.position, f100p.transform.rotation);
				b100.name = "bonus_100p";
				bonusestospin.Add(b100);
				Destroy(f100p);
			}

			GameObject[] all500p = GameObject.FindGameObjectsWithTag("wp500p");
			GameManager.num_bonuses += all500p.Length;

			foreach (GameObject f500p in all500p) {
				GameObject b500 = (GameObject)UnityEngine.Object.Instantiate(bonus_500p, f500p.transform.position, f500p.transform.rotation);
				b500.name = "bonus_500p";
				bonusestospin.Add(b500);
				Destroy(f500p);
			}
		
			GameObject[] all5000p = GameObject.FindGameObjectsWithTag("wp5000p");
			GameManager.num_bonuses += all5000p.Length;

			foreach (GameObject f5000p in all5000p) {
				GameObject b5000 = (GameObject)UnityEngine.Object.Instantiate(bonus_5000p, f5000p.transform.position, f5000p.transform.rotation);
				b5000.name = "bonus_5000p";
				bonusestospin.Add(b5000);
				Destroy(f5000p);
			}
		}


		// One fifth of the bonuses, rounded down, is taken off the target count, so the player
		// only has to collect the rest. For example, 23 placed bonuses gives 23 / 5 = 4, and the
		// target becomes 19. With fewer than 5 bonuses nothing is taken off.
		int bonusesTakenOff = GameManager.num_bonuses / 5;
		GameManager.num_bonuses = GameManager.num_bonuses - bonusesTakenOff;


		// Random.Range with int bounds excludes the upper one, so rnd is always a valid index when
		// at least one "spawn" object exists; with none, the index into the empty array throws.
		int spawnCount = 99;
		GameObject[] car_spawnpoints = GameObject.FindGameObjectsWithTag("spawn");
		spawnCount = car_spawnpoints.Length;
		int rnd = UnityEngine.Random.Range(0, spawnCount);
		while (rnd == spawnCount)
			rnd = UnityEngine.Random.Range(0, spawnCount);

		// The prefab must exist under Resources and carry a Car component, which the next lines
		// read.
		GameObject carPrefab = (GameObject)Resources.Load("cars/" + carNames[GameManager.car_choice]);
		car = (GameObject)UnityEngine.Object.Instantiate(carPrefab, car_spawnpoints[rnd].transform.position, car_spawnpoints[rnd].transform.rotation);
		car.name = "Car";
		carTransform = car.transform;
		
		cLogic = (Car)car.gameObject.GetComponent("Car");
		
		// The car and camera are wired both ways: the car gets this timer and the follow camera,
		// and the camera gets the car's transform, logic and camera anchor points.
		cLogic.gTimer = this;
		cLogic.camMAIN = follow;

		follow.target = carTransform;
		follow.carLogic = cLogic;
		follow.targetPOV = cLogic.camPOV;
		follow.targetCam = cLogic.camTARGET;
		follow.targetFollow = cLogic.camFollow;
		follow.targetLook = cLogic.camLook;

		// Transform.position returns a copy, so each axis is read, changed and written back. A car
		// at (10, 2, -5) puts the camera at (10, 22, -5), 20 units above it.
		Vector3 pos = follow.transform.position;
		pos.x = car.transform.position.x;
		follow.transform.position = pos;
		
		Vector3 pos2 = follow.transform.position;
		pos2.z = car.transform.position.z;
		follow.transform.position = pos2;

		Vector3 pos3 = follow.transform.position;
		pos3.y = car.transform.position.y + 20f;
		follow.transform.position = pos3;

		// The camera collider ignores every collider on the car and its children, so the two never
		// push each other.
		if (camCollider) {
			foreach (Collider c in car.gameObject.GetComponentsInChildren(typeof(Collider)))
				Physics.IgnoreCollision(camCollider, c);
		}

		car.rigidbody.velocity = Vector3.zero;

		// Transform.Find returns null when there is no child named "Mirror", and reading
		// .gameObject from it then throws.
		rev_mirror = carTransform.Find("Mirror").gameObject;


		// Both watchers loop forever on this component and stop only when it is destroyed with the
		// scene.
		StartCoroutine(Caroutofbounds());
		
		StartCoroutine(hardtoreach());
		
		StartCoroutine(doFader("IN"));

		// Started on the GPC component, so it runs on that object and not on this one.
		GameManager.instance.GPC.StartCoroutine(GameManager.instance.GPC.showGamepad(GameManager.opt_gamepad));

		// Start ends only when countdown_go returns.
		yield return StartCoroutine(countdown_go());
	}

	/// <summary>
	/// Each "teleportspawner" object is swapped for a teleport instance with the same pose, named
	/// in order. Three spawners give myTeleport_0 to myTeleport_2 and set numTeleports to 3.
	/// </summary>
	public void spawnTeleports()
	{
		GameObject[] spawners = GameObject.FindGameObjectsWithTag("teleportspawner");
		int num = 0;

		foreach (GameObject spawner in spawners) {
			Transform tp = (Transform)UnityEngine.Object.Instantiate(teleport, spawner.transform.position, spawner.transform.rotation);
			tp.name = "myTeleport_" + num;
			num++;
			Destroy(spawner.gameObject);
		}

		GameManager.numTeleports = spawners.Length;
	}

	#region fader & waiting

	/// <summary>
	/// End sequence: the text fades in over about one second while the background rises to half,
	/// holds for t seconds, and then the text fades out while the background darkens. A title scene
	/// load follows.
	/// </summary>
	public IEnumerator Waiting(float t, string level)
	{
		fadeOk = false;

		// A false result from CheckHS.DoCheckHS sets GameManager.DEMO before the fade begins.
		if (!CheckHS.DoCheckHS ())
			GameManager.DEMO = true;

		// The background is capped at 0.5 while the text comes up. Starting from 0, it reaches 0.5
		// after about half a second and stays there until the text reaches 1.
		while (faderText < 1f) {
			
			if (faderBack < 0.5f)
				faderBack = faderBack + Time.deltaTime;
			else
				faderBack = 0.5f;
			
			faderText = faderText + Time.deltaTime;
			yield return 0;
		} 
		
		faderBack = 0.5f;
		faderText = 1;

		// WaitForSeconds uses scaled time, so the hold lasts t seconds at timeScale 1.
		yield return new WaitForSeconds(t);
		
		// Both values change by the same frame step, so when the text reaches 0 the background has
		// gone past 1; the next lines snap both to their final values.
		while (faderText > 0f) {
			faderBack = faderBack + Time.deltaTime;
			faderText = faderText - Time.deltaTime;
			yield return 0;
		}
		
		faderBack = 1;
		faderText = 0;
		
		yield return new WaitForSeconds(0.2f);

		// The level argument only decides showTrophy; the scene loaded is always "_Title".
		// Waiting(2, "_Scores") sets the flag and then loads "_Title".
		if (level == "_Scores")
			GameManager.showTrophy = true;

		Application.LoadLevel("_Title");
	}

	/// <summary>
	/// "IN" takes faderBack from 1 down to 0 or just below, and "OUT" takes it from 0 up to 1, each
	/// in about one second of scaled time. Any other string does nothing.
	/// </summary>
	public IEnumerator doFader(string dir)
	{
		if (dir == "IN") {
			faderBack = 1;

			while (faderBack > 0f) {
				faderBack = faderBack - Time.deltaTime;
				yield return 0;
			}

		} else if (dir == "OUT") {
			faderBack = 0;

			while (faderBack < 1f) {
				faderBack = faderBack + Time.deltaTime;
				yield return 0;
			}
		}
	}

	#endregion fader & waiting

	#region Car Out of Bounds

	/// <summary>
	/// Checks once a second, so a falling car can drop well below -50 before it is caught.
	/// </summary>
	public IEnumerator Caroutofbounds()
	{
		while (true) {

			// A fall counts as a stunt: it plays the fanfare, adds 7500 to genScore and counts one
			// more exit from the arena.
			if (car && carTransform.position.y < -50f) {
				GameManager.instance.playMenuSound("FanFare");
				GameManager.genScore += 7500;
				GameManager.outofarena_num = GameManager.outofarena_num + 1;

				outofbounds = true;
				// outofbounds stays true for these two seconds, so OnGUI shows the banner before
				// the respawn.
				yield return new WaitForSeconds(2);

				reSpawnCar();
				UnityEngine.Object.Instantiate(teleport_particle, carTransform.position, Quaternion.identity);
				outofbounds = false;
				
			}

			// This wait follows a respawn as well, so the next check comes three seconds after a
			// fall.
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Moves the existing car to a random "spawn" point. Its velocity is cleared and it is turned
	/// to the world axes, not to the spawn point's rotation.
	/// </summary>
	public void reSpawnCar()
	{
		GameObject[] car_spawnpoints = GameObject.FindGameObjectsWithTag("spawn");
		int _rand = UnityEngine.Random.Range(0, car_spawnpoints.Length);

		car.rigidbody.velocity = Vector3.zero;
		carTransform.rotation = Quaternion.identity;
		carTransform.position = car_spawnpoints[_rand].transform.position;
	}
	#endregion Car Out of Bounds

	#region IsThisPossible
	/// <summary>
	/// Polls the flag every half second. Once GameManager.hardtoreach is set, it plays the fanfare
	/// and leaves the flag on for two seconds, during which OnGUI shows the "hardtoreach" banner,
	/// and then clears it.
	/// </summary>
	public IEnumerator hardtoreach()
	{
		while (true) {

			if (!GameManager.hardtoreach) {
				yield return new WaitForSeconds(0.5f);
				continue;
			}

			GameManager.instance.playMenuSound("FanFare");
			yield return new WaitForSeconds(2);
			GameManager.hardtoreach = false;
		}
	}
	#endregion IsThisPossible

	#region Update

	/// <summary>
	/// The order matters. Escape works even before the countdown ends. Pause and screenshot need
	/// can_start, and the spinning, slow motion, toggles and mode timer are also skipped while
	/// paused.
	/// </summary>
	public void Update()
	{
		// Time.timeScale is set back to tscale on every frame. Pause and slow motion therefore go
		// through tscale and not through Time.timeScale.
		if (tscale != Time.timeScale)
			Time.timeScale = tscale;


		// Escape has three outcomes. Before the countdown ends it loads the title at once. In
		// freeplay with a score it ends as "well_done" with the trophy flag. Otherwise it marks
		// the game cancelled.
		if (Input.GetKeyDown(KeyCode.Escape) || (GameManager.opt_gamepad && GamepadController.StateButtonDown("EXIT"))) {

			if (GameManager.gameModeNum == 0 && GameManager.genScore > 0)
				GameManager.instance.playMenuSound("HighScore");
			else
				GameManager.instance.playMenuSound("ESC");

			GameManager.instance.music_volume(GameManager.opt_volume);

			// This path skips the fade and Waiting entirely.
			if (!GameManager.can_start) {
				GameManager.gameRunning = false;
				Application.LoadLevel("_Title");
			} else if (GameManager.gameModeNum == 0 && GameManager.genScore > 0) {
				did_quit = false;
				
				if (fadeOk)
					StartCoroutine(Waiting(2, "_Scores"));
			} else {
				
				did_quit = true;
				GameManager.gameRunning = false;
				
				if (fadeOk)
					StartCoroutine(Waiting(2, "_Title"));
			}
		}


		if (!GameManager.can_start)
			return;

		// Pause works only through tscale, which this same Update copies into Time.timeScale on
		// the next frame.
		if (Input.GetButtonDown("Pause") || (GameManager.opt_gamepad && GamepadController.StateButtonDown("PAUSE"))) {
			GameManager.instance.playMenuSound("Switch");
			
			if (GameManager.pausing) {
				GameManager.pausing = false;
				tscale = 1;
			} else {
				GameManager.pausing = true;
				tscale = 0;
			}
		}

		if (Input.GetButtonDown("Screengrab")) {
			GameManager.instance.playMenuSound("Camera");
			// Time.time in the file name keeps separate screenshots from overwriting one another.
			Application.CaptureScreenshot("StuntMANIA Screenshot " + Time.time + ".png");
		}


		if (GameManager.pausing)
			return;

		// When an entry is removed, i still increments, so the entry that moves into slot i is
		// skipped this pass and reached on a later one.
		if (Time.frameCount % spinModulator == 0) {
			int i = 0;
			while (i < bonusestospin.Count) {
				GameObject spinner = bonusestospin[i] as GameObject;
				if (spinner)
					spinner.transform.Rotate((new Vector3(1,0,1)) * Time.deltaTime * (50 * spinModulator));
				else
					bonusestospin.RemoveAt(i);

				i++;
			}
		}

		// slowmo
		if (Input.GetButton("Slowmo") || (GameManager.opt_gamepad && GamepadController.StateButton("SLOWMO"))) {

			if (GameManager.instance.can_sfx () && !audio.isPlaying) {
				audio.clip = audio_slowmo;
				audio.Play();
			}

			// The sound starts only when the audio source is idle, so holding the button doesn't
			// restart it every frame.
			tscale = 0.2f;
		} else if (tscale != 1f) {
            audio.Stop();
            tscale = 1f;
        }

		// toggle fps
		if (Input.GetKeyDown(KeyCode.F)) {
			GameManager.instance.playMenuSound("Switch");
			// Saved as 1 or 0 so the choice survives a restart.
			GameManager.opt_fps = !GameManager.opt_fps;
			PlayerPrefs.SetInt("opt_fps", (!GameManager.opt_fps) ? 0 : 1);
		}

		// change cam
		if (Input.GetButtonDown("Change Camera") || (GameManager.opt_gamepad && GamepadController.StateButtonDown("TOGGLECAM")))
			follow.StartCoroutine(follow.changeCamera());

		// turn on/off mirror
		if (Input.GetButtonDown("rearViewmirror")) {
			GameManager.instance.playMenuSound("Switch");
			// The option cycles 0, 1, 2, 3 and back to 0. Only 0 hides the mirror; 1 to 3 all show
			// it.
			GameManager.opt_mirror++;
			
			if (GameManager.opt_mirror > 3)
				GameManager.opt_mirror = 0;
			
			PlayerPrefs.SetInt("opt_mirror", GameManager.opt_mirror);
			
			if (GameManager.opt_mirror == 0)  {
				if (rev_mirror.active)
					rev_mirror.SetActiveRecursively(false);

			} else {
				if (!rev_mirror.active)
					rev_mirror.SetActiveRecursively(true);

			}
		}

		// speedo
		GameManager.speedoRPM = Mathf.Clamp(cLogic.myRM * 3.6f, 0, 100);
		
		int gameMode = GameManager.gameModeNum;

		// Modes 0 to 4 count gameTimer up. Modes 1 to 4 each stop at their goal, round to tenths
		// and start Waiting; since the goal state lasts, the timer stops growing, and fadeOk keeps
		// Waiting from starting twice.
		if (gameMode == 0) {
			#region freemode
			GameManager.gameTimer += Time.deltaTime;
			#endregion freemode
		
		} else if (gameMode == 1) {
		
			#region speedfun
		
			// Speed mode ends when speedScore falls to 0 or below.
			if (GameManager.speedScore > 0) {
				GameManager.gameTimer += Time.deltaTime;
			} else if (fadeOk) {
				// Rounding to tenths: 12.345 becomes 123.45, rounds to 123 and ends as 12.3.
				GameManager.gameTimer = Mathf.Round(GameManager.gameTimer * 10) / 10;

				StartCoroutine(Waiting(2, "_Scores"));
				GameManager.instance.playMenuSound("HighScore");
			}
		
			#endregion
		
		} else if (gameMode == 2) {
		
			#region bonus hunt
			if (GameManager.num_bonuses > 0) {
				GameManager.gameTimer += Time.deltaTime;
			} else if (fadeOk) {
				StartCoroutine(Waiting(2, "_Scores"));
				GameManager.gameTimer = Mathf.Round(GameManager.gameTimer * 10) / 10;

				GameManager.instance.playMenuSound("HighScore");
			}
		
			#endregion
		
		} else if (gameMode == 3) {
		
			#region bubble attack
			// Bubble mode ends only when bubbleCount is exactly 11, the number of bubbles placed
			// in Start.
			if (GameManager.bubbleCount != 11) {
				GameManager.gameTimer += Time.deltaTime;
			} else if (fadeOk) {
				GameManager.gameTimer = Mathf.Round(GameManager.gameTimer * 10) / 10;
				StartCoroutine(Waiting(2, "_Scores"));
				GameManager.instance.playMenuSound("HighScore");
			}
		
			#endregion
		
		} else if (gameMode == 4) {
		
			#region trick attack
			// Trick mode needs all three at once: superSpin of at least 20, and hangTime and
			// Wheelie of at least 10 each.
			if (GameManager.superSpin <= 19 || GameManager.hangTime <= 9 || GameManager.Wheelie <= 9) {
				GameManager.gameTimer += Time.deltaTime;
			} else if (fadeOk) {
				GameManager.gameTimer = Mathf.Round(GameManager.gameTimer * 10) / 10;
				StartCoroutine(Waiting(2, "_Scores"));
				GameManager.instance.playMenuSound("HighScore");
			}
		
			#endregion
		
		} else if (gameMode == 5) {
		
			#region timed
			// Timed mode counts down, and its final timer isn't rounded.
			if (GameManager.gameTimer > 0f) {
				float last = GameManager.gameTimer;
				GameManager.gameTimer -= Time.deltaTime;

				// Each cue fires once, on the frame the timer enters a 0.4 s window around the
				// mark. That is 60 s, 30 s and 10 s left.
				if ((GameManager.gameTimer < 60.2f && last >= 60.2f)
				    && GameManager.instance.can_sfx ())
					audio.PlayOneShot(audio_countdown_beep);

				if ((GameManager.gameTimer < 30.2f && last >= 30.2f)
				    && GameManager.instance.can_sfx ())
					audio.PlayOneShot(audio_countdown_beep);

				// The ten-second cue goes through playSound, which lowers the music while the clip
				// plays.
				if ((GameManager.gameTimer < 10.2f && last >= 10.2f)
				    && GameManager.instance.can_sfx ())
					StartCoroutine(playSound(audio_a10sec));
				
			} else {
				if (fadeOk) {
					StartCoroutine(Waiting(2, "_Scores"));
					GameManager.instance.playMenuSound("HighScore");
				}

			}
		
			#endregion
		
		}
	}
	#endregion Update

	/// <summary>
	/// Puts the six power-ups on distinct random "powerup" markers. Each used marker is removed
	/// with DestroyImmediate and the tag search is rerun, as with the bubbles. The last pick leaves
	/// its marker, so at least six markers are needed.
	/// </summary>
	public void fill_powerup_places()
	{
		GameObject[] places = GameObject.FindGameObjectsWithTag("powerup");
		int pick = UnityEngine.Random.Range(0, places.Length);

		UnityEngine.Object powerup = Instantiate(bon_nitro, places[pick].transform.position, places[pick].transform.rotation);
		powerup.name = "bonus_nitro";
		bonusestospin.Add(powerup);
		UnityEngine.Object.DestroyImmediate(places[pick]);
		places = GameObject.FindGameObjectsWithTag("powerup");
		
		pick = UnityEngine.Random.Range(0, places.Length);
		powerup = Instantiate(bon_mirror, places[pick].transform.position, places[pick].transform.rotation);
		powerup.name = "bonus_mirror";
		bonusestospin.Add(powerup);
		UnityEngine.Object.DestroyImmediate(places[pick]);
		places = GameObject.FindGameObjectsWithTag("powerup");
		
		pick = UnityEngine.Random.Range(0, places.Length);
		powerup = Instantiate(bon_superjump, places[pick].transform.position, places[pick].transform.rotation);
		powerup.name = "bonus_superjump";
		bonusestospin.Add(powerup);
		UnityEngine.Object.DestroyImmediate(places[pick]);
		places = GameObject.FindGameObjectsWithTag("powerup");
		
		pick = UnityEngine.Random.Range(0, places.Length);
		powerup = Instantiate(bon_teleport, places[pick].transform.position, places[pick].transform.rotation);
		powerup.name = "bonus_teleport";
		bonusestospin.Add(powerup);
		UnityEngine.Object.DestroyImmediate(places[pick]);
		places = GameObject.FindGameObjectsWithTag("powerup");	

		pick = UnityEngine.Random.Range(0, places.Length);
		powerup = Instantiate(bon_gravity, places[pick].transform.position, places[pick].transform.rotation);
		powerup.name = "bonus_gravity";
		bonusestospin.Add(powerup);
		UnityEngine.Object.DestroyImmediate(places[pick]);
		places = GameObject.FindGameObjectsWithTag("powerup");		
				
		pick = UnityEngine.Random.Range(0, places.Length);
		powerup = Instantiate(bon_slider, places[pick].transform.position, places[pick].transform.rotation);
		powerup.name = "bonus_slider";
		bonusestospin.Add(powerup);
		
		GameObject _ph = GameObject.Find("_Powerups");
		GameObject.Destroy(_ph);

	}

	/// <summary>
	/// GUI.color is a struct copy, so it is read, its alpha changed and written back. The new alpha
	/// holds for every later GUI call in this pass until changed again.
	/// </summary>
	private static void SetGuiAlpha(float alpha)
	{
		Color c = GUI.color;
		c.a = alpha;
		GUI.color = c;
	}


	#region GUI
	/// <summary>
	/// Later calls draw on top, so the layers run countdown, pause, power-up messages, banners and
	/// the fader last, which covers everything beneath it.
	/// </summary>
	public void OnGUI() 
	{
		GUI.skin = GameManager.instance.mySkin;
		GUI.depth = 1;
		
		// countdownBack stays null until countdown_go loads the first image, so the panel stays
		// hidden during the first frame.
		if (countdown > 0 && countdown < 5 && countdownBack != null) {
		
			SetGuiAlpha(0.5f);
			GUI.Box(new Rect(0 , 0 , screenWidth, screenHeight), string.Empty, "black");


			
				SetGuiAlpha(1);
				// textures
				GUI.DrawTexture(new Rect(screenWidthHalf - 128, screenHeightHalf - 128, 256, 256), countdownBack);
				// Best score, time and name show only when a stored best exists for the mode.
				if (countdown_score != "Not Set Yet") {
					// time & score & name
					SetGuiAlpha(0.75f);
					GUI.Label(new Rect(screenWidthHalf - 128, screenHeightHalf - 104, 256, 20), countdown_type, "interface_values_small");
					GUI.Label(new Rect(screenWidthHalf - 128, screenHeightHalf - 82, 256, 20), countdown_score, "interface_values");
					GUI.Label(new Rect(screenWidthHalf - 128, screenHeightHalf + 67, 256, 20), countdown_name, "interface_values");
				}
			
		}

		if (GameManager.pausing) {
			GUI.DrawTexture(new Rect(screenWidthHalf - 320, screenHeightHalf - 240, 640, 480), pause_gui);
			
		}

		// Each message dims the screen and shows a boxed panel with an icon, a title, help text
		// and a close control.
		if (GameManager.showMessages) {
			
			// This is a separate if, while nitro through teleport form one else-if chain. So the
			// drift message can appear together with one other, and among the chain only the first
			// flag set shows.
			if (GameManager.showSlider) {
			
				#region slider msg
				SetGuiAlpha(0.5f);
				GUI.Box(new Rect(0 , 0 , screenWidth, screenHeight), string.Empty, "black");
				
					SetGuiAlpha(1);
					GUILayout.BeginArea(new Rect(screenWidthHalf - 200, screenHeightHalf - 120, 400, 250), string.Empty, "SM_BOX_SMALL_Y");
					GUILayout.BeginVertical();
					GUILayout.Space(5);
					
					GUILayout.BeginHorizontal();
					
					GUILayout.Label(p_Slider, GUILayout.Width(64), GUILayout.Height(64));
					
					GUILayout.BeginVertical();
					GUILayout.Label("MEGA DRIFT Power-Up", "labelheaderFirst");
					GUILayout.Label("Congratulations on collecting the MEGA DRIFT Power-Up.\n\nYou will now see the Mega Drift Icon on the left of your game interface.");	
					GUILayout.Label("Use your arrow keys while mid-air to get even more Drift!");	
					GUILayout.EndVertical();
					
					GUILayout.Space(10);
					GUILayout.EndHorizontal();
					
					GUILayout.FlexibleSpace();
					
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					
					// On a gamepad, a held BRAKE closes the message, so it closes on any OnGUI
					// call while the button is down.
					if (GameManager.opt_gamepad) {
						GUILayout.Label("CLICK [BRAKE] TO CLOSE", "BUTTON", GUILayout.Width(300), GUILayout.Height(26));
						if (GamepadController.StateButton("BRAKE")) {
							GameManager.instance.playMenuSound("Normal");
							GameManager.showSlider = false;
						}
					} else if (GUILayout.Button("CLICK THIS OR PRESS ENTER TO CLOSE", GUILayout.Width(300), GUILayout.Height(26)) || (Event.current.keyCode == KeyCode.Return && Event.current.type == EventType.KeyDown)) {
						GameManager.instance.playMenuSound("Normal");
						GameManager.showSlider = false;
					}
					
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(10);
					GUILayout.EndVertical();
					
					GUILayout.EndArea();
				#endregion 
				
			}

			if (GameManager.showNitro) {
				
				#region nitro msg
				SetGuiAlpha(0.5f);
				GUI.Box(new Rect(0 , 0 , screenWidth, screenHeight), string.Empty, "black");
				
				
					SetGuiAlpha(1);
					GUILayout.BeginArea(new Rect(screenWidthHalf - 200, screenHeightHalf - 120, 400, 250), string.Empty, "SM_BOX_SMALL_Y");
					GUILayout.BeginVertical();
					GUILayout.Space(5);
					
					GUILayout.BeginHorizontal();
					
					GUILayout.Label(p_Nitro, GUILayout.Width(64), GUILayout.Height(64));
					
					GUILayout.BeginVertical();
					GUILayout.Label("NITRO Power-Up", "labelheaderFirst");
					GUILayout.Label("Congratulations on collecting the NITRO Power-Up.\n\nYou will now see the Nitro Icon on the left of your game interface.");	
					GUILayout.Label("Hold down the N key to use your Nitro. It will deplete but it re-fills slowly, so you can keep using it the entire game.");	
					GUILayout.EndVertical();
					
					GUILayout.Space(10);
					GUILayout.EndHorizontal();
					
					GUILayout.FlexibleSpace();
					
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					
					if (GameManager.opt_gamepad) {
						GUILayout.Label("CLICK [BRAKE] TO CLOSE", "BUTTON", GUILayout.Width(300), GUILayout.Height(26));
						if (GamepadController.StateButton("BRAKE")) {
							GameManager.instance.playMenuSound("Normal");
							GameManager.showNitro = false;
						}
					} else if (GUILayout.Button("CLICK THIS OR PRESS ENTER TO CLOSE", GUILayout.Width(300), GUILayout.Height(26)) || (Event.current.keyCode == KeyCode.Return && Event.current.type == EventType.KeyDown)) {
						GameManager.instance.playMenuSound("Normal");
						GameManager.showNitro = false;
					}
					
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(10);
					GUILayout.EndVertical();
					
					GUILayout.EndArea();
				#endregion 
				
			} else if (GameManager.showGravity) {
				
				#region gravity msg
				SetGuiAlpha(0.5f);
				GUI.Box(new Rect(0 , 0 , screenWidth, screenHeight), string.Empty, "black");
				

					SetGuiAlpha(1);
					GUILayout.BeginArea(new Rect(screenWidthHalf - 200, screenHeightHalf - 120, 400, 250), string.Empty, "SM_BOX_SMALL_Y");
					GUILayout.BeginVertical();
					GUILayout.Space(5);
					
					GUILayout.BeginHorizontal();
					
					GUILayout.Label(p_Gravity, GUILayout.Width(64), GUILayout.Height(64));
					
					GUILayout.BeginVertical();
					GUILayout.Label("GRAVITY Power-Up", "labelheaderFirst");
					GUILayout.Label("Congratulations on collecting the GRAVITY Power-Up.\n\nYou will now see the Gravity Icon on the left of your game interface.");	
					GUILayout.Label("Gravity has now been decreased to give you more air-time and help you jump higher!");	
					GUILayout.EndVertical();
					
					GUILayout.Space(10);
					GUILayout.EndHorizontal();
					
					GUILayout.FlexibleSpace();
					
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					
					if (GameManager.opt_gamepad) {
						GUILayout.Label("CLICK [BRAKE] TO CLOSE", "BUTTON", GUILayout.Width(300), GUILayout.Height(26));
						if (GamepadController.StateButton("BRAKE")) {
							GameManager.instance.playMenuSound("Normal");
							GameManager.showGravity = false;
						}
					} else if (GUILayout.Button("CLICK THIS OR PRESS ENTER TO CLOSE", GUILayout.Width(300), GUILayout.Height(26)) || (Event.current.keyCode == KeyCode.Return && Event.current.type == EventType.KeyDown)) {
						GameManager.instance.playMenuSound("Normal");
						GameManager.showGravity = false;
					}
					
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(10);
					GUILayout.EndVertical();
					
					GUILayout.EndArea();
				#endregion 
				
			} else if (GameManager.showMirror) {
				
				#region mirror msg
				SetGuiAlpha(0.5f);
				GUI.Box(new Rect(0 , 0 , screenWidth, screenHeight), string.Empty, "black");
				
					SetGuiAlpha(1);
					GUILayout.BeginArea(new Rect(screenWidthHalf - 200, screenHeightHalf - 120, 400, 250), string.Empty, "SM_BOX_SMALL_Y");
					GUILayout.BeginVertical();
					GUILayout.Space(5);
					
					GUILayout.BeginHorizontal();
					
					GUILayout.Label(p_Mirror, GUILayout.Width(64), GUILayout.Height(64));
					
					GUILayout.BeginVertical();
					GUILayout.Label("MIRROR Power-Up", "labelheaderFirst");
					GUILayout.Label("Congratulations on collecting the MIRROR Power-Up.\n\nYou will now see the Mirror Icon on the left of your game interface.");	
					GUILayout.Label("Press the M key to instantly flip your car's direction 180 degrees.");	
					GUILayout.EndVertical();
					
					GUILayout.Space(10);
					GUILayout.EndHorizontal();
					
					GUILayout.FlexibleSpace();
					
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					
					if (GameManager.opt_gamepad) {
						GUILayout.Label("CLICK [BRAKE] TO CLOSE", "BUTTON", GUILayout.Width(300), GUILayout.Height(26));
						if (GamepadController.StateButton("BRAKE")) {
							GameManager.instance.playMenuSound("Normal");
							GameManager.showMirror = false;
						}
					} else if (GUILayout.Button("CLICK THIS OR PRESS ENTER TO CLOSE", GUILayout.Width(300), GUILayout.Height(26)) || (Event.current.keyCode == KeyCode.Return && Event.current.type == EventType.KeyDown)) {
						GameManager.instance.playMenuSound("Normal");
						GameManager.showMirror = false;
					}
					
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(10);
					GUILayout.EndVertical();
					
					GUILayout.EndArea();
				#endregion 
				
			} else if (GameManager.showSuperjump) {
				
				#region superjump msg
				SetGuiAlpha(0.5f);
				GUI.Box(new Rect(0 , 0 , screenWidth, screenHeight), string.Empty, "black");
				
	
					SetGuiAlpha(1);
					GUILayout.BeginArea(new Rect(screenWidthHalf - 200, screenHeightHalf - 120, 400, 250), string.Empty, "SM_BOX_SMALL_Y");
					GUILayout.BeginVertical();
					GUILayout.Space(5);
					
					GUILayout.BeginHorizontal();
					
					GUILayout.Label(p_Superjump, GUILayout.Width(64), GUILayout.Height(64));
					
					GUILayout.BeginVertical();
					GUILayout.Label("SUPER JUMP Power-Up", "labelheaderFirst");
					GUILayout.Label("Congratulations on collecting the SUPER JUMP Power-Up.\n\nYou will now see the Super Jump Icon on the left of your game interface.");	
					GUILayout.Label("You are now able to jump much higher, allowing you to travel further when flying off ramps and loops.");	
					GUILayout.EndVertical();
					
					GUILayout.Space(10);
					GUILayout.EndHorizontal();
					
					GUILayout.FlexibleSpace();
					
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					
					if (GameManager.opt_gamepad) {
						GUILayout.Label("CLICK [BRAKE] TO CLOSE", "BUTTON", GUILayout.Width(300), GUILayout.Height(26));
						if (GamepadController.StateButton("BRAKE")) {
							GameManager.instance.playMenuSound("Normal");
							GameManager.showSuperjump = false;
						}
					} else if (GUILayout.Button("CLICK THIS OR PRESS ENTER TO CLOSE", GUILayout.Width(300), GUILayout.Height(26)) || (Event.current.keyCode == KeyCode.Return && Event.current.type == EventType.KeyDown)) {
						GameManager.instance.playMenuSound("Normal");
						GameManager.showSuperjump = false;
					}
					
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(10);
					GUILayout.EndVertical();
					
					GUILayout.EndArea();
				#endregion 
				
			} else if (GameManager.showTeleport) {
				
				#region teleport msg
				SetGuiAlpha(0.5f);
				GUI.Box(new Rect(0 , 0 , screenWidth, screenHeight), string.Empty, "black");
				

					SetGuiAlpha(1);
					GUILayout.BeginArea(new Rect(screenWidthHalf - 200, screenHeightHalf - 120, 400, 250), string.Empty, "SM_BOX_SMALL_Y");
					GUILayout.BeginVertical();
					GUILayout.Space(5);
					
					GUILayout.BeginHorizontal();
					
					GUILayout.Label(p_Teleport, GUILayout.Width(64), GUILayout.Height(64));
					
					GUILayout.BeginVertical();
					GUILayout.Label("TELEPORT Power-Up", "labelheaderFirst");
					GUILayout.Label("Congratulations on collecting the TELEPORT Power-Up.\n\nYou will now see the Teleport Icon on the left of your game interface.");	
					GUILayout.Label("There are now teleports placed within this level that you can drive into and be teleported to another random teleport gate.");	
					GUILayout.EndVertical();
					
					GUILayout.Space(10);
					GUILayout.EndHorizontal();
					
					GUILayout.FlexibleSpace();
					
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					
					if (GameManager.opt_gamepad) {
						GUILayout.Label("CLICK [BRAKE] TO CLOSE", "BUTTON", GUILayout.Width(300), GUILayout.Height(26));
						if (GamepadController.StateButton("BRAKE")) {
							GameManager.instance.playMenuSound("Normal");
							GameManager.showTeleport = false;
						}
					
					} else if (GUILayout.Button("CLICK THIS OR PRESS ENTER TO CLOSE", GUILayout.Width(300), GUILayout.Height(26)) || (Event.current.keyCode == KeyCode.Return && Event.current.type == EventType.KeyDown)) {
						GameManager.instance.playMenuSound("Normal");
						GameManager.showTeleport = false;
					}
					
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(10);
					GUILayout.EndVertical();
					
					GUILayout.EndArea();
				#endregion 
				
			}
		}
		
		// The out-of-arena banner and the hard-to-reach banner share one rectangle, so if both are
		// on, the later one draws over the first.
		if (outofbounds)
			GUI.Label(new Rect(screenWidthHalf - 256, screenHeightHalf - 64, 512, 128), string.Empty, "outofarena");
		
		if (GameManager.hardtoreach)
			GUI.Label(new Rect(screenWidthHalf - 256, screenHeightHalf - 64, 512, 128), string.Empty, "hardtoreach");
		
		// The box and the label use separate alphas, so Waiting can fade the message apart from
		// the background.
		if (faderBack > 0f) {
			SetGuiAlpha(faderBack);
			GUI.Box(new Rect(0 , 0 , screenWidth, screenHeight), string.Empty, "black");

			SetGuiAlpha(faderText);
			if (did_quit)
				GUI.Label(new Rect(screenWidthHalf - 256, screenHeightHalf - 64, 512, 128), string.Empty, "game_cancelled");
			else
				GUI.Label(new Rect(screenWidthHalf - 256, screenHeightHalf - 64, 512, 128), string.Empty, "well_done");
		}
	}
	#endregion GUI

	#region coroutines
	/// <summary>
	/// Lowers the music to 0.22 while the clip plays on this object's audio source, then puts it
	/// back to the player's volume.
	/// </summary>
	public IEnumerator playSound(AudioClip clip)
	{
		audio.clip = clip;
		GameManager.instance.music_volume(0.22f);
		audio.Play();
		while (audio.isPlaying)
			yield return 0;

		GameManager.instance.music_volume(GameManager.opt_volume);
	}
	#endregion

	#region countdown
	/// <summary>
	/// The countdown timeline: image 4 shows for half a second, then each beep changes the image to
	/// 3, 2 and 1, one second apart. The "go" sound sets can_start and hides the panel, about 3.5
	/// seconds in all.
	/// </summary>
	public IEnumerator countdown_go()
	{
		// With no stored best, the "countdown_e_" images are used instead of "countdown_", since
		// no score or name will be drawn on them.
		bool addpic = countdown_score == "Not Set Yet";
		
		if (addpic)
			countdownBack = (Texture2D)Resources.Load("GUI/countdown_e_4", typeof(Texture2D));
		else
			countdownBack = (Texture2D)Resources.Load("GUI/countdown_4", typeof(Texture2D));
		
		// The music stays at 0.22 for the whole countdown and goes up to 0.5 at "go".
		GameManager.instance.music_volume(0.22f);

		// Pause and slow motion can't stretch these waits, because Update returns before those
		// keys until can_start is true.
		yield return new WaitForSeconds(0.5f);

		if (GameManager.instance.can_sfx())	
			audio.PlayOneShot(audio_countdown_beep);

		countdown = 3;
		if (addpic)
			countdownBack = (Texture2D)Resources.Load("GUI/countdown_e_3", typeof(Texture2D));
		else
			countdownBack = (Texture2D)Resources.Load("GUI/countdown_3", typeof(Texture2D));

		yield return new WaitForSeconds(1);

		if (GameManager.instance.can_sfx())	
			audio.PlayOneShot(audio_countdown_beep);

		countdown = 2;
		if (addpic)
			countdownBack = (Texture2D)Resources.Load("GUI/countdown_e_2", typeof(Texture2D));
		else
			countdownBack = (Texture2D)Resources.Load("GUI/countdown_2", typeof(Texture2D));

		yield return new WaitForSeconds(1);

		if (GameManager.instance.can_sfx())	
			audio.PlayOneShot(audio_countdown_beep);

		countdown = 1;
		if (addpic)
			countdownBack = (Texture2D)Resources.Load("GUI/countdown_e_1", typeof(Texture2D));
		else
			countdownBack = (Texture2D)Resources.Load("GUI/countdown_1", typeof(Texture2D));

		yield return new WaitForSeconds(1);

		if (GameManager.instance.can_sfx())	
			audio.PlayOneShot(audio_countdown_go);

		// From here Update handles pause, slow motion and the mode timer.
		GameManager.can_start = true;
		countdown = 0;

		GameManager.instance.music_volume(0.5f);
	}
	#endregion countdown

	public void Main()
	{
	}

}
