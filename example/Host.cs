using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>The host's part: registers the scenes, runs the player loop and carries out typed commands.</summary>
public static class Host
{
	const string ArenaScene = "Arena";
	static string hovered;

	/// <summary>A fresh engine with the game's scenes and assets, then the first scene.</summary>
	public static void Start(string firstScene)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		Input.LoadSettings(Path.Combine(AppContext.BaseDirectory, "InputManager.txt"));
		Engine.Build(Arena.CreateAssets);
		Engine.RegisterScene("_Intro", Menus.Intro);
		Engine.RegisterScene("_Setup", Menus.Setup);
		Engine.RegisterScene("_Demo", Menus.Demo);
		Engine.RegisterScene("_Register", Menus.Register);
		Engine.RegisterScene("_Title", Menus.Title);
		Engine.RegisterScene(ArenaScene, Arena.Level);
		hovered = null;
		Engine.LoadLevel(firstScene);
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.quit; i++)
			Engine.Frame();
	}

	/// <summary>One command: frames N, seconds S, hold/release/press KEY, click TEXT, type LABEL = TEXT,
	/// hover NAME, screen, where NAME, level MODE CAR, quit. A click or typing takes effect in the frame
	/// after it, and a second frame shows what it did.</summary>
	public static void Run(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0])
		{
			case "frames": Frames(int.Parse(arg)); break;
			case "seconds": Frames((int)Math.Round(float.Parse(arg) / Time.fixedDeltaTime)); break;
			case "hold": Input.Hold(arg); break;
			case "release": Input.Release(arg); break;
			case "press":
				Input.Press(arg);
				Frames(1);
				break;
			case "click":
				if (Engine.ScreenText.Split('\n').Any(l => l.StartsWith("Button \"") && l.Contains(arg)))
				{
					Engine.Click(arg);
					Frames(2);
				}
				else if (!Engine.Mouse(arg, "OnMouseDown"))
					Engine.Output("nothing to click: " + arg);
				break;
			case "type":
				string[] field = arg.Split('=', 2);
				Engine.Type(field[0].Trim(), field.Length > 1 ? field[1].Trim() : string.Empty);
				Frames(2);
				break;
			case "hover":
				if (hovered != null)
					Engine.Mouse(hovered, "OnMouseExit");
				hovered = Engine.Mouse(arg, "OnMouseEnter") ? arg : null;
				break;
			case "screen": Engine.Output(Engine.ScreenText); break;
			case "where":
				GameObject go = GameObject.Find(arg);
				Engine.Output(arg + (go ? " " + go.transform.position + " " + go.transform.eulerAngles : " not found"));
				break;
			case "level":
				string[] choice = arg.Split(' ');
				GameManager.gameModeNum = int.Parse(choice[0]);
				GameManager.car_choice = int.Parse(choice[1]);
				Engine.LoadLevel(ArenaScene);
				break;
			case "quit": Engine.quit = true; break;
			case "": break;
			default: Engine.Output("unknown command: " + line); break;
		}
	}
}
