/*
 * Builds the arena in code: CreateAssets makes the shared prefabs (countdown pictures, particle
 * bursts, bonuses, power-ups, bubble, teleport gate and the ten cars registered under "cars/"),
 * and Level lays out the scene that uses them. The static prefab fields carry what CreateAssets
 * made into Car and Level, so CreateAssets has to run first; Host runs it through Engine.Build
 * before any scene loads. Inside CreateAssets the bursts come before the cars, because every car
 * reads their emitters. Level places ground blocks, the camera, the game timer wired to those
 * prefabs, tagged marker objects, the pinball corner and the objects that follow the settings.
 */
using System.Linq;
using UnityEngine;
using static Parts;

/// <summary>
/// The arena level and its assets (the ten cars under Resources "cars/", pick-ups, particle bursts,
/// countdown pictures), made in code with blank placeholder art. Ground and walls are on layer 16, which
/// the wheels stand on; the pinball corner sits on its own table below the arena's west edge.
/// </summary>
public static class Arena
{
	/// <summary>
	/// A car's position in this array is the index that Car derives its drive layout, acceleration
	/// and top speed from; index 3 gets the truck's middle wheel and index 4 is built as the trike.
	/// </summary>
	public static readonly string[] CarNames = { "Car_Razor", "Car_Buzz", "Car_Flame", "Car_Truck", "Car_Trike", "Car_General", "Car_Hummer", "Car_Zorg", "Car_Striker", "Car_Policecar" };
	/// <summary>
	/// Only objects made through Block get this layer; every other object keeps the default layer.
	/// </summary>
	const int Ground = 16;
	/// <summary>
	/// These fields are null until CreateAssets fills them, and Car and Level read them afterwards.
	/// </summary>
	static GameObject bonus100, bonus500, bonus5000, bubble, teleportGate;
	static GameObject nitro, mirror, superjump, teleport, gravity, slider;
	static GameObject green, yellow, pink, blue, red, teleportBurst;

	public static void CreateAssets()
	{
		// Range(1, 4) yields 1 to 4, so eight textures are registered, countdown_1..4 and
		// countdown_e_1..4. Tex caches by name, so a later Tex of the same name returns the same
		// texture.
		foreach (int n in Enumerable.Range(1, 4))
		{
			Resources.Add("GUI/countdown_" + n, Tex("countdown_" + n));
			Resources.Add("GUI/countdown_e_" + n, Tex("countdown_e_" + n));
		}
		// These are made before the cars because Car copies each burst's particleEmitter into its
		// fields.
		green = Burst("Particles_Green");
		yellow = Burst("Particles_Yellow");
		pink = Burst("Particles_Pink");
		blue = Burst("Particles_Blue");
		red = Burst("Particles_Red");
		// Unlike Burst, this one emits 200 particles and carries bonus_particles_teleport instead
		// of bonus_particles.
		teleportBurst = Engine.Asset(Obj("Particles_Teleport")
			.With<ParticleEmitter>(e => { e.oneShot = true; e.minEmission = e.maxEmission = 200; e.minEnergy = 0.5f; })
			.With<bonus_particles_teleport>());
		bonus100 = Bonus("bonus_100p");
		bonus500 = Bonus("bonus_500p");
		bonus5000 = Bonus("bonus_5000p");
		nitro = PowerUp("bonus_nitro");
		mirror = PowerUp("bonus_mirror");
		superjump = PowerUp("bonus_superjump");
		teleport = PowerUp("bonus_teleport");
		gravity = PowerUp("bonus_gravity");
		slider = PowerUp("bonus_slider");

		bubble = Obj("bubble").With<TextMesh>().With<bonus_1to41_Spinner>();
		Obj("sphere_bubble", bubble).Box(2, 2, 2, true);
		Engine.Asset(bubble);
		// The gate follows the same rule: Engine.Asset comes after both spinning children are
		// attached.
		teleportGate = Obj("teleport_gate").Box(3, 3, 1, true);
		Obj("Arrows", teleportGate).Add<teleport_Spin_Arrows>();
		Obj("Middle", teleportGate).Add<teleport_Spin_MIddle>();
		Engine.Asset(teleportGate);

		// Each car is registered under "cars/" plus its name and is passed its array index.
		for (int i = 0; i < CarNames.Length; i++)
			Resources.Add("cars/" + CarNames[i], Car(CarNames[i], i));
	}

