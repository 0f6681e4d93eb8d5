/*
 * Drives whole rounds through a Game harness that builds a scene from saved preferences. The
 * harness then advances the scene by frames, seconds, key presses and car placements. After each
 * step the tests check the static GameManager state, the text drawn on Screen and the
 * Engine.Played sound list. Every test opens its Game in a using block, so it is disposed at the
 * end. Many asserts read GameManager statics that the round sets while it runs, so they depend on
 * the earlier steps having run first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
	/// <summary>
	/// Returns the world position of a scene object found by name. Putting these positions through
	/// Distinct checks that pieces sit on separate spots. A missing object makes Find return null
	/// and the transform access throw, so the test also fails when a piece was never placed.
	/// </summary>
	static Vector3 Where(string name) => GameObject.Find(name).transform.position;

	[Fact]
	public void RoundPlacesItsPiecesAndCountsDownToGoWithTheSavedBest()
	{
		using Game game = new Game("_Setup", true, ("bestFreeplay0", 12345f), ("nameFreeplay0", "Ace")).Run("frames 2", "level 0 9");
		Vector3[] spawns = GameObject.FindGameObjectsWithTag("spawn").Select(s => s.transform.position).ToArray();
		game.Run("frames 2");
		// Fifteen bonuses are expected in play, none of them wp5000p, and each of the six
		// power-ups must stand on its own position.
		Assert.Equal(15, GameManager.num_bonuses);
		Assert.Empty(GameObject.FindGameObjectsWithTag("wp5000p"));
		string[] powerUps = { "bonus_nitro", "bonus_mirror", "bonus_superjump", "bonus_teleport", "bonus_gravity", "bonus_slider" };
		Assert.Equal(6, powerUps.Select(Where).Distinct().Count());
		Assert.Null(GameObject.Find("_Powerups"));
		// The car must start within 0.1 units of one of the captured spawn points.
		Assert.Contains(spawns, s => (s - Game.Car.transform.position).magnitude < 0.1f);
		Assert.NotNull(GameObject.Find("_Obsticles"));
		// While the countdown runs, the first countdown texture shows along with the seeded best,
		// 12345 by Ace.
		Assert.Contains("Texture countdown_4", game.Screen);
		Assert.Contains("Label \"Best Score\"", game.Screen);
		Assert.Contains("Label \"12345\"", game.Screen);
		Assert.Contains("Label \"BY Ace\"", game.Screen);
		// At 3.4 seconds three beeps have played and starting is still blocked. At 3.6 seconds the
		// go cue has played, can_start is set and no countdown texture remains, so the start falls
		// between those two times.
		game.Run("seconds 3.4");
		Assert.False(GameManager.can_start);
		Assert.Equal(3, Engine.Played.Count(c => c == "countdown_beep"));
		game.Run("seconds 0.2");
		Assert.True(GameManager.can_start);
		Assert.Contains("countdown_go", Engine.Played);
		Assert.DoesNotContain("Texture countdown", game.Screen);
	}

	[Fact]
	public void BubbleRoundPlacesElevenNumberedBubblesOnDifferentWaypoints()
	{
		using Game game = Game.Round(3);
		// Builds the names "1" to "11". Each must be a separate object whose TextMesh shows its
		// own number, with no twelfth bubble and no bonuses in this round.
		string[] bubbles = Enumerable.Range(1, 11).Select(i => i.ToString()).ToArray();
		Assert.Equal(11, bubbles.Select(Where).Distinct().Count());
		Assert.All(bubbles, b => Assert.Equal(b, GameObject.Find(b).GetComponent<TextMesh>().text));
		Assert.Null(GameObject.Find("12"));
		Assert.Null(GameObject.Find("_1to21"));
		Assert.Null(GameObject.Find("bonus_100p"));
		Assert.Equal(0, GameManager.num_bonuses);
	}

	[Fact]
	public void LowestQualityDropsObstaclesEffectsAndTheHighBonusModels()
	{
		// Quality 0 removes the obstacle group, keeps only the low bonus model with the arena
		// cubemap, and turns off glow. The second round shows that turning off the obstacles
		// option alone also removes the obstacles.
		using (Game game = Game.Round(0, 0, ("opt_quality", 0)))
		{
			Assert.Null(GameObject.Find("_Obsticles"));
			Transform bonus = GameObject.Find("bonus_100p").transform;
			Assert.True(bonus.Find("_bonus_Low").gameObject.active && !bonus.Find("_bonus_High").gameObject.active);
			Assert.Equal("arena_cubemap", bonus.Find("_bonus_Low").renderer.material.GetTexture("_Cube").name);
			Assert.False(Camera.main.GetComponent<GlowEffect>().enabled);
		}
		using (Game game = Game.Round(0, 0, ("opt_obstacles", 0)))
			Assert.Null(GameObject.Find("_Obsticles"));
	}

	[Fact]
	public void BonusHuntEndsAtItsTargetAndItsTimeIsRankedUnderTheRegisteredName()
	{
		using Game game = Game.Round(2, 0, ("uname", "Ace"));
		// Fifteen times, the car is put on the first remaining bonus of the three kinds and 30
		// frames run. First(b => b) relies on a missing Unity object converting to false, so it
		// skips kinds already used up.
		for (int i = 0; i < 15; i++)
			game.Put(new[] { "bonus_100p", "bonus_500p", "bonus_5000p" }.Select(GameObject.Find).First(b => b).name, "frames 30");
		Assert.Equal(0, GameManager.num_bonuses);
		// Once the count reaches 0 the timer must stop: a frame later it is unchanged and
		// well_done shows.
		float time = GameManager.gameTimer;
		game.Run("frames 1");
		Assert.Equal(time, GameManager.gameTimer);
		Assert.Contains("Label \"\" well_done", game.Screen);
		// After 4.5 seconds the title is loaded and the stopped time is stored as the first best
		// bonus. Reloading mode 2 then shows that time as Best Time, credited to the uname value.
		game.Run("seconds 4.5");
		Assert.Equal("_Title", Application.loadedLevelName);
		Assert.Contains("Click here to buy the full version.", game.Screen);
		Assert.Equal(time, GameManager.instance.bestBonus[0]);
		game.Run("level 2 0", "frames 2");
		Assert.Contains("Label \"Best Time\"", game.Screen);
		Assert.Contains("Label \"" + time + "\"", game.Screen);
		Assert.Contains("Label \"BY Ace\"", game.Screen);
	}

	[Fact]
	public void ACarAtTopSpeedAlongTheLineThroughBonusesOfAKindCountsEachOneThatVanishes()
	{
		using Game game = Game.Round(2, 9);
		List<GameObject> hundreds = new List<GameObject>();
		// Collects every bonus_100p by renaming each found one to "seen", so the next Find returns
		// another, until Find returns null. The names are then restored.
		for (GameObject b; b = GameObject.Find("bonus_100p"); b.name = "seen")
			hundreds.Add(b);
		hundreds.ForEach(b => b.name = "bonus_100p");
		Vector3 first = hundreds[0].transform.position;
		// The direction runs from the first bonus toward its nearest neighbour. The car faces
		// along it, sits 20 units behind and 0.3 below the first bonus, and has its velocity and
		// motor speed forced to 50.
		Vector3 along = (hundreds.Skip(1).Select(b => b.transform.position).OrderBy(p => (p - first).sqrMagnitude).First() - first).normalized;
		Game.Car.transform.rotation = Quaternion.LookRotation(along);
		game.Put(first - along * 20 - new Vector3(0, 0.3f, 0), "hold up");
		Game.Car.rigidbody.velocity = along * 50;
		Game.Car.GetComponent<Car>().motorSpeed = 50;
		game.Run("seconds 3.5");
		// A destroyed Unity object compares as false, so this counts the bonuses that vanished.
		// More than two must vanish, and bon100 must equal that count, so each pickup is counted
		// once.
		int vanished = hundreds.Count(b => !b);
		Assert.True(vanished > 2, vanished.ToString());
		Assert.Equal(vanished, GameManager.bon100);
	}

	[Fact]
	public void BestListsKeepTheHighestScoresAndTheLowestTimesFirst()
	{
		using Game game = Game.Round(0);
		// Each pass enters a round of the given mode, writes the result to both genScore and
		// gameTimer, sets showTrophy and loads the title.
		foreach (var (mode, result) in new[] { (0, 500f), (0, 900f), (0, 100f), (1, 30f), (1, 20f), (1, 40f) })
		{
			game.Run("level " + mode + " 0", "frames 1");
			GameManager.genScore = GameManager.gameTimer = result;
			GameManager.showTrophy = true;
			Engine.LoadLevel("_Title");
		}
		// Scores sort descending and times ascending, with unused slots among the five left at 0.
		Assert.Equal(new[] { 900f, 500f, 100f, 0f, 0f }, GameManager.instance.bestFreeplay);
		Assert.Equal(new[] { 20f, 30f, 40f, 0f, 0f }, GameManager.instance.bestAirspeed);
		// Destroying the manager and reloading _Setup must bring back the same times, so the list
		// outlives the manager object.
		Object.DestroyImmediate(GameManager.instance.gameObject);
		Engine.LoadLevel("_Setup");
		Assert.Equal(new[] { 20f, 30f, 40f, 0f, 0f }, GameManager.instance.bestAirspeed);
	}

	[Fact]
	public void BubbleRoundCountsBubblesOnlyInOrderAndEndsAfterTheEleventh()
	{
		using Game game = Game.Round(3);
		// Touching bubble 2 first is refused: nextBubble stays 1, an error texture shows and the
		// error sound plays.
		game.Put("2", "frames 2");
		Assert.Equal(1, GameManager.nextBubble);
		Assert.Contains("GUITexture collectedError", game.Screen);
		Assert.Contains("bubbleError", Engine.Played);
		// The bubbles are then touched in order, with 30 frames between each. After the eleventh
		// the count is 11, the value label shows "--", and the title loads 4.5 seconds later.
		for (int i = 1; i <= 11; i++)
			game.Run("frames 30").Put(i.ToString(), "frames 2");
		Assert.Equal(11, GameManager.bubbleCount);
		Assert.Contains("Label \"--\" interface_values_biggest", game.Screen);
		game.Run("seconds 4.5");
		Assert.Equal("_Title", Application.loadedLevelName);
	}

	[Fact]
	public void AirSpeedRoundEndsWhenTheBankIsSpentInTheAir()
	{
		using Game game = Game.Round(1);
		// The score label pads speedScore to six digits, so 1234 shows as "001234".
		Assert.Contains("Label \"" + GameManager.speedScore.ToString().PadLeft(6, '0') + "\"", game.Screen);
		game.Run("seconds 2");
		// After two seconds the score equals the manager's speedBank. The car is then lifted to
		// height 300 and frames run, at most 500, until the score reaches 0. That must happen
		// while the car is still above height 10.
		Assert.Equal(GameManager.instance.speedBank, GameManager.speedScore);
		game.Put(new Vector3(50, 300, 0));
		for (int frame = 0; frame < 500 && GameManager.speedScore > 0; frame++)
			game.Run("frames 1");
		Assert.True(Game.Car.transform.position.y > 10);
		// One frame later the timer stays fixed and well_done shows.
		game.Run("frames 1");
		float time = GameManager.gameTimer;
		game.Run("seconds 1");
		Assert.Equal(time, GameManager.gameTimer);
		Assert.Contains("Label \"\" well_done", game.Screen);
	}

	[Fact]
	public void TrickAttackEndsOnlyOnceEveryGoalIsReached()
	{
		using Game game = Game.Round(4);
		// With Wheelie at 9, DONE shows for the goals already met but the round goes on. Raising
		// Wheelie to 10 ends it.
		GameManager.superSpin = 20;
		GameManager.hangTime = 10;
		GameManager.Wheelie = 9;
		game.Run("seconds 1");
		Assert.Contains("Label \"DONE\"", game.Screen);
		Assert.DoesNotContain("well_done", game.Screen);
		GameManager.Wheelie = 10;
		game.Run("seconds 1");
		Assert.Contains("Label \"\" well_done", game.Screen);
	}

	[Fact]
	public void TimedRoundCountsDownWithItsCuesAndEndsAtZero()
	{
		using Game game = Game.Round(5);
		Assert.True(GameManager.gameTimer > 60);
		// Starting from 61, each step clears the sound list and expects exactly the given cue or
		// none; SingleOrDefault throws on two. Tracing the steps: 59.5 beep, 31 none, 29.5 beep,
		// 10.5 none, 9 a10sec, 0.5 none.
		GameManager.gameTimer = 61;
		foreach (var (seconds, cue) in new[] { (1.5f, "countdown_beep"), (28.5f, null), (1.5f, "countdown_beep"), (19f, null), (1.5f, "a10sec"), (8.5f, null) })
		{
			Engine.Played.Clear();
			game.Run("seconds " + seconds);
			Assert.Equal(cue, Engine.Played.SingleOrDefault());
		}
		Assert.DoesNotContain("well_done", game.Screen);
		game.Run("seconds 1");
		// One more second takes the timer to 0 or below, which shows well_done, and the title
		// loads four seconds later.
		Assert.True(GameManager.gameTimer <= 0);
		Assert.Contains("Label \"\" well_done", game.Screen);
		game.Run("seconds 4");
		Assert.Equal("_Title", Application.loadedLevelName);
	}
}
