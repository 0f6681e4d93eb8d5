/*
 * Plays rounds of mode 0 through Game's text commands and checks the car's driving, jumping,
 * resetting, airborne scoring, headlights and crash sounds. Each test reads the car through
 * Game.Car, the speed by parsing the HUD text, sounds from Engine.Played and counters from
 * GameManager's statics. Tests run one at a time because Game turns off xunit parallelization, so
 * these shared statics are never read by two tests at once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DrivingTests
{
	/// <summary>
	/// Takes the single screen line that ends with the big HUD label at that rectangle and parses
	/// the text between its first pair of quotes; a line `Label "045" interface_values_big
	/// (834,685,200,30)` gives 45. First throws if the HUD is not drawn.
	/// </summary>
	static float Speedo(Game game) => int.Parse(game.Screen.Split('\n').First(l => l.EndsWith("interface_values_big (834,685,200,30)")).Split('"')[1]);

	[Fact]
	public void UpRaisesTheSpeedoAndTheBrakeSkidsTheCarToAStop()
	{
		using Game game = Game.Round(0);
		// Forward travel is measured along world z from this starting value.
		float start = Game.Car.transform.position.z;
		game.Run("hold up", "seconds 3");
		float top = Speedo(game);
		Assert.True(top > 36);
		Assert.True(Game.Car.transform.position.z > start + 10);
		// Four frames of braking must cut the speed by more than 14 from its top reading; the
		// message shows both readings if it fails.
		game.Run("release up", "hold b", "frames 4");
		Assert.True(Speedo(game) < top - 14, top + " to " + Speedo(game));
		game.Run("seconds 0.3");
		// The skid and brake sounds are checked only after another 0.3 s, so they have time to
		// start.
		Assert.Contains(Engine.Played, c => c.StartsWith("tyre_"));
		Assert.Contains("brakes", Engine.Played);
		game.Run("seconds 3");
		Assert.Equal(0, Speedo(game));
	}

	[Fact]
	public void DownReversesAndLeftAndRightSteer()
	{
		using Game game = Game.Round(0);
		game.Run("hold up", "hold left", "seconds 1.5");
		float left = Game.Car.transform.eulerAngles.y;
		// The car starts with a yaw of 0, which MirrorFlipsTheCarOncePerPress checks, so a left
		// turn wraps below 360; this range means a left turn of 20 to 160 degrees.
		Assert.InRange(left, 200, 340);
		game.Run("release left", "hold right", "seconds 1.5");
		// Repeat wraps the yaw change into 0..360, so a right turn that crosses 360 still counts:
		// going from 350 to 10 gives Repeat(-340, 360) = 20.
		Assert.InRange(Mathf.Repeat(Game.Car.transform.eulerAngles.y - left, 360), 20, 180);
		game.Run("release right", "release up", "hold b", "seconds 2", "release b", "hold down", "seconds 2");
		// Braking first brings the car to a stop; a velocity-on-forward dot below -2 means it is
		// moving backward faster than 2 units per second.
		Assert.True(Vector3.Dot(Game.Car.rigidbody.velocity, Game.Car.transform.forward) < -2);
	}

	[Fact]
	public void JumpOncePerPressHigherWithSuperJumpAndHigherStillForCar8()
	{
		using (Game game = Game.Round(0))
		{
			// Holding space for three seconds must give exactly one jump; releasing and pressing
			// again gives the second.
			game.Run("hold space", "seconds 3");
			Assert.Single(Engine.Played, "jumpNormal");
			game.Run("release space", "frames 1", "press space", "frames 5");
			Assert.Equal(2, Engine.Played.Count(c => c == "jumpNormal"));
		}
		// Each height is measured in a fresh round, so the super jump picked up in one round has
		// no effect on the normal or car-8 height.
		float normal, super, car8;
		using (Game game = Game.Round(0))
		{
			normal = Height(game);
			game.Put("bonus_superjump", "press return", "seconds 2");
			super = Height(game);
			Assert.Contains("jumpSuper", Engine.Played);
		}
		using (Game game = Game.Round(0, 8))
			car8 = Height(game);
		Assert.True(normal > 1.5f && super > normal + 2 && car8 > normal + 2, normal + " " + super + " " + car8);
	}

	[Fact]
	public void AfterAHighLandingUpDrivesTheCarOn()
	{
		using Game game = Game.Round(0);
		game.Put("bonus_superjump", "press return", "seconds 1").Put("bonus_gravity", "press return", "seconds 1", "press space", "seconds 6");
		Vector3 landed = Game.Car.transform.position;
		game.Run("hold up", "seconds 2");
		Assert.True(Vector3.Dot(Game.Car.transform.position - landed, Game.Car.transform.forward) > 5, landed + " " + Game.Car.transform.position);
	}

	/// <summary>
	/// Presses space, follows y for 200 frames (four seconds at the 50 fps the HUD reports) and
	/// returns the peak above the starting height, or 0 if the car never rises.
	/// </summary>
	static float Height(Game game)
	{
		float ground = Game.Car.transform.position.y, top = ground;
		game.Run("press space");
		for (int i = 0; i < 200; i++)
		{
			game.Run("frames 1");
			top = Mathf.Max(top, Game.Car.transform.position.y);
		}
		return top - ground;
	}

	[Fact]
	public void ResetRightsTheCarOncePerPressAndCtrlResetRespawnsAtMostEvery30Seconds()
	{
		using Game game = Game.Round(0);
		Vector3 at = Game.Car.transform.position;
		// Rolling the car onto its side gives the reset something to right.
		Game.Car.transform.eulerAngles = new Vector3(0, 90, 90);
		game.Run("frames 5", "hold r", "frames 10");
		Assert.True(Vector3.Dot(Game.Car.transform.up, Vector3.up) > 0.99f);
		Assert.Single(Engine.Played, "reset");
		game.Run("release r", "hold up", "seconds 2", "release up", "hold left ctrl", "press r");
		Assert.True((at - Game.Car.transform.position).magnitude > 5);
		// The second ctrl+r press comes 26 seconds after the first; the car must then stand
		// exactly on the position of a spawn-tagged object.
		game.Run("seconds 26", "press r");
		Assert.Contains(GameObject.FindGameObjectsWithTag("spawn"), s => s.transform.position == Game.Car.transform.position);
	}

	[Fact]
	public void ShiftUpLiftsTheFrontAndAHeldWheelieScores()
	{
		using Game game = Game.Round(0);
		game.Run("hold up", "seconds 1", "hold left shift", "seconds 3.5");
		Assert.Contains("wheelie", Engine.Played);
		Assert.True(GameManager.Wheelie >= 1);
	}

	[Fact]
	public void LongFlightsScoreHangTimesAndFastSpinsScoreSuperSpins()
	{
		using Game game = Game.Round(0);
		game.Put(new Vector3(30, 60, -15), "seconds 3.3");
		Assert.Equal(1, GameManager.hangTime);
		Assert.Equal(2500f, GameManager.genScore);
		Assert.Contains("hangtime", Engine.Played);
		// The car is dropped from 40 while shift and right turn it; a score above 2750 means the
		// super spin added more than 250 to the 2500 hang time.
		game.Run("seconds 2").Put(new Vector3(30, 40, -15), "hold left shift", "hold right", "seconds 1.8");
		Assert.Equal(1, GameManager.superSpin);
		Assert.Contains("GUITexture superspinout", game.Screen);
		Assert.True(GameManager.genScore > 2750);
	}

	[Fact]
	public void ArrowsPushTheCarInTheAirAndShiftArrowsTurnIt()
	{
		using Game game = Game.Round(0);
		game.Put(new Vector3(30, 60, -15), "hold up", "seconds 1");
		Assert.True(Game.Car.rigidbody.velocity.z > 5);
		game.Run("release up", "hold left shift", "hold up", "seconds 0.5");
		Assert.True(Game.Car.rigidbody.angularVelocity.x > 1);
	}

	[Fact]
	public void HeadlightsSwitchOnlyAtNight()
	{
		using (Game day = Game.Round(0))
		{
			day.Run("press h", "frames 1");
			Assert.False(Game.Car.transform.Find("HeadlightL").gameObject.active);
		}
		using Game night = Game.Round(0, 0, ("opt_nighttime", 1));
		GameObject light = Game.Car.transform.Find("HeadlightL").gameObject;
		night.Run("press h", "frames 1");
		Assert.True(light.active);
		night.Run("press h", "frames 1");
		Assert.False(light.active);
	}

	[Fact]
	public void HitsPlayCrashSoundsBySpeed()
	{
		// Each height is dropped in a fresh round, so each sound must come from that drop alone;
		// the message lists every sound that played.
		foreach (var (height, sound) in new[] { (8, "crash_small"), (25, "crash_med"), (60, "crash_big") })
		{
			using Game game = Game.Round(0);
			game.Put(new Vector3(30, height, -15), "seconds 4");
			Assert.True(Engine.Played.Contains(sound), height + ": " + string.Join(",", Engine.Played));
		}
	}
}