	/// <summary>
	/// A one-shot emitter of 500 particles with a minimum energy of 0.5.
	/// </summary>
	static GameObject Burst(string name) => Engine.Asset(Obj(name)
		.With<ParticleEmitter>(e => { e.oneShot = true; e.minEmission = e.maxEmission = 500; e.minEnergy = 0.5f; })
		.With<bonus_particles>());

	/// <summary>
	/// A trigger cube of 1.5 m with a renderer and no script of its own.
	/// </summary>
	static GameObject PowerUp(string name) => Engine.Asset(Obj(name).Box(1.5f, 1.5f, 1.5f, true).With<MeshRenderer>());

	/// <summary>A point bonus with its low and high models, one shown by quality.</summary>
	static GameObject Bonus(string name)
	{
		// The 1.5 m trigger box is on the parent. Both children get the same renderer and script,
		// and only their names differ.
		GameObject bonus = Obj(name).Box(1.5f, 1.5f, 1.5f, true);
		Obj("_bonus_Low", bonus).With<MeshRenderer>().With<bonus_lowtech>();
		Obj("_bonus_High", bonus).With<MeshRenderer>().With<bonus_lowtech>();
		return Engine.Asset(bonus);
	}

	/// <summary>One car: body, wheels with trails, sounds, lights, particles and camera points. Car 4, the trike,
	/// has no rear-right wheel; the truck has its middle wheel.</summary>
	static GameObject Car(string name, int index)
	{
		// A solid body box of 1.8 × 0.6 × 3.6 m, not a trigger, so it collides; its centre is
		// raised 0.2 m on the next line.
		GameObject root = Obj(name).Box(1.8f, 0.6f, 3.6f).With<MeshRenderer>();
		root.GetComponent<BoxCollider>().center = new Vector3(0, 0.2f, 0);
		root.Add<Rigidbody>(r => r.mass = 5f);
		Car car = root.Add<Car>();
		// Drive layout from index % 3: remainder 0 gives rear drive only, 1 front only, 2 both.
		// For example, Car_Truck (3) is rear-driven, Car_Buzz (1) front-driven and Car_Flame (2)
		// drives all wheels.
		car.frontWheelDrive = index % 3 != 0;
		car.rearWheelDrive = index % 3 != 1;
		car.minSteeringAngle = 10f;
		car.maxSteeringAngle = 35f;
		car.motorMass = 1f;
		car.motorDrag = 0.1f;
		// 12 to 15 by index % 4: Car_Truck (3) gets 15, and Car_Trike (4) wraps back to 12.
		car.maxAcceleration = 12f + index % 4;
		// Rises by one per index, from 28 for Car_Razor up to 37 for Car_Policecar (9).
		car.maxMotorSpeed = 28f + index;
		car.minTorque = 60f;
		car.maxTorque = 300f;
		car.centerOfMass = new Vector3(0, -0.1f, 0);
		// The point 1.5 m behind the body's centre.
		car.com_wheelie = Obj("com_wheelie", root, 0, 0, -1.5f).transform;

		bool trike = index == 4;
		// The wheels sit at x ±0.85 and z ±1.2, 0.15 m below the body's origin.
		car.wheelFL = Wheel(root, "WheelFL", -0.85f, 1.2f, out car.wheelFL_trail);
		car.wheelFR = Wheel(root, "WheelFR", 0.85f, 1.2f, out car.wheelFR_trail);
		// The trike's single rear wheel is centred at x 0 and named WheelB. For the trike, wheelBR
		// and wheelBR_trail are left unset.
		car.wheelBL = Wheel(root, trike ? "WheelB" : "WheelBL", trike ? 0f : -0.85f, -1.2f, out car.wheelBL_trail);
		if (!trike)
			car.wheelBR = Wheel(root, "WheelBR", 0.85f, -1.2f, out car.wheelBR_trail);

		// The sounds share one child object. Only the engine (2 s) and the brakes (1 s) loop; the
		// rest are one-shot 0.5 s clips.
		GameObject sounds = Obj("Sounds", root);
		car.audio_engine = Sound(sounds, "engine", 2f, true);
		car.audio_spinout = Sound(sounds, "spinout");
		car.audio_hangtime = Sound(sounds, "hangtime");
		car.audio_brakes = Sound(sounds, "brakes", 1f, true);
		car.audio_jump = Sound(sounds, "jump");
		car.audio_skid = Sound(sounds, "skid");
		car.audio_bump = Sound(sounds, "bump");
		car.audio_crash = Sound(sounds, "crash");
		car.audio_bonus = Sound(sounds, "bonus");
		car.audio_tyre = Sound(sounds, "tyre");
		car.audio_reset = Sound(sounds, "reset");
		car.audio_wheelie = Sound(sounds, "wheelie");
		car.audio_speedTick = Sound(sounds, "speedTick");
		car.audio_pickupMirror = Sound(sounds, "pickupMirror");
		// These are loose clips, not attached to any AudioSource here.
		car.tyreSounds = new[] { Clip("tyre_1"), Clip("tyre_2") };
		car.crashSoundsBig = new[] { Clip("crash_big") };
		car.crashSoundsMed = new[] { Clip("crash_med") };
		car.crashSoundsSmall = new[] { Clip("crash_small") };
		car.teleportAudio = Clip("teleport");
		car.bonusGreen = Clip("bonusGreen");
		car.bonusYellow = Clip("bonusYellow");
		car.bonusPink = Clip("bonusPink");
		car.pickupSuperjump = Clip("pickupSuperjump");
		car.pickupGravity = Clip("pickupGravity");
		car.pickupMirror = Clip("pickupMirror");
		car.pickupNitro = Clip("pickupNitro");
		car.pickupTeleport = Clip("pickupTeleport");
		car.pickupSlider = Clip("pickupSlider");
		car.jumpNormal = Clip("jumpNormal");
		car.jumpSuper = Clip("jumpSuper");
		car.bubbleCollect = Clip("bubbleCollect");
		car.bubbleError = Clip("bubbleError");

		// The exhaust and super-spin emitters start with emission off.
		car.exhaust_l = Obj("ExhaustL", root, -0.5f, 0, -1.9f).Add<ParticleEmitter>(e => e.emit = false);
		car.exhaust_r = Obj("ExhaustR", root, 0.5f, 0, -1.9f).Add<ParticleEmitter>(e => e.emit = false);
		car.ss_particles = Obj("SuperSpinParticles", root).Add<ParticleEmitter>(e => e.emit = false);
		// Add returns the Light, so the exhaust-light fields hold Light components. The nitro
		// lights and headlights below use With and so hold GameObjects.
		car.exlight_l = Obj("ExhaustLightL", root, -0.5f, 0, -2f).Add<Light>();
		car.exlight_r = Obj("ExhaustLightR", root, 0.5f, 0, -2f).Add<Light>();
		car.nitrolight_l = Obj("NitroLightL", root, -0.5f, 0, -2f).With<Light>();
		car.nitrolight_r = Obj("NitroLightR", root, 0.5f, 0, -2f).With<Light>();
		car.headlightL = Obj("HeadlightL", root, -0.6f, 0.2f, 1.8f).With<Light>();
		car.headlightR = Obj("HeadlightR", root, 0.6f, 0.2f, 1.8f).With<Light>();
		// The headlight objects start inactive.
		car.headlightL.active = car.headlightR.active = false;
		// These point into the burst prefabs, which lie outside the car's tree. Engine's clone
		// maps only references inside the cloned tree, so every car spawned from this prefab
		// shares the same burst emitters.
		car.teleport_particle = teleportBurst.particleEmitter;
		car.pink_particles = pink.particleEmitter;
		car.green_particles = green.particleEmitter;
		car.yellow_particles = yellow.particleEmitter;
		car.blue_particles = blue.particleEmitter;
		car.red_particles = red.particleEmitter;

		// camLook and camFollow are children of camParent rather than of the root, so turning
		// camParent carries both; camLook is 8 m ahead of it.
		car.camPOV = Obj("camPOV", root, 0, 0.9f, 0.4f).transform;
		car.camTARGET = Obj("camTARGET", root, 0, 1f, 0).transform;
		car.camParent = Obj("camParent", root).transform;
		car.camLook = Obj("camLook", car.camParent, 0, 0, 8f).transform;
		car.camFollow = Obj("camFollow", car.camParent, 0, 1f, 0).transform;
		// An empty marker 1 m up and 1.5 m behind; it goes into no field.
		Obj("Mirror", root, 0, 1f, -1.5f);
		car.arrow = Obj("Arrow", root, 0, 2f, 0).With<MeshRenderer>().With<BB_Arrow_Controller>();

		// Index 3 is the truck. It is not the trike, so wheelBR is set by now and the middle wheel
		// can copy it.
		if (index == 3)
		{
			GameObject middle = Obj("WheelMiddle", root, 0.85f, -0.15f, 0);
			middle.Add<Wheel_Truck_Middle>(w => w.wheel_to_match = car.wheelBR);
			// The emitter sits two levels down, under WheelMiddle/Graphic, and starts off.
			Obj("CarPartiles_Wheels", Obj("Graphic", middle)).Add<ParticleEmitter>(e => e.emit = false);
		}
		// The whole car tree becomes the prefab at once, after every child exists.
		return Engine.Asset(root);
	}

