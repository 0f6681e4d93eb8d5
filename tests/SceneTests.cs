/*
 * Checks how a round's scene is set up by the quality, night, sound and camera options, and how
 * its moving props behave, using the same Game harness. The tests look objects up by name and
 * compare renderer, light, audio and transform values. They then run frames or seconds to see
 * animations and triggers act. The hardware test clears static SystemInfo flags and restores them
 * in a finally block, so later tests see them set.
 */
using UnityEngine;
using Xunit;

public class SceneTests
{
	static GameObject Find(string name) => GameObject.Find(name);

	[Fact]
	public void HighQualityDayShowsShadowsEffectsDayMaterialsAndTheBubbleArrow()
	{
		using Game game = Game.Round(3);
		// The default options give shadows on the car and environment, and a soft per-pixel street
		// light. They also give the day crate material on layer 17, blur and glow, and playing fan
		// and waterfall sound.
		Assert.True(Find("CarShadow").renderer.castShadows && Find("EnvShadow").renderer.receiveShadows);
		Assert.Equal((LightRenderMode.ForcePixel, LightShadows.Soft), (Find("StreetLight").light.renderMode, Find("StreetLight").light.shadows));
		Assert.Null(Find("NightObjects"));
		Assert.NotNull(Find("FakeShadow"));
		Assert.Equal("Crate_day", Find("Crate").renderer.material.name);
		Assert.Equal(17, Find("Crate").layer);
		Assert.True(Camera.main.GetComponent<MotionBlur>().enabled && Camera.main.GetComponent<GlowEffect>().enabled);
		Assert.Equal("fan_spin", Find("Fan").audio.clip.name);
		Assert.True(Find("Waterfall").audio.isPlaying);
		Assert.Null(Find("CarFollowMarker"));
		// The car's arrow starts active at alpha 0.8. Pressing c twice, 20 frames apart, moves it
		// 9 units along x and fades it to 0.2. A round opened with opt_def_camera 3 keeps it at
		// the starting x.
		Transform arrow = Game.Car.transform.Find("Arrow");
		Assert.True(arrow.gameObject.active);
		Assert.Equal(0.8f, arrow.renderer.material.color.a);
		float x = arrow.localPosition.x;
		game.Run("press c", "frames 20", "press c", "frames 2");
		Assert.Equal(x + 9, arrow.localPosition.x);
		Assert.Equal(0.2f, arrow.renderer.material.color.a);
		using Game camera3 = Game.Round(3, 0, ("opt_def_camera", 3));
		Assert.Equal(x, Game.Car.transform.Find("Arrow").localPosition.x);
	}

	[Fact]
	public void MediumQualityNightWithoutSoundOrShadowHardwareSwitchesThemOff()
	{
		// Both flags are cleared before the round is built. The round must then show no cast
		// shadows, an environment shadow colour with blue 0.3, no main light shadows and an auto
		// street light.
		SystemInfo.supportsShadows = SystemInfo.supportsRenderTextures = false;
		try
		{
			using Game game = Game.Round(0, 0, ("opt_quality", 1), ("opt_nighttime", 1), ("opt_sfx", 0));
			Assert.False(Find("CarShadow").renderer.castShadows || Find("EnvShadow").renderer.castShadows);
			Assert.Equal(0.3f, Find("EnvShadow").renderer.material.color.b);
			Assert.Equal((LightRenderMode.ForcePixel, LightShadows.None), (Find("MainLight").light.renderMode, Find("MainLight").light.shadows));
			Assert.Equal(LightRenderMode.Auto, Find("StreetLight").light.renderMode);
			Assert.NotNull(Find("NightLamp"));
			Assert.Null(Find("FakeShadow"));
			Assert.Equal("Crate_night", Find("Crate").renderer.material.name);
			// Medium quality keeps glow but drops motion blur. With sfx off the fan clip is
			// silence and the waterfall is not playing, the night lamp is present, and the arrow
			// is inactive.
			Assert.True(!Camera.main.GetComponent<MotionBlur>().enabled && Camera.main.GetComponent<GlowEffect>().enabled);
			Assert.Equal("silence", Find("Fan").audio.clip.name);
			Assert.False(Find("Waterfall").audio.isPlaying);
			Assert.False(Game.Car.transform.Find("Arrow").gameObject.active);
		}
		finally
		{
			SystemInfo.supportsShadows = SystemInfo.supportsRenderTextures = true;
		}
	}

