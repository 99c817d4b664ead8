/*
 * Drives a race frame by frame and places traffic cars just ahead of the player's car to check
 * what a crash does. The tests cover lost lives, the arcade clock running out, close-overtake coin
 * payouts and the spark and sound left behind by a hit. Each test starts from a fresh game built
 * by the Play base, enters a race through Race, and advances time with Game.Frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CrashTests : Play
{
	/// <summary>A traffic car put in the player's lane, ahead.</summary>
	static GameObject Ahead(playScene race, float distance, float x = 230)
	{
		// Clones the first traffic prefab, so it shows up in the scene as "<name>(Clone)".
		var car = (GameObject)Object.Instantiate(race.myEnemyArr[0]);
		// The new car's z is the player car's z at this moment plus distance, so it is placed in
		// front of a car that is already moving.
		car.transform.position = new Vector3(x, 1.5f, CarZ(race) + distance);
		return car;
	}

	/// <summary>
	/// Matches the "(Clone)" suffix that Instantiate adds, which counts only spawned copies of a
	/// prefab.
	/// </summary>
	static int Count(string name) => Engine.sceneObjects.Count(g => g.name == name + "(Clone)");

	[Fact]
	public void EachHitCarCostsOneLifeAndAStuckCarFreesItself()
	{
		playScene race = Race();
		// The car drives for 150 frames first, so that the traffic car is placed in front of a
		// moving car.
		Game.Frames(150, false);
		GameObject first = Ahead(race, 20);
		Game.Frames(20, false);
		// A race starts with 3 lives, so one hit leaves 2. The retag to enemy2 and the disabled
		// collider keep the same car from taking a second life.
		Assert.Equal(2, playScene.totalLife);
		Assert.Equal("enemy2", first.tag);
		Assert.False(first.collider.enabled);
		Game.Frames(100, false);
		// After 100 more frames the player has passed the car it hit, and the life count is still
		// 2.
		Assert.True(CarZ(race) > first.transform.position.z);
		Assert.Equal(2, playScene.totalLife);
		Ahead(race, 20);
		Game.Frames(60, false);
		Assert.Equal(1, playScene.totalLife);
		Assert.Contains("Life : 1", Screen());
	}

	[Fact]
	public void ArcadeCrashesCostNoLifeAndTheClockEndsTheRace()
	{
		playScene race = Race("arcadeBtn");
		// The clock starts at 2:00. The 150 frames below take it to 1:55, so five seconds of game
		// time pass in those frames.
		Assert.Contains("Time : 2 : 0", Screen());
		Game.Frames(150, false);
		Assert.Contains("Time : 1 : 55", Screen());
		Ahead(race, 20);
		Game.Frames(60, false);
		Assert.Equal(1, playScene.totalLife);
		// With the 210 frames already played, this brings the race to the frame just before the
		// clock runs out. isGameOver is positive while the race is ending and turns negative one
		// frame later.
		Game.Frames(3609 - 211, false);
		Assert.True(playScene.isGameOver > 0);
		Game.Frames(1, false);
		Assert.True(playScene.isGameOver < 0);
		Assert.Contains("Time : 0 : 0", Screen());
	}

	[Fact]
	public void CloseOvertakesPayThreeTimesTheStreakUpToFifteen()
	{
		playScene race = Race();
		var paid = new System.Collections.Generic.List<int>();
		for (int frame = 0; frame < 2000; frame++)
		{
			// These values are read before the frame, so the payout can be checked against the
			// streak that earned it.
			int coins = race.myFinalCoins, streak = playScene.myConstantCloseCall, counter = race.myConstantCloseCallCounter;
			Game.Frames(1, false);
			if (race.myFinalCoins > coins)
			{
				paid.Add(race.myFinalCoins - coins);
				// The pay is 3 coins times the streak, or 3 coins when the counter is 0, and it is
				// capped at 15. For example, a streak of 2 pays 6 and a streak of 7 pays 21, which
				// the cap cuts to 15.
				Assert.Equal(System.Math.Min(3 * (counter > 0 ? streak : 1), 15), race.myFinalCoins - coins);
				Assert.Contains("Close Over Take +" + paid[^1] + " Coins", Screen());
			}
			else if (counter == 1)
				Assert.Equal(1, playScene.myConstantCloseCall);
		}
		// Over 2000 frames the race must produce at least one lone close call (3 coins) and one
		// capped streak (15 coins). Each payout also adds one to closeCallNum.
		Assert.Contains(3, paid);
		Assert.Contains(15, paid);
		Assert.Equal(paid.Count, race.closeCallNum);
	}

	[Fact]
	public void TrafficThrowsSparksAndASoundThatGoAfterTwoSecondsOfGameTime()
	{
		playScene race = Race();
		Game.Frames(150, false);
		Ahead(race, 20);
		int frames = 0;
		// Waits up to 60 frames for the crash to create a spark.
		while (Count("Spark") == 0 && frames++ < 60)
			Game.Frames(1, false);
		Assert.Equal(1, Count("collisionSound"));
		// A touch at (700, 1000) pauses the game. The spark stays through 90 paused frames, which
		// shows that its timer runs on game time.
		Game.Hold(700, 1000, 1);
		Assert.True(playScene.isGamePaused);
		Game.Frames(90, false);
		Assert.Equal(1, Count("Spark"));
		Game.Hold(700, 1000, 1);
		// After resuming, the spark is still there 55 frames later and gone 5 frames after that,
		// together with the collision sound.
		Game.Frames(55, false);
		Assert.Equal(1, Count("Spark"));
		Game.Frames(5, false);
		Assert.Equal(0, Count("Spark") + Count("collisionSound"));
	}
}