	static Transform Wheel(GameObject car, string name, float x, float z, out TrailRenderer trail)
	{
		// The hub sits 0.15 m below the body. The method returns the transform because the car's
		// wheel fields hold Transforms.
		GameObject wheel = Obj(name, car, x, -0.15f, z).With<Wheel>();
		trail = wheel.Add<TrailRenderer>();
		return wheel.transform;
	}

	/// <summary>A static block of scenery that the wheels stand on.</summary>
	static GameObject Block(string name, GameObject parent, float x, float y, float z, float sx, float sy, float sz)
	{
		// A solid box with a renderer, unlike the trigger boxes used for markers and pick-ups.
		GameObject block = Obj(name, parent, x, y, z).Box(sx, sy, sz).With<MeshRenderer>();
		block.layer = Ground;
		return block;
	}

	/// <summary>
	/// Makes count empty markers named tag_0, tag_1 and so on, each carrying the tag, placed at
	/// at(i) relative to the parent (world space when the parent is null). For spawn, i = 0..2
	/// gives x 30, 50 and 70.
	/// </summary>
	static void Tagged(string tag, Transform parent, int count, System.Func<int, Vector3> at)
	{
		for (int i = 0; i < count; i++)
		{
			Vector3 p = at(i);
			Obj(tag + "_" + i, parent, p.x, p.y, p.z, tag);
		}
	}