	[Fact]
	public void TruckMiddleWheelFollowsItsWheelAndThrowsParticlesOnEachNewWheelie()
	{
		using Game game = Game.Round(0, 3);
		Transform middle = Game.Car.transform.Find("WheelMiddle");
		Transform graphic = middle.Find("Graphic");
		Wheel_Truck_Middle follower = middle.GetComponent<Wheel_Truck_Middle>();
		// The graphic sits at the matched wheel's local position, shifted 0.05 along z.
		Assert.Equal(follower.wheel_to_match.localPosition + new Vector3(0, 0, 0.05f), graphic.localPosition);
		ParticleEmitter particles = graphic.Find("CarPartiles_Wheels").particleEmitter;
		Assert.False(particles.emit);
		// Incrementing Wheelie makes the particles emit within two frames, and emission has
		// stopped half a second later.
		GameManager.Wheelie++;
		game.Run("frames 2");
		Assert.True(particles.emit && particles.particleCount > 0);
		game.Run("seconds 0.5");
		Assert.False(particles.emit);
	}

	[Fact]
	public void TeleportGatesSpin()
	{
		using Game game = Game.Round(0);
		// The teleport power-up is taken and used with return. After a second the gate's arrows
		// stand at 350 degrees about x and its middle at 60.
		game.Put("bonus_teleport", "press return", "seconds 1");
		Transform gate = Find("myTeleport_0").transform;
		Assert.Equal(360 - 10, gate.Find("Arrows").localEulerAngles.x, 0);
		Assert.Equal(60, gate.Find("Middle").localEulerAngles.x, 0);
	}

	[Fact]
	public void PinballCornerReturnsTheBallPunchesTheCarAndTurnsItsPlatforms()
	{
		using Game game = Game.Round(0);
		float[] before = { Find("Platform_01").transform.localEulerAngles.z, Find("Platform_02").transform.localEulerAngles.z, Find("Platform_03").transform.localEulerAngles.z };
		game.Run("seconds 1");
		// Mathf.Repeat wraps each difference into 0 to 360. In one second the platforms turn by
		// 31, by -17 (read as 343), and by 20 degrees.
		Assert.Equal(31, Mathf.Repeat(Find("Platform_01").transform.localEulerAngles.z - before[0], 360), 0);
		Assert.Equal(360 - 17, Mathf.Repeat(Find("Platform_02").transform.localEulerAngles.z - before[1], 360), 0);
		Assert.Equal(20, Mathf.Repeat(Find("Platform_03").transform.localEulerAngles.z - before[2], 360), 0);
		Transform ball = Find("Pinball").transform;
		// Facing 270 and driving into the ball from 5 units along x pushes it. The loop stops once
		// z passes 42 or after 200 frames, and the exact end point checks that the run repeats
		// frame for frame.
		Game.Car.transform.rotation = Quaternion.Euler(0, 270, 0);
		game.Put(ball.position + new Vector3(5, 0.2f, 0), "hold up");
		for (int i = 0; i < 200 && ball.position.z < 42; i++)
			game.Run("frames 1");
		Assert.Equal(new Vector3(-26.3213f, -6.224166f, 43.32477f), ball.position);
		game.Run("release up");
		Transform target = Find("paddle_target").transform;
		// Placed on the paddle trigger, the ball must within one frame head at the target, with a
		// dot product above 0.99.
		ball.position = Find("paddle_trigger").transform.position;
		Vector3 toward = target.position - ball.position;
		game.Run("frames 1");
		Assert.True(Vector3.Dot(ball.rigidbody.velocity.normalized, toward.normalized) > 0.99f);
		Transform puncher = Find("pnch_Puncher").transform;
		float z = puncher.localPosition.z;
		// Touching the puncher sets the car's z velocity to -50 and leaves the puncher in place.
		// The puncher is 1.5 back after 0.2 seconds and returns by 0.6 seconds.
		game.Put("pnch_Puncher", "frames 1");
		Assert.Equal(-50, Game.Car.rigidbody.velocity.z, 0);
		Assert.NotNull(Find("pnch_Puncher"));
		game.Run("seconds 0.2");
		Assert.Equal(z - 1.5f, puncher.localPosition.z, 3);
		game.Run("seconds 0.4");
		Assert.Equal(z, puncher.localPosition.z, 3);
	}
}
