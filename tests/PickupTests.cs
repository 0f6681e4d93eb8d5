/*
 * Picks up each kind of bonus in mode-0 rounds by placing the car on it with Game.Put, then checks
 * the scores, counters, sounds, particles, HUD and power-up effects. Put runs its commands right
 * after the move, so each check sees the frames that follow the pickup.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PickupTests
{
	[Fact]
	public void PointBonusesAddTheirPointsAndCountsAndBringTheTargetDown()
	{
		using Game game = Game.Round(0);
		// The score adds up: 100, then 100 + 500 = 600, then 600 + 5000 = 5600; thirty frames
		// apart keep the pickups from overlapping.
		foreach (var (bonus, points, sound) in new[] { ("bonus_100p", 100f, "bonusGreen"), ("bonus_500p", 600f, "bonusYellow"), ("bonus_5000p", 5600f, "bonusPink") })
		{
			game.Put(bonus, "frames 2");
			Assert.Equal(points, GameManager.genScore);
			Assert.Contains(sound, Engine.Played);
			game.Run("frames 30");
		}
		Assert.Equal((1, 1, 1, 12), (GameManager.bon100, GameManager.bon500, GameManager.bon5000, GameManager.num_bonuses));
		Assert.Contains("Label \"00005600\" interface_values_big", game.Screen);
		// The 5000 pickup leaves pink particles, which must be gone 1.5 seconds later.
		Assert.NotNull(GameObject.Find("Particles_Pink(Clone)"));
		game.Run("seconds 1.5");
		Assert.Null(GameObject.Find("Particles_Pink(Clone)"));
	}

	[Fact]
	public void LanternsAndHardToReachAreasScoreOnce()
	{
		using Game game = Game.Round(0);
		game.Put("Lantern_1", "frames 2");
		Assert.Equal((5000f, 1), (GameManager.genScore, GameManager.bon5000));
		// Scoring once means the lantern object itself is removed.
		Assert.Null(GameObject.Find("Lantern_1"));
		game.Run("frames 30").Put("hardarea", "frames 2");
		// The hard-to-reach area adds 20000 to the lantern's 5000, and its counter goes from 0/2
		// to 1/2.
		Assert.Equal(25000f, GameManager.genScore);
		Assert.Contains("Label \"\" hardtoreach", game.Screen);
		game.Run("seconds 0.6");
		Assert.Contains("FanFare", Engine.Played);
		Assert.Contains("Label \"1/2\" interface_values", game.Screen);
		game.Run("seconds 2.5");
		Assert.DoesNotContain("hardtoreach", game.Screen);
	}

	[Fact]
	public void EachPowerUpScoresOpensItsMessageAndSlidesItsIconOntoTheHud()
	{
		using Game game = Game.Round(0);
		// names and titles are matched by index.
		string[] names = { "nitro", "mirror", "superjump", "teleport", "gravity", "slider" };
		string[] titles = { "NITRO", "MIRROR", "SUPER JUMP", "TELEPORT", "GRAVITY", "MEGA DRIFT" };
		for (int i = 0; i < names.Length; i++)
		{
			game.Put("bonus_" + names[i], "frames 2");
			// Each power-up adds 2500, so after the third one (i = 2) the score is 7500.
			Assert.Equal(2500f * (i + 1), GameManager.genScore);
			Assert.Contains("Label \"" + titles[i] + " Power-Up\" labelheaderFirst", game.Screen);
			// Even indexes close the message with return and odd ones with the close button, so
			// both ways are tested.
			game.Run(i % 2 == 0 ? "press return" : "click CLICK THIS OR PRESS ENTER TO CLOSE", "frames 30");
			Assert.DoesNotContain("Power-Up\"", game.Screen);
			// Gravity's icon is icon_gravity_0; each icon must be drawn at x = 0.
			Assert.Contains(game.Screen.Split('\n'), l => l.StartsWith("Texture icon_" + names[i].Replace("gravity", "gravity_0") + " (0,"));
		}
		Assert.True(GameManager.nitroEnabled && GameManager.mirrorEnabled && GameManager.superjumpEnabled && GameManager.teleportEnabled && GameManager.gravityEnabled && GameManager.sliderEnabled);
		// Comparing ToString results avoids exact float equality on the slider's wheel tint.
		Assert.Equal(new Color(0, 0.7f, 1, 0.3f).ToString(), Game.Car.transform.Find("WheelFL").renderer.material.GetColor("_TintColor").ToString());
	}

	[Fact]
	public void NitroBurnsWhileTheTankLastsAndRefills()
	{
		float plain, boosted;
		using (Game game = Game.Round(0))
		{
			game.Run("hold up", "hold n", "seconds 3");
			plain = Game.Car.rigidbody.velocity.magnitude;
			// Without the pickup the tank is 0, so holding n gives no boost.
			Assert.Equal(0, GameManager.nitroTime);
		}
		using (Game game = Game.Round(0))
		{
			game.Put("bonus_nitro", "press return", "seconds 1.5");
			Assert.Equal(50, GameManager.nitroTime);
			game.Run("hold up", "hold n", "seconds 3");
			boosted = Game.Car.rigidbody.velocity.magnitude;
			// The tank goes from 50 to 20 in three seconds of burning, 10 per second, while nitro
			// is 2.5.
			Assert.Equal(20, GameManager.nitroTime, 0);
			Assert.Equal(2.5f, GameManager.nitro);
			game.Run("seconds 3");
			// Once the tank is empty, nitro drops back to 1.
			Assert.Equal((0f, 1f), (GameManager.nitroTime, GameManager.nitro));
			game.Run("release n", "seconds 2");
			// Two seconds after release the tank has refilled to 4.
			Assert.Equal(4, GameManager.nitroTime, 0);
		}
		Assert.True(boosted > plain * 1.3f, plain + " " + boosted);
	}

	[Fact]
	public void TeleportGatesSendTheCarToAnotherGate()
	{
		using Game game = Game.Round(0);
		// The gates exist only after the teleport pickup.
		Assert.Null(GameObject.Find("myTeleport_0"));
		game.Put("bonus_teleport", "press return", "seconds 1");
		// The other gate's position is read before the car is put into gate 0, and the car must
		// land within 0.5 of it.
		Vector3 other = GameObject.Find("myTeleport_1").transform.position;
		game.Put("myTeleport_0", "frames 2");
		Assert.True((other - Game.Car.transform.position).magnitude < 0.5f);
		Assert.Contains("teleport", Engine.Played);
	}

	[Fact]
	public void MirrorFlipsTheCarOncePerPress()
	{
		using Game game = Game.Round(0);
		game.Run("press m", "frames 2");
		// Without the mirror pickup, m must leave the yaw at 0.
		Assert.Equal(0, Game.Car.transform.eulerAngles.y, 0);
		game.Put("bonus_mirror", "press return", "seconds 1.5", "hold m", "seconds 2");
		Assert.Equal(180, Game.Car.transform.eulerAngles.y, 0);
		game.Run("release m", "frames 1", "press m", "frames 2");
		// Adding 1, wrapping and subtracting 1 lets a yaw just under 360 count as 0: 359.6 becomes
		// 0.6, then -0.4.
		Assert.Equal(0, Mathf.Repeat(Game.Car.transform.eulerAngles.y + 1, 360) - 1, 0);
	}

	[Fact]
	public void GravityDropsBy3ForTheRoundOnly()
	{
		using Game game = Game.Round(0);
		game.Put("bonus_gravity", "press return", "frames 2");
		// Gravity goes from -9.81 to -9.81 + 3 = -6.81, and a new round puts it back.
		Assert.Equal(-6.81f, Physics.gravity.y, 3);
		game.Run("level 0 0", "frames 1");
		Assert.Equal(-9.81f, Physics.gravity.y, 3);
	}

	[Fact]
	public void SliderStrengthensAirControl()
	{
		float[] gain = new float[2];
		foreach (int slider in new[] { 0, 1 })
		{
			using Game game = Game.Round(0);
			if (slider == 1)
				game.Put("bonus_slider", "press return", "seconds 1");
			game.Put(new Vector3(30, 60, -15), "frames 2", "hold up", "seconds 1");
			gain[slider] = Game.Car.rigidbody.velocity.z;
		}
		// gain[0] is the forward speed without the slider and gain[1] with it; their ratio must be
		// 1.5 to one decimal.
		Assert.Equal(1.5f, gain[1] / gain[0], 1);
	}

	[Fact]
	public void FallingBelowTheArenaScoresShowsItsBannerAndRespawns()
	{
		using Game game = Game.Round(0);
		game.Put(new Vector3(-30, 1, -60), "seconds 4.5");
		// The fall may also score hang times, so 2500 for each is taken off before checking the
		// 7500 for leaving the arena.
		Assert.Equal((7500f, 1), (GameManager.genScore - 2500 * GameManager.hangTime, GameManager.outofarena_num));
		Assert.Contains("Label \"\" outofarena", game.Screen);
		game.Run("seconds 2");
		// After two seconds the car must be within one unit of a spawn, with teleport particles
		// and no banner.
		Assert.Contains(GameObject.FindGameObjectsWithTag("spawn"), s => (s.transform.position - Game.Car.transform.position).magnitude < 1);
		Assert.NotNull(GameObject.Find("Particles_Teleport(Clone)"));
		Assert.DoesNotContain("outofarena", game.Screen);
	}
}
