/*
 * Plays with opt_gamepad saved as 1 and drives the car, power-up messages, camera, slow motion,
 * pause, air turns and round end through joystick axis and button commands.
 */
using UnityEngine;
using Xunit;

public class GamepadTests
{
	[Fact]
	public void LeftStickDrivesAndBrakeClosesAPowerUpMessage()
	{
		using Game game = new Game("_Setup", true, ("opt_gamepad", 1)).Run("frames 2", "level 0 0", "frames 2");
		// The layout picture shows at round start and must be gone 4.5 seconds later.
		Assert.Contains("Texture gamepad_layout", game.Screen);
		game.Run("seconds 4.5");
		Assert.DoesNotContain("gamepad_layout", game.Screen);
		game.Run("hold joystick axis 2+", "seconds 2");
		Assert.True(GameManager.speedoRPM > 10);
		// Picking up nitro opens its message, and button 1 acting as the brake must close it.
		game.Run("release joystick axis 2+").Put("bonus_nitro", "frames 2");
		Assert.Contains("Label \"CLICK [BRAKE] TO CLOSE\" BUTTON", game.Screen);
		game.Run("press joystick button 1", "frames 1");
		Assert.DoesNotContain("NITRO Power-Up", game.Screen);
	}

	[Fact]
	public void RightStickSteersAndTurnsTheCarInTheAirAndTheButtonsAct()
	{
		using Game game = Game.Round(0, 0, ("opt_gamepad", 1));
		// Axis 2+ accelerates while axis 4- steers, and both are released before the yaw is read.
		game.Run("hold joystick axis 2+", "hold joystick axis 4-", "seconds 1.5", "release joystick axis 2+", "release joystick axis 4-");
		Assert.InRange(Game.Car.transform.eulerAngles.y, 200, 350);
		game.Run("seconds 2", "press joystick button 0", "frames 2");
		Assert.Contains("jumpNormal", Engine.Played);
		game.Run("seconds 2", "press joystick button 7", "frames 1");
		Assert.Equal(2, Camera.main.GetComponent<SmoothFollow>().cam);
		game.Run("hold joystick button 8", "frames 2");
		Assert.Equal(0.2f, Time.timeScale);
		game.Run("release joystick button 8", "press joystick button 6", "frames 1");
		Assert.True(GameManager.pausing);
		// Button 6 pauses and then unpauses before the car is dropped from 60, where axis 5+ must
		// set it spinning faster than 1 rad/s.
		game.Run("press joystick button 6", "frames 1").Put(new Vector3(30, 60, -15), "hold joystick axis 5+", "seconds 0.5");
		Assert.True(Game.Car.rigidbody.angularVelocity.magnitude > 1);
		game.Run("release joystick axis 5+", "press joystick button 5", "frames 1");
		// After button 5, the screen must show the well_done banner.
		Assert.Contains("Label \"\" well_done", game.Screen);
	}
}