	public static void Level()
	{
		GameObject level = Obj("Level_Arena");
		// The ground is centred at y -10 and is 20 m tall, so its top is at y 0. It spans x -20 to
		// 100 and z -100 to 100.
		Block("Ground", level, 40, -10, 0, 120, 20, 200);
		// The walls are 10 m thick, so the north and south walls' inner faces are at z ±100 and
		// the east wall's is at x 100, flush with the ground's edges. There is no west wall; the
		// pinball table lies off that side.
		Block("Wall_North", level, 40, 2, 105, 120, 5, 10);
		Block("Wall_South", level, 40, 2, -105, 120, 5, 10);
		Block("Wall_East", level, 105, 2, 0, 10, 5, 200);
		Block("Tower", level, 95, 2, 0, 6, 4, 6);

		// The camera carries the MainCamera tag and starts 70 m south of the origin and 5 m up.
		GameObject camera = Obj("Main Camera", null, 0, 5, -70, "MainCamera").With<Camera>();
		SmoothFollow follow = camera.Add<SmoothFollow>(f => f.myTemp = Obj("CamTemp", camera).transform);
		camera.With<MotionBlur>().With<GlowEffect>().With<fps>();
		camera.Add<mapCamera>(m =>
		{
			m.mapRT = new RenderTexture { name = "mirror_view" };
			m.alpha = Tex("mirror_alpha");
			m.overlay = Tex("mirror_overlay");
			m.back = Tex("mirror_back");
		});
		// The sphere collider on the camera's child is passed to the game timer below.
		Collider camCollider = Obj("CamCollider", camera).Add<SphereCollider>();

		GameObject timer = Obj("GameTimer").With<AudioSource>();
		// The bonus, power-up, bubble and gate fields take the prefabs made in CreateAssets.
		// Without that earlier call they would be null here.
		timer.Add<gameTimer>(t =>
		{
			t.mySkin = Skin;
			t.camCollider = camCollider;
			t.follow = follow;
			t.audio_countdown_beep = Clip("countdown_beep", 0.3f);
			t.audio_countdown_go = Clip("countdown_go", 0.5f);
			t.audio_slowmo = Clip("slowmo", 1f);
			t.audio_a10sec = Clip("a10sec", 1.5f);
			t.bonus_100p = bonus100;
			t.bonus_500p = bonus500;
			t.bonus_5000p = bonus5000;
			t.bonus_1to41 = bubble;
			t.bon_nitro = nitro;
			t.bon_mirror = mirror;
			t.bon_superjump = superjump;
			t.bon_teleport = teleport;
			t.bon_gravity = gravity;
			t.bon_slider = slider;
			t.teleport = teleportGate.transform;
			t.teleport_particle = teleportBurst.particleEmitter;
			t.pause_gui = Tex("pause_gui");
			t.p_Gravity = Tex("p_Gravity");
			t.p_Superjump = Tex("p_Superjump");
			t.p_Nitro = Tex("p_Nitro");
			t.p_Mirror = Tex("p_Mirror");
			t.p_Teleport = Tex("p_Teleport");
			t.p_Slider = Tex("p_Slider");
			t.myCubeMap = new Cubemap { name = "arena_cubemap" };
		});
		// This goes on the same object as gameTimer. speedo and nitro are 51-frame arrays named
		// speedo_0 to speedo_50 and nitro_0 to nitro_50, and pGravity is a one-frame array.
		timer.Add<powerup_manager>(p =>
		{
			p.guiTOPon = Tex("guiTOPon");
			p.guiTrickMaster = Tex("guiTrickMaster");
			p.guiAirSpeed = Tex("guiAirSpeed");
			p.guiBonusRoundup = Tex("guiBonusRoundup");
			p.guiBubbleBonus = Tex("guiBubbleBonus");
			p.pSuperspin = Tex("icon_superjump");
			p.pMirror = Tex("icon_mirror");
			p.pNitro = Tex("icon_nitro");
			p.pTeleport = Tex("icon_teleport");
			p.pSlider = Tex("icon_slider");
			p.pGravity = Frames("icon_gravity", 1);
			p.speedo = Frames("speedo", 51);
			p.nitro = Frames("nitro", 51);
			// Each pick-up sound gets its own child object of the timer.
			p.audio_pickupGravity = Sound(Obj("PickupGravitySound", timer), "pickupGravity");
			p.audio_pickupNitro = Sound(Obj("PickupNitroSound", timer), "nitro_burn");
		});
		// Three root objects, each showing the texture of its own name.
		foreach (string sign in new[] { "superspinout", "trickmaster", "collectedError" })
			Obj(sign).Add<GUITexture>(g => g.texture = Tex(sign));

		// Three spawn points 0.65 m above the ground top, at x 30, 50 and 70 and z -60.
		Tagged("spawn", null, 3, i => new Vector3(30 + i * 20, 0.65f, -60));
		// A car ignores a second bonus of one name within 0.5 s and still takes it away, so bonuses of
		// one kind stand in columns 35 m apart: 0.7 s at the fastest car's top speed with nitro (50 m/s).
		Tagged("wp100p", null, 10, i => new Vector3(i / 5 * 40, 1, -70 + i % 5 * 35));
		// Five markers along x 20, from z -70 to 70 in 35 m steps.
		Tagged("wp500p", null, 5, i => new Vector3(20, 1, -70 + i * 35));
		// Three markers at x 80, at z -50, 0 and 50.
		Tagged("wp5000p", null, 3, i => new Vector3(80, 1, -50 + i * 50));
		// Twelve markers under _1to21 at z -30, from x 5 to 82 in 7 m steps.
		Tagged("wp1to41", Obj("_1to21").transform, 12, i => new Vector3(5 + i * 7, 1, -30));
		// Seven markers at z -80, from x 10 to 70.
		Tagged("powerup", Obj("_Powerups").transform, 7, i => new Vector3(10 + i * 10, 1, -80));
		// Index 0 goes to z -60 and index 1 to z 60.
		Tagged("teleportspawner", null, 2, i => new Vector3(85, 1.5f, i == 0 ? -60 : 60));
		// The first trigger cube is centred at y 5, so it spans y 3.5 to 6.5 and overlaps the top
		// of the 4 m tower at the same x and z.
		foreach (Vector3 p in new[] { new Vector3(95, 5, 0), new Vector3(60, 1, 90) })
			Obj("hardarea", null, p.x, p.y, p.z, "hardarea").Box(3, 3, 3, true);
		Obj("Lantern_1", null, -10, 1, -90).Box(1, 2, 1, true);
		Obj("Lantern_2", null, 95, 1, -90).Box(1, 2, 1, true);

		GameObject obstacles = Obj("_Obsticles");
		foreach (string prop in new[] { "Crate", "Cone" })
		{
			// The crate stands at x 60 and the cone at x 66, both at z -40.
			GameObject o = Obj(prop, obstacles, prop == "Crate" ? 60 : 66, 0.5f, -40).Box(1, 1, 1).With<MeshRenderer>();
			// Each prop gets its own day and night materials, named after the prop.
			o.Add<swapMatNight>(s => { s.day = new Material { name = prop + "_day" }; s.night = new Material { name = prop + "_night" }; });
		}

		PinballCorner(level);
		SceneSettings();
	}

