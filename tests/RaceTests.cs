/*
 * Checks how a race plays: the chosen car's speed under touch, steering by tilt scaled by
 * sensitivity, points scored per frame by speed band, and how traffic spawns on the endless road.
 * PauseAndResultsTests checks that pausing freezes the race, and that the results panel slides in
 * and saves coins on game over. Every test starts fresh from the Play base and enters a race
 * through Race.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests : Play
{
	[Fact]
	public void TheChosenCarCruisesAndTouchesSetItsSpeed()
	{
		// The selected car index decides which prefab is raced: 3 gives car3.
		PlayerPrefs.SetInt("mySelectedCar", 3);
		playScene race = Race();
		Assert.Equal("car3(Clone)", race.myFinalCar.name);
		Game.Frames(200, false);
		// Left alone the car cruises at about 200. Holding a touch at y 700 raises the speed to
		// about 300, and holding at y 300 lowers it to about 100.
		Assert.InRange(CarControllerScript.currentSpeed, 196, 204);
		Assert.Contains("Speed : ", Screen());
		Game.Hold(384, 700, 200);
		Assert.InRange(CarControllerScript.currentSpeed, 296, 304);
		Game.Hold(384, 300, 200);
		Assert.InRange(CarControllerScript.currentSpeed, 96, 104);
	}

	/// <summary>
	/// Restarts the game, sets sensitivity by holding the slider at the given offset, and races. It
	/// then tilts right by 0.3 for 60 frames and returns how far the car moved from x 230.
	/// </summary>
	float Sideways(float sliderOffset)
	{
		Game.Start(prefs);
		Tap("normalBtn");
		Vector3 slider = Camera.main.WorldToScreenPoint(Named("mySlider").transform.position);
		Game.Hold(slider.x + sliderOffset, slider.y, 1);
		Tap("oneWayBtn");
		playScene race = Find<playScene>();
		Input.acceleration = new Vector3(0.3f, 0, 0);
		Game.Frames(60, false);
		Input.acceleration = new Vector3();
		return race.myFinalCar.transform.position.x - 230;
	}

	[Fact]
	public void TiltTimesSensitivitySteers()
	{
		float low = Sideways(-170), high = Sideways(170);
		Assert.InRange(low, 0.1f, 10);
		// Offsets of -170 and 170 give sensitivities 0.5 and 1.5, so the drift should grow about
		// threefold. The assertion accepts a ratio from 2.5 to 3.5.
		Assert.InRange(high, low * 2.5f, low * 3.5f);
	}

	[Fact]
	public void ScoreCountsOnTheRoadAboveOneFiftyWithMultipliers()
	{
		playScene race = Race();
		var seen = new HashSet<string>();
		// With the touch held at y 700, the car speeds up through every score band within the 400
		// frames.
		Input.mousePosition = new Vector3(384, 700, 0);
		for (int frame = 0; frame < 400; frame++)
		{
			int before = race.myScore;
			Game.Frames(1, true);
			float speed = CarControllerScript.currentSpeed;
			// Points per frame come from the speed bands: 150 or below scores 0, and 240 falls in
			// the band above 230 and scores 3.
			int points = speed <= 150 ? 0 : speed > 270 ? 5 : speed > 250 ? 4 : speed > 230 ? 3 : speed > 210 ? 2 : 1;
			Assert.Equal(before + points, race.myScore);
			// Removing the previous score from the label leaves only the multiplier suffix. Over
			// the run the suffixes seen must be none, 2X, 3X, 4X and 5X.
			seen.Add(race.myScoreText.text.Replace("Score : " + before, ""));
		}
		Assert.Equal(new[] { "", "(2X)", "(3X)", "(4X)", "(5X)" }, seen.OrderBy(s => s));
	}

	[Theory]
	[InlineData("oneWayBtn")]
	[InlineData("twoWayBtn")]
	public void TrafficComesInPairsInFourLanesOnAnEndlessRoad(string way)
	{
		playScene race = Race("normalBtn", way);
		var known = new HashSet<GameObject>();
		var lanes = new HashSet<float>();
		var models = new HashSet<string>();
		for (int frame = 0; frame < 1500; frame++)
		{
			Game.Frames(1, false);
			List<GameObject> cars = race.enemyArrList.Cast<GameObject>().ToList();
			// No traffic car ever stays more than 17 units behind the player.
			Assert.All(cars, c => Assert.True(c.transform.position.z >= CarZ(race) - 17));
			// HashSet.Add returns true only for cars not seen before, which leaves the cars
			// spawned this frame.
			List<GameObject> spawned = cars.Where(known.Add).ToList();
			if (spawned.Count == 0)
				continue;
			// Cars spawn in pairs, except on frames where myFrameCount is a multiple of 240, when
			// a single car spawns.
			Assert.Equal(race.myFrameCount % 240 == 0 ? 1 : 2, spawned.Count);
			// The first car of each spawn may take any lane; its partner goes two lanes over.
			lanes.Add(spawned[0].transform.position.x);
			foreach (GameObject car in spawned)
			{
				models.Add(car.name);
				Assert.Equal(CarZ(race) + 220, car.transform.position.z, 0);
				// In two-way mode, cars left of x 230 are turned to face the player, so their
				// forward z is negative.
				bool facing = way == "twoWayBtn" && car.transform.position.x < 230;
				Assert.Equal(facing, car.transform.forward.z < 0);
			}
		}
		// Over 1500 frames the first cars must cover all four lanes, and every traffic prefab must
		// spawn at least once.
		Assert.Equal(new float[] { 225, 228, 232, 236 }, lanes.OrderBy(x => x));
		Assert.Equal(race.myEnemyArr.Select(prefab => prefab.name + "(Clone)"), models.OrderBy(name => name));
		// One of the two terrain pieces stays within 250 units of the car, so the road keeps up
		// with it. No spawned car costs a life.
		Assert.Contains(new[] { race.myFinalTerrain1, race.myFinalTerrain2 }, t => System.Math.Abs(t.transform.position.z - CarZ(race)) < 250);
		Assert.Equal(3, playScene.totalLife);
	}
}

public class PauseAndResultsTests : Play
{
	[Fact]
	public void PauseStopsTheRaceUntilResumeOrMenu()
	{
		playScene race = Race();
		Game.Frames(100, false);
		// A touch at (700, 1000) toggles pause. The car's z, the score and the time stay frozen
		// for 60 frames.
		Game.Hold(700, 1000, 1);
		Assert.True(playScene.isGamePaused);
		(float z, int score, int time) = (CarZ(race), race.myScore, race.totalTime);
		Game.Frames(60, false);
		Assert.Equal((z, score, time), (CarZ(race), race.myScore, race.totalTime));
		Game.Hold(700, 1000, 1);
		Game.Frames(10, false);
		Assert.False(playScene.isGamePaused);
		Assert.True(CarZ(race) > z);
		// Pausing and then touching (600, 1000) goes to the home page, with timeScale back at 1.
		Game.Hold(700, 1000, 1);
		Game.Hold(600, 1000, 1);
		Assert.Equal("homePage", Engine.scene);
		Assert.Equal(1, Time.timeScale);
	}

	[Theory]
	[InlineData("uiMenuBtn", "homePage")]
	[InlineData("uiReplayBtn", "playScene")]
	public void GameOverSlidesTheResultsInAndSavesTheCoins(string button, string scene)
	{
		PlayerPrefs.SetInt("myFinalCoins", 100);
		playScene race = Race();
		Game.Frames(300, false);
		// Setting lives to 0 ends the race. Two frames later the result buttons are not shown yet,
		// and after 100 more frames the player car is destroyed.
		playScene.totalLife = 0;
		Game.Frames(2, false);
		Assert.DoesNotContain("button: " + button, Screen());
		Game.Frames(100, false);
		Assert.True(race.myFinalCar == null);
		// The balance is the coins held at the end plus one tenth of the score. For example, 140
		// coins and a score of 1234 give 140 + 123 = 263.
		int coins = 100 + (race.myFinalCoins - 100) + race.myScore / 10;
		Assert.Contains("score : " + race.myScore + " ~~~> Coins : " + race.myScore / 10, Screen());
		Assert.Contains("Available Coin Balance : " + coins, Screen());
		Tap(button);
		Assert.Equal(scene, Engine.scene);
		// Leaving through either button writes the new balance to the prefs file as
		// "myFinalCoins=<value>".
		Assert.Contains("myFinalCoins=" + coins, System.IO.File.ReadAllText(prefs));
	}
}
