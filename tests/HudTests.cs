/*
 * Checks the HUD text drawn in each of modes 0 to 4: three-digit speed, FPS, score, counters,
 * timers and each mode's own panel and starting value.
 */
using UnityEngine;
using Xunit;

public class HudTests
{
	[Fact]
	public void HudShowsTheSpeedInThreeDigitsTheFpsAndEachModesPanel()
	{
		using (Game game = Game.Round(0, 0, ("opt_fps", 1)))
		{
			game.Run("hold up", "seconds 0.5");
			// The speed is zero-padded to three digits, so 45 shows as "045".
			Assert.Matches("Label \"0[1-9][0-9]\" interface_values_big", game.Screen);
			Assert.Contains("Label \"FPS: 50\"", game.Screen);
			Assert.Contains("Texture guiTOPon", game.Screen);
			Assert.Contains("Label \"00000000\" interface_values_big", game.Screen);
			Assert.Contains("Label \"0/2\" interface_values", game.Screen);
			Assert.Matches("Label \"[0-9]+\\.[0-9] sec\" interface_values_left", game.Screen);
			Assert.DoesNotContain("GUITexture trickmaster", game.Screen);
		}
		// Each mode gets a fresh round, and its panel and starting value must be on screen right
		// after the countdown.
		foreach (var (mode, panel, value) in new[] { (1, "guiAirSpeed", "025000"), (2, "guiBonusRoundup", "15"), (3, "guiBubbleBonus", "01") })
			using (Game game = Game.Round(mode))
			{
				Assert.Contains("Texture " + panel, game.Screen);
				Assert.Contains("Label \"" + value + "\"", game.Screen);
			}
		using (Game game = Game.Round(4))
		{
			Assert.Contains("Texture guiTrickMaster", game.Screen);
			Assert.Contains("Label \"20\" interface_values", game.Screen);
			// After one frame with hangTime set to 10, the trick master panel must show DONE.
			GameManager.hangTime = 10;
			game.Run("frames 1");
			Assert.Contains("Label \"DONE\" interface_values_small (64,35,60,90)", game.Screen);
		}
	}
}
