/*
 * Builds the menu scenes that Host registers, one method per scene. Each method only creates
 * objects and fills script fields through Parts; the scripts do the rest. Setup links the game
 * manager to the gamepad controller through GPC.
 */
using System.Linq;
using UnityEngine;
using static Parts;

/// <summary>The menu scenes, made in code with blank placeholder art.</summary>
public static class Menus
{
	public static void Intro()
	{
		GameObject movie = Obj("IntroMovie");
		// The intro asks for _Setup to load 1 s after its movie.
		PlayIntroMovie play = movie.Add<PlayIntroMovie>(p => { p.levelToLoad = "_Setup"; p.levelLoadDelay = 1f; });
		movie.guiTexture.texture = new MovieTexture { name = "intro_movie", duration = 4f };
		movie.audio.clip = Clip("intro_sound", 2f);
	}

	/// <summary>The objects kept across scenes: GameManager, GamepadController and the title track.</summary>
	public static void Setup()
	{
		GameManager manager = Obj("GameManager").Add<GameManager>(m =>
		{
			m.mySkin = Skin;
			// Seven 0.5 s clips, in this fixed order.
			m.menuSounds = new[] { "Normal", "Start", "FanFare", "HighScore", "ESC", "Switch", "Camera" }.Select(n => Clip(n)).ToArray();
		});
		string[] names = { "JUMP", "BRAKE", "RESET", "MIRROR", "NITRO", "EXIT", "PAUSE", "TOGGLECAM", "SLOWMO" };
		manager.GPC = Obj("GamepadController").Add<GamepadController>(g =>
		{
			// ButtonNum is each name's position, from JUMP 0 to SLOWMO 8. GamepadController turns
			// it into "joystick button N".
			g.buttons = names.Select((n, i) => new button { InputName = n, ButtonNum = i }).ToArray();
			g.gamepadLayout = Tex("gamepad_layout");
		});
		// A 180 s looping clip.
		Sound(Obj("TitleTrack"), "title_track", 180f, true);
	}

	public static void Demo() => Obj("Demo").Add<demo>(d => d.mySkin = Skin);

	public static void Register() => Obj("Register").Add<register>(r => r.mySkin = Skin);

	public static void Title()
	{
		Obj("VersionGUI").Add<versionGUI>();
		// Four cubemaps, named env_0 to env_3.
		Obj("cubeMapList").Add<cubeMapList>(c => c.cubeMaps = Enumerable.Range(0, 4).Select(i => new Cubemap { name = "env_" + i }).ToArray());
		Obj("ShowcaseCar").With<MeshRenderer>().With<swapCubeMap>();
		Obj("DateAndTime").Add<DateAndTime>();
		// Tex caches by name, so the starting texture is the same object as ButtonStates.normal.
		GameObject quit = Obj("QuitButton").With<GUITexture>(g => g.texture = Tex("quit_normal"));
		quit.Add<ButtonStates>(b => { b.normal = Tex("quit_normal"); b.over = Tex("quit_over"); });
		quit.Add<QuitButtonTwo>();
		Obj("AudioAdjuster").Add<audioAdjuster>();
	}
}
