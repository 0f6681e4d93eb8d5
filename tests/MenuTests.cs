using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartUpSkipsTheMovieAndSendsAnUnlicensedCopyToTheDemo()
	{
		using Game game = new Game().Run("frames 5", "press return", "frames 3");
		Assert.Equal(new[] { "scene _Intro", "scene _Setup", "scene _Demo" }, game.Output.ToArray());
		Assert.Contains("title_track", Engine.Played);
		Assert.True(GameManager.DEMO);
	}

	[Fact]
	public void LicenceCheckRefusesSerialsOfTheWrongLengthOrForAnotherMachine()
	{
		string other = string.Join("-", Enumerable.Repeat("801", 12));
		using Game game = new Game("_Setup", true, ("userid", other)).Run("frames 2");
		Assert.True(game.Printed("scene _Demo"));
		string mac = SetupHS.SetUpTheHS().ToString();
		Assert.Matches("^([0-9A-F]{2}-){5}[0-9A-F]{2}$", mac);
		Assert.Equal(0, DHS.GetMac(new string('1', 45), mac, string.Empty));
		Assert.Equal(0, DHS.GetMac(new string('1', 62), mac, string.Empty));
		Assert.Equal(0, DHS.GetMac(other, mac, string.Empty));
	}
}
