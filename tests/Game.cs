using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The start as a test drives it: fresh saved settings, the vendor's server stand-in (or none) behind
/// http_proxy, stubs/bin on PATH, and everything the game prints. No test may log an exception.
/// </summary>
public sealed class Game : IDisposable
{
	static readonly string root = FindRoot();
	static readonly int port = ((IPEndPoint)VendorServer.Start(0, Path.Combine(AppContext.BaseDirectory, "catalogue.txt")).LocalEndpoint).Port;
	readonly string prefs = Path.GetTempFileName();
	public readonly List<string> Output = new List<string>();

	public Game(string scene = "_Intro", bool server = true, params (string key, object value)[] saved)
	{
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + (server ? port : 1));
		string path = Environment.GetEnvironmentVariable("PATH");
		if (!path.Contains(Path.Combine(root, "stubs", "bin")))
			Environment.SetEnvironmentVariable("PATH", Path.Combine(root, "stubs", "bin") + ":" + path);
		File.WriteAllText(prefs, string.Empty);
		PlayerPrefs.file = prefs;
		foreach (var (key, value) in saved)
			if (value is string text)
				PlayerPrefs.SetString(key, text);
			else if (value is float f)
				PlayerPrefs.SetFloat(key, f);
			else
				PlayerPrefs.SetInt(key, (int)value);
		Engine.Output = Output.Add;
		Host.Start(scene);
	}

	static string FindRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "stubs", "bin")))
			dir = Path.GetDirectoryName(dir);
		return dir;
	}

	/// <summary>Points the game at a server stand-in of its own, with this catalogue.</summary>
	public static void Serve(string catalogue)
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, catalogue);
		int own = ((IPEndPoint)VendorServer.Start(0, file).LocalEndpoint).Port;
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + own);
	}

	public Game Run(params string[] commands)
	{
		foreach (string c in commands)
			Host.Run(c);
		return this;
	}

	public string Screen => Engine.ScreenText;
	public static GameObject Car => GameObject.Find("Car");

	/// <summary>Sets the car down where the named object stands (or at a point), as if it had driven there.</summary>
	public Game Put(string objectName, params string[] then) => Put(GameObject.Find(objectName).transform.position, then);

	public Game Put(Vector3 position, params string[] then)
	{
		Car.transform.position = position;
		return Run(then);
	}
	public bool Printed(string text) => Output.Any(l => l.Contains(text));

	/// <summary>Starts a round through the start's stand-in for the title menu and waits out the countdown.</summary>
	public static Game Round(int mode, int car = 0, params (string key, object value)[] saved)
	{
		Game game = new Game("_Setup", true, saved);
		return game.Run("frames 2", "level " + mode + " " + car, "seconds 4");
	}

	public void Dispose()
	{
		File.Delete(prefs);
		Assert.DoesNotContain(Output, l => l.StartsWith("exception"));
	}
}
