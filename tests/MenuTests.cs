/*
 * Works through the menus by tapping named buttons and checks the result. The tests cover which
 * scene each button opens, the game-mode flags, the sensitivity slider saved in PlayerPrefs, and
 * the garage's car carousel and purchase dialogs. Game.Start(prefs) restarts the game on the same
 * prefs file, which shows that coins, ownership and settings persist across a restart.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void HomeButtonsSetTheModeAndOpenTheirScenes()
	{
		// arcadeBtn and normalBtn both open waySelect and differ only in the isArcadeGame flag
		// they set.
		Tap("arcadeBtn");
		Assert.Equal("waySelect", Engine.scene);
		Assert.True(playScene.isArcadeGame);
		Tap("menuBtn");
		Tap("normalBtn");
		Assert.Equal("waySelect", Engine.scene);
		Assert.False(playScene.isArcadeGame);
		Tap("menuBtn");
		Assert.Equal("homePage", Engine.scene);
		Tap("garageBtn");
		Assert.Equal("garage", Engine.scene);
		Tap("homeBtn");
		Tap("storeBtn");
		Assert.Equal("iapScene", Engine.scene);
	}

	[Fact]
	public void WaySelectSetsTheTrafficAndTheClampedSensitivity()
	{
		Tap("normalBtn");
		// Sensitivity starts at 1, and a touch far off the slider leaves it unchanged.
		Assert.Equal(1, PlayerPrefs.GetFloat("mySensitivity"));
		Vector3 slider = Camera.main.WorldToScreenPoint(Named("mySlider").transform.position);
		Game.Hold(slider.x + 1000, slider.y, 1);
		Assert.Equal(1, PlayerPrefs.GetFloat("mySensitivity"));
		// Dragging 170 pixels either way reaches the ends of the clamped range, 1.5 and 0.5.
		Game.Hold(slider.x + 170, slider.y, 3);
		Assert.Equal(1.5f, PlayerPrefs.GetFloat("mySensitivity"), 3);
		Game.Hold(slider.x - 170, slider.y, 3);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("mySensitivity"), 3);
		Game.Hold(slider.x + 70, slider.y, 3);
		// Inside the range the value grows linearly with the offset: 70 pixels gives 1 + 70 /
		// 102.4 / 2.75, about 1.249.
		Assert.Equal(1 + 70 / 102.4f / 2.75f, PlayerPrefs.GetFloat("mySensitivity"), 3);
		Tap("twoWayBtn");
		Assert.Equal("playScene", Engine.scene);
		Assert.False(playScene.isOneWayGame);
		// Restarts on the same prefs file so that a second race can be entered, this time in
		// one-way mode.
		Game.Start(prefs);
		Tap("normalBtn");
		Tap("oneWayBtn");
		Assert.True(playScene.isOneWayGame);
	}

	[Fact]
	public void GarageCyclesFifteenCarsWithWrapAndPrice()
	{
		Tap("garageBtn");
		Assert.Contains("Coins : 0", Screen());
		Assert.Contains("button: selectBtn", Screen());
		Tap("prevBtn");
		// Stepping back from car 0 wraps to car14, the last car, which is priced at 60000.
		Assert.Contains("Price : 60000", Screen());
		Assert.Equal("car14(Clone)", Find<garageScript>().myFinalCar.name);
		Tap("nextBtn");
		// Two steps forward go from car14 through car0 to car1. Car1 costs 10000 and is not owned
		// yet, so it offers buyBtn.
		Tap("nextBtn");
		Assert.Contains("Price : 10000", Screen());
		Assert.Contains("button: buyBtn", Screen());
		// From car1, 14 more steps pass car14 and wrap to index 0, so the carousel holds 15 cars
		// and shows one model at a time.
		for (int i = 0; i < 14; i++)
			Tap("nextBtn");
		Assert.Equal(0, Find<garageScript>().myCarIndex);
		Assert.Single(Engine.sceneObjects, g => g.name.StartsWith("car"));
	}

	[Fact]
	public void BuyingWithEnoughCoinsPaysOwnsAndSurvivesARestart()
	{
		// 12000 coins minus car1's price of 10000 leaves the 2000 checked below.
		PlayerPrefs.SetInt("myFinalCoins", 12000);
		Tap("garageBtn");
		Tap("nextBtn");
		Tap("buyBtn");
		Assert.Contains("Are you sure?", Screen());
		// The confirmation dialog hides the carousel's navigation buttons.
		Assert.DoesNotContain("button: nextBtn", Screen());
		Tap("yesBtn");
		Assert.Contains("Coins : 2000", Screen());
		Assert.Contains("button: selectBtn", Screen());
		// After a restart the balance is still 2000 and car1 is still owned. Selecting it stores 1
		// in mySelectedCar and returns to the home page.
		Game.Start(prefs);
		Tap("garageBtn");
		Assert.Contains("Coins : 2000", Screen());
		Tap("nextBtn");
		Tap("selectBtn");
		Assert.Equal("homePage", Engine.scene);
		Assert.Equal(1, PlayerPrefs.GetInt("mySelectedCar"));
	}

	[Fact]
	public void BuyingWithoutCoinsOffersTheStoreAndNoCloses()
	{
		Tap("garageBtn");
		Tap("nextBtn");
		Tap("buyBtn");
		// With 0 coins, buyBtn opens a "Not Enough Coins" dialog. noBtn closes it, and yesBtn goes
		// to the store without changing mySelectedCar1.
		Assert.Contains("Not Enough Coins", Screen());
		Tap("noBtn");
		Assert.DoesNotContain("button: yesBtn", Screen());
		Assert.Contains("button: nextBtn", Screen());
		Tap("buyBtn");
		Tap("yesBtn");
		Assert.Equal("iapScene", Engine.scene);
		Assert.Equal(0, PlayerPrefs.GetInt("mySelectedCar1"));
	}
}
