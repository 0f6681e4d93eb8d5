/*
 * Checks the keyboard actions in and around a round: escape, pause, slow motion, screenshots, the
 * FPS display, camera cycling and the rear-view mirror, including the settings these keys save.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class KeyTests
{
	[Fact]
	public void EscapeBeforeGoReturnsToTheTitleAtOnce()
	{
		using Game game = new Game("_Setup").Run("frames 2", "level 0 0", "seconds 1", "press escape");
		// Escape at one second, during the four-second countdown, must load the title straight
		// away.
		Assert.Equal("_Title", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeEndsFreePlayWithWellDoneWhenItScoredElseCancelsTheGame()
	{
		using Game game = Game.Round(0);
		// The lantern scores 5000, so escape must end the round with well_done and the HighScore
		// sound, and 5000 stays in bestFreeplay[0].
		game.Put("Lantern_1", "frames 2", "press escape", "frames 40");
		Assert.Contains("Label \"\" well_done", game.Screen);
		Assert.Contains("HighScore", Engine.Played);
		game.Run("seconds 4");
		Assert.Equal("_Title", Application.loadedLevelName);
		Assert.Equal(5000f, GameManager.instance.bestFreeplay[0]);
		// The second round scores nothing, so escape cancels it and bestFreeplay[1] stays 0.
		game.Run("level 0 0", "seconds 4", "press escape", "frames 40");
		Assert.Contains("Label \"\" game_cancelled", game.Screen);
		game.Run("seconds 4");
		Assert.Equal("_Title", Application.loadedLevelName);
		Assert.Equal(0f, GameManager.instance.bestFreeplay[1]);
	}

	[Fact]
	public void PauseSlowMotionAndScreenshots()
	{
		using Game game = Game.Round(0);
		game.Run("hold up", "seconds 1", "press p", "frames 1");
		Assert.True(GameManager.pausing);
		Assert.Contains("Texture pause_gui", game.Screen);
		// While paused, 20 frames must move neither the game clock, Time.time nor the car.
		float clock = GameManager.gameTimer, time = Time.time;
		Vector3 at = Game.Car.transform.position;
		game.Run("frames 20");
		Assert.Equal((clock, time), (GameManager.gameTimer, Time.time));
		Assert.Equal(at, Game.Car.transform.position);
		game.Run("release up");
		game.Run("press p", "frames 1", "hold q", "frames 2");
		Assert.Equal(0.2f, Time.timeScale);
		Assert.Contains("slowmo", Engine.Played);
		game.Run("release q", "frames 2");
		Assert.Equal(1, Time.timeScale);
		game.Run("press f12");
		// No frames run between the press and the check, so the file name must end with the
		// current Time.time.
		Assert.Contains(game.Output, l => l.StartsWith("screenshot ") && l.EndsWith(Time.time + ".png"));
	}

	[Fact]
	public void FpsCamerasAndTheRearViewMirrorCycleAndAreSaved()
	{
		using Game game = Game.Round(0);
		game.Run("press f", "seconds 1");
		Assert.Contains("Label \"FPS: 50\" interface_values_small", game.Screen);
		Assert.Equal(1, PlayerPrefs.GetInt("opt_fps"));
		game.Run("press f", "frames 1");
		Assert.DoesNotContain("FPS:", game.Screen);
		SmoothFollow follow = Camera.main.GetComponent<SmoothFollow>();
		// Starting from camera 1, each c press goes to the next of 2, 3 and back to 1; twenty
		// frames let each change take effect.
		foreach (int cam in new[] { 2, 3, 1 })
		{
			game.Run("press c", "frames 20");
			Assert.Equal(cam, follow.cam);
		}
		float[] left = new float[4];
		for (int mirror = 1; mirror <= 3; mirror++)
		{
			game.Run("press v", "frames 1");
			Assert.Equal(mirror, PlayerPrefs.GetInt("opt_mirror"));
			string drawn = game.Screen.Split('\n').Single(l => l.StartsWith("Texture mirror_view ("));
			// Parses x from "Texture mirror_view (x,...": the mirror must move right with each
			// setting from 1 to 3, and a fourth press hides it.
			left[mirror] = float.Parse(drawn.Split('(', ',')[1]);
		}
		Assert.True(left[1] < left[2] && left[2] < left[3]);
		game.Run("press v", "frames 1");
		Assert.DoesNotContain("mirror_view", game.Screen);
		Assert.False(Game.Car.transform.Find("Mirror").gameObject.active);
	}
}