	/// <summary>The ball return, the puncher with its animation, the paddle trigger and the turning platforms.</summary>
	static void PinballCorner(GameObject level)
	{
		// The table is centred at y -12 and is 10 m tall, so its top is at y -7. It spans x -40 to
		// -20, just west of the ground's edge and 7 m below it.
		Block("Pinball_Table", level, -30, -12, 50, 20, 10, 40);
		// The ball and the other objects at y -6.5 sit 0.5 m above the table top.
		Obj("Pinball", null, -26.3f, -6.5f, 40).With<SphereCollider>().With<Rigidbody>();
		Obj("Ballreturn", null, -36, -6.5f, 40).Box(2, 2, 2, true).With<BallReturn>();
		// Over 0.6 s the events call move_puncher with +1.5 at 0.1 s and with -1.5 at 0.4 s, so
		// each punch goes out and comes back by the same amount.
		AnimationClip punch = new AnimationClip { name = "punch", length = 0.6f };
		punch.AddEvent(new AnimationEvent { time = 0.1f, functionName = "move_puncher", floatParameter = 1.5f });
		punch.AddEvent(new AnimationEvent { time = 0.4f, functionName = "move_puncher", floatParameter = -1.5f });
		// The puncher has no position or parent, so it sits at the world origin.
		Obj("pnch_Puncher").Box(2, 1, 1, true).With<Animation>(a => a.clip = punch).With<Level4_Punch>();
		Transform target = Obj("paddle_target", null, -30, -6.5f, 45).transform;
		// The trigger gets the target at z 45, 17 m south of itself.
		Obj("paddle_trigger", null, -30, -6.5f, 62).Box(2, 2, 2, true).Add<Level4_Collider>(p => p.paddle_target = target);
		// The platforms are 4 m apart in x and centred at y -6.8, so their 0.2 m slabs span y -6.9
		// to -6.7, just above the table top.
		Obj("Platform_01", null, -36, -6.8f, 66).Box(3, 0.2f, 3).With<Platform_01>();
		Obj("Platform_02", null, -32, -6.8f, 66).Box(3, 0.2f, 3).With<Platform_02>();
		Obj("Platform_03", null, -28, -6.8f, 66).Box(3, 0.2f, 3).With<Platform_03>();
	}

