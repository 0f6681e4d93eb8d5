/*
 * Runs the game from _Intro or _Setup with the vendor server on, off or replaced by a catalogue of
 * the test's own, and checks the menus it reaches. Scene changes and opened links are read from
 * printed lines, labels and buttons from the screen text, and quitting from Engine.quit. Covers
 * the movie skip, demo menu prices, serial entry, the title screen, the version compare and the
 * licence check.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartUpSkipsTheMovieAndSendsAnUnlicensedCopyToTheDemo()
	{
		using Game game = new Game().Run("frames 5", "press return", "frames 3");
		// Return skips the intro movie; the printed scene lines must come in exactly this order.
		Assert.Equal(new[] { "scene _Intro", "scene _Setup", "scene _Demo" }, game.Output.Where(l => l.StartsWith("scene ")).ToArray());
		Assert.Contains("title_track", Engine.Played);
		Assert.True(GameManager.DEMO);
	}

	[Fact]
	public void TheMovieEndsOnItsOwnAfterItsDelay()
	{
		using Game game = new Game().Run("seconds 4.9");
		// The movie must end on its own between 4.9 and 5.1 seconds.
		Assert.False(game.Printed("scene _Setup"));
		game.Run("seconds 0.2");
		Assert.True(game.Printed("scene _Setup"));
	}

	[Fact]
	public void DemoMenuSellsAtTheServersPriceAndFadesOutOnlyOnce()
	{
		using Game game = new Game("_Setup").Run("frames 5", "click Buy this game for $19.95");
		Assert.True(game.Printed("open http://"));
		// Three clicks in a row: only the first fade counts, so _Title loads and _Register never
		// does.
		game.Run("click Just play the Demo", "click Register this Game", "frames 40");
		Assert.Equal("_Title", Application.loadedLevelName);
		Assert.False(game.Printed("scene _Register"));
	}

	[Fact]
	public void DemoMenuKeepsItsOwnPriceWithoutAServerOrAPriceWithAPoint()
	{
		// Without the server, http_proxy points at port 1, the price request fails and the
		// built-in 14.97 stays.
		using (Game game = new Game("_Setup", server: false).Run("frames 40"))
			Assert.Contains("Button \"Buy this game for $14.97\"", game.Screen);
		using (Game game = new Game("_Setup"))
		{
			// Serve runs before any frame, so the game asks this catalogue; "20" has no decimal
			// point and must be ignored.
			Game.Serve("2 20 1.0.0");
			Assert.Contains("Button \"Buy this game for $14.97\"", game.Run("frames 40").Screen);
		}
	}

	[Fact]
	public void RegistrationChecksTheSerialAndTheLicenceServerRefusesIt()
	{
		using Game game = new Game("_Setup", true, ("userid", "someone"), ("iWoz", "serial")).Run("frames 40", "click Register this Game", "frames 40");
		Assert.False(PlayerPrefs.HasKey("userid") || PlayerPrefs.HasKey("iWoz"));
		game.Run("click Validate Serial Number");
		Assert.Contains("Please enter your Serial Number!", game.Screen);
		// Spaces are stripped, so "AB CD" becomes "ABCD", and its four characters fail the
		// 32-character rule.
		game.Run("type Serial Number = AB CD", "click Validate Serial Number");
		Assert.Contains("TextField \"ABCD\"", game.Screen);
		Assert.Contains("exactly 32 characters", game.Screen);
		// Thirty-two characters pass the length check; the server's reply of "1" must show as an
		// incorrect serial.
		game.Run("type Serial Number = " + new string('7', 32), "click Validate Serial Number", "seconds 1.5");
		Assert.Contains("Area \"Authentication Problem!\" window", game.Screen);
		Assert.Contains("Incorrect Serial Number", game.Screen);
		game.Run("click Quit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void RegistrationRunsOutOfAttemptsAndPointsToTheStore()
	{
		using Game game = new Game("_Setup").Run("frames 40", "click Register this Game", "frames 40", "click I don't have a serial");
		Assert.True(game.Printed("open http://"));
		Assert.Contains("A web browser was launched", game.Screen);
		// Five validate clicks with an empty field use up the attempts, and the Back button must
		// then be gone.
		for (int i = 0; i < 5; i++)
			game.Run("click Validate Serial Number");
		game.Run("frames 1");
		Assert.Contains("Sorry, you have run out of attempts!", game.Screen);
		Assert.DoesNotContain("Button \"Back\"", game.Screen);
		game.Run("click Quit");
		Assert.True(Engine.quit);
		using Game again = new Game("_Setup").Run("frames 40", "click Register this Game", "frames 40", "click Back", "frames 1");
		Assert.Equal("_Demo", Application.loadedLevelName);
	}

	[Fact]
	public void TitleShowsTheNewVersionTheFooterTheCubeMapTheClocksAndTheQuitPicture()
	{
		// env_choice is static, so it is set to 2 before the scenes load and reset to 0 so later
		// tests see the default.
		GameManager.env_choice = 2;
		using Game game = new Game("_Setup").Run("frames 40", "click Just play the Demo", "frames 60");
		GameManager.env_choice = 0;
		Assert.Contains("Button \"New version (v1.1.0) - Click to download\"", game.Screen);
		game.Run("click New version", "click Click here to buy the full version.");
		// The download and buy clicks must open exactly two links besides any login.aspx one.
		Assert.Equal(2, game.Output.Count(l => l.StartsWith("open http://") && !l.EndsWith("login.aspx")));
		Assert.Equal("env_2", GameObject.Find("ShowcaseCar").renderer.material.GetTexture("_Cube").name);
		Assert.Matches(@"Label ""\d\d/\d\d/\d{4} ", game.Screen);
		Assert.Equal(2, game.Screen.Split('\n').Count(l => System.Text.RegularExpressions.Regex.IsMatch(l, @"^Label ""\d\d:\d\d:\d\d""")));
		game.Run("hover QuitButton", "frames 1");
		Assert.Contains("GUITexture QuitButton quit_over", game.Screen);
		game.Run("hover DateAndTime", "frames 1");
		Assert.Contains("GUITexture QuitButton quit_normal", game.Screen);
		game.Run("press s", "frames 1");
		// Each press of s flips the listener volume between 0 and 1.
		Assert.Equal(0, AudioListener.volume);
		game.Run("press s", "frames 1");
		Assert.Equal(1, AudioListener.volume);
		game.Run("click QuitButton");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void VersionCheckComparesEachPartAsANumber()
	{
		// The version is restored in finally so a failing case can't leak into later tests.
		GameManager.version = "1.9.3";
		try
		{
			// "1.10.0" is newer than "1.9.3" only when each part is compared as a number, since as
			// strings it sorts lower; an equal version or "N/A" must show nothing.
			foreach (var (server, shown) in new[] { ("1.10.0", true), ("2.0.0", true), ("1.9.4", true), ("1.9.3", false), ("N/A", false) })
			{
				using Game game = new Game("_Setup");
				Game.Serve("2 19.95 " + server);
				Assert.True(shown == game.Run("frames 40", "click Just play the Demo", "frames 40").Screen.Contains("New version (v" + server + ")"), server);
			}
		}
		finally
		{
			GameManager.version = "1.0.0";
		}
	}

	[Fact]
	public void LicenceCheckRefusesSerialsOfTheWrongLengthOrForAnotherMachine()
	{
		// Twelve "801" groups joined by dashes give a 47-character userid.
		string other = string.Join("-", Enumerable.Repeat("801", 12));
		using Game game = new Game("_Setup", true, ("userid", other)).Run("frames 2");
		// With that userid saved, startup must go to _Demo.
		Assert.True(game.Printed("scene _Demo"));
		string mac = SetupHS.SetUpTheHS().ToString();
		// GetMac must return 0 for 45 and 62 characters and for the saved userid checked against
		// this machine's SetUpTheHS value.
		Assert.Equal(0, DHS.GetMac(new string('1', 45), mac, string.Empty));
		Assert.Equal(0, DHS.GetMac(new string('1', 62), mac, string.Empty));
		Assert.Equal(0, DHS.GetMac(other, mac, string.Empty));
	}
}