	/// <summary>Objects that follow the quality, night and hardware settings and the sound option.</summary>
	static void SceneSettings()
	{
		Obj("CarShadow").With<MeshRenderer>().With<carShadowController>();
		Obj("EnvShadow").With<MeshRenderer>().With<envShadowController>();
		Obj("FakeShadow").With<fakeShadowController>();
		Obj("MainLight", null, 0, 50, 0, "MainLight").With<Light>().With<lightShadowController>();
		Obj("StreetLight", null, 10, 5, -50).With<Light>().With<lightShadowController>();
		GameObject night = Obj("NightObjects").With<nighttimeController>();
		Obj("NightLamp", night).With<Light>();
		GameObject cart = Obj("Cart", null, 70, 0.6f, 80).Box(2, 0.6f, 3);
		// Four sphere colliders of radius 0.3 at the cart's corners x ±1, z ±1, built with the
		// outer loop over x and the inner loop over z.
		Collider[] wheels = new[] { -1f, 1f }.SelectMany(x => new[] { -1f, 1f }.Select(z =>
			(Collider)Obj("CartWheel", cart, x, -0.3f, z).Add<SphereCollider>(s => s.radius = 0.3f))).ToArray();
		cart.Add<CarWheelColliderSetup>(c => { c.w_FL = wheels[0]; c.w_FR = wheels[1]; c.w_BL = wheels[2]; c.w_BR = wheels[3]; });
		Obj("Barrier", null, 75, 0.5f, -40).Box(4, 1, 1).With<ColliderIgnore>();
		GameObject fan = Obj("Fan", null, 50, 3, 95);
		// The fan's clip is read on the next line through fan.audio, so this AudioSource has to
		// exist first.
		Sound(fan, "fan_spin", 1f, true);
		fan.Add<audioSpinnerSetup>(s => { s.spinner = fan.audio.clip; s.silence = Clip("silence"); });
		// The waterfall's sound loops at 3 s, and the checker goes on the same object as its
		// AudioSource.
		Sound(Obj("Waterfall", null, 98, 1, 50), "waterfall", 3f, true).gameObject.Add<audio_sfx_checker>();
		Obj("CarFollowMarker").Add<carFollow>();
	}
}
