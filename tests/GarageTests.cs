/*
 * Drives the garage scene the way a player would: World.Garage opens it, clicks go to CustomButton
 * handlers, swipes go to the full-screen UGUIEvent, and the tests read back labels, images, values
 * saved through the helper classes, and the car held by CarRoot's GameWorldMap. The tests cover
 * opening on the used car, browsing past locked and unopened cars, previewing, equipping and
 * levelling weapons, and unlocking a car with ad credits, diamonds or an ad trial. Each test
 * starts from World.Garage, which clears the scene and the saved prefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Xunit;
using System.Linq;
using UnityEngine.SceneManagement;

public class GarageTests
{
	/// <summary>
	/// In CarPageLayer, child 0 is the left arrow, child 4 is the right arrow, and children 1 to 3
	/// are the page dots.
	/// </summary>
	private static GameObject Arrow(bool right) { return World.Find("CarPageLayer").transform.GetChild(right ? 4 : 0).gameObject; }

	private static CarHost ShownCar() { return World.Find("CarRoot").GetComponent<GameWorldMap>().mHost; }

	/// <summary>
	/// Presses at x 500 and then drags and releases at 500 + dx, one swipe of dx pixels; as the
	/// test below shows, a positive dx moves to the previous car.
	/// </summary>
	private static void Drag(float dx)
	{
		UGUIEvent screen = World.Find("FullScreenEvent").GetComponent<UGUIEvent>();
		screen.OnPointerDown(new PointerEventData { position = new Vector2(500, 0) });
		screen.OnDrag(new PointerEventData { position = new Vector2(500 + dx, 0) });
		screen.OnPointerUp(new PointerEventData { position = new Vector2(500 + dx, 0) });
	}

	/// <summary>
	/// Takes the last Text found and treats it as the tip.
	/// </summary>
	private static string Tip() { return Object.FindObjectsOfType<Text>().Last().text; }

	[Fact]
	public void OpensOnTheUsedCarWithItsEquippedWeapons()
	{
		World.Garage();
		Assert.Equal("Roadster", World.Text("NameLabel"));
		Assert.Equal("180", World.Text("HPCountLabel"));
		Assert.Equal("125", World.Text("GSCountLabel"));
		// The HP bar is consistent with a top of 500: 180 fills 0.36 and, later, 160 fills 0.32.
		Assert.Equal(0.36f, World.Find("HPCurPro").GetComponent<Image>().fillAmount, 3);
		Assert.Equal("12.5K", World.Text("CashLabel"));
		Assert.Equal("50", World.Text("DiamondLabel"));
		// Only the first of the three page dots is lit.
		Assert.Equal(new[] { true, false, false }, new[] { 1, 2, 3 }.Select(i => World.Find("CarPageLayer").transform.GetChild(i).GetChild(0).gameObject.activeSelf));
		// On the first car the left arrow is hidden and ignores clicks.
		Assert.False(Arrow(false).GetComponent<Image>().raycastTarget);
		Assert.Equal(0, Arrow(false).GetComponent<CanvasGroup>().alpha);
		Assert.Equal(1, Arrow(true).GetComponent<CanvasGroup>().alpha);
		Assert.True(World.Find("LRScrollLayer").activeSelf);
		Assert.False(World.Find("FRScrollLayer").activeSelf);
		Assert.True(YHUtils.FindGameObjectByName(World.Cell("LR", 1), "Selected").activeSelf);
		Assert.False(YHUtils.FindGameObjectByName(World.Cell("LR", 2), "Equiped").activeSelf);
		Assert.Equal("icon_w301", YHUtils.FindComponent<Image>(World.Find("TFlag"), "Icon").sprite.name);

		// NewOpenCarIndex is set before the scene loads so the garage opens on car 2. The used car
		// stays 1, and the index is reset to 0 so the car is shown only once.
		World.NewMap();
		GameManager.getInstance().NewOpenCarIndex = 2;
		SceneManager.LoadScene("CarScene");
		Assert.Equal("Buggy", World.Text("NameLabel"));
		Assert.Equal(1, CarIndexHelper.GetUsed(false));
		Assert.Equal(0, GameManager.getInstance().NewOpenCarIndex);
	}

	[Fact]
	public void BrowsingShowsLockedAndUnopenedCarsAndStopsAtTheEnds()
	{
		World.Garage();
		// Clicking the hidden left arrow on the first car changes nothing.
		World.Click(Arrow(false));
		Assert.Equal("Roadster", World.Text("NameLabel"));
		World.Click(Arrow(true));
		Assert.Equal("Buggy", World.Text("NameLabel"));
		// Car 2 is locked behind ads, so the ad unlock panel replaces the weapon layer; merely
		// browsing to it leaves the used car at 1.
		Assert.True(World.Find("CUnlockAds").activeSelf);
		Assert.False(World.Find("WeaponLayer").activeSelf);
		Assert.Equal("Watch 3 more ads to unlock", World.Text("CUnlockAdsLabel"));
		Assert.Equal(1, CarIndexHelper.GetUsed(false));
		World.Click(Arrow(true));
		// The third car is not yet open: its name is hidden, the real model is turned off and the
		// placeholder car_00 is shown instead. The right arrow stops taking clicks at the last
		// car.
		Assert.Equal("???", World.Text("NameLabel"));
		Assert.Equal("Opens at level 5", World.Text("CUnlockLevelLabel"));
		Assert.False(ShownCar().gameObject.activeSelf);
		Assert.True(World.Find("car_00").activeSelf);
		Assert.False(Arrow(true).GetComponent<Image>().raycastTarget);
		World.Click(Arrow(true));
		Assert.Equal("???", World.Text("NameLabel"));

		// A drag of 200 pixels stays within the dead zone; 250 switches to the previous car.
		Drag(200);
		Assert.Equal("???", World.Text("NameLabel"));
		Drag(250);
		Assert.Equal("Buggy", World.Text("NameLabel"));
		// A swipe the other way moves forward again.
		Drag(-250);
		Assert.Equal("???", World.Text("NameLabel"));
	}

	[Fact]
	public void PreviewShowsTheRiseAndFallAndLeavingAPageRestoresTheEquippedWeapon()
	{
		World.Garage();
		// FRBtn switches the weapon list to front and rear, and picking cell 2 only previews it:
		// the shown car mounts 1F:2 in place of 1F:1 without anything being saved.
		World.Click("FRBtn");
		Assert.True(World.Find("FRScrollLayer").activeSelf);
		World.Click(World.Cell("FR", 2));
		Assert.NotNull(YHUtils.FindGameObjectByName(ShownCar().gameObject, "1F:2"));
		// HP falls from 180 to 160, so the HP icon points down, the current bar shrinks to 0.32
		// and HPDownPro keeps the old 0.36 to show the loss; GS rises from 125 to 145, shown
		// against 300.
		Assert.Equal("160", World.Text("HPCountLabel"));
		Assert.Equal("store_attribute_down", World.Find("HPUpIcon").GetComponent<Image>().sprite.name);
		Assert.Equal(0.32f, World.Find("HPCurPro").GetComponent<Image>().fillAmount, 3);
		Assert.Equal(0.36f, World.Find("HPDownPro").GetComponent<Image>().fillAmount, 3);
		Assert.Equal("store_attribute_up", World.Find("GSUpIcon").GetComponent<Image>().sprite.name);
		Assert.Equal(145 / 300f, World.Find("GSUpPro").GetComponent<Image>().fillAmount, 3);

		// Switching to another list tab ends the preview and puts back the equipped 1F:1 with its
		// stats.
		World.Click("TBtn");
		Assert.NotNull(YHUtils.FindGameObjectByName(ShownCar().gameObject, "1F:1"));
		Assert.True(YHUtils.FindGameObjectByName(World.Cell("FR", 1), "Selected").activeSelf);
		Assert.Equal("180", World.Text("HPCountLabel"));
	}

	[Fact]
	public void EquipAndLevelUpAreSavedAndKeptByTheCar()
	{
		World.Garage();
		World.Click("FRBtn");
		World.Click(World.Cell("FR", 2));
		// Equipping saves set 2, and HPDownPro empties because the preview is now the equipped
		// state.
		World.Click(YHUtils.FindGameObjectByName(World.Cell("FR", 2), "EquipBtn"));
		Assert.Equal(2, CarStuffsHelper.GetUsedFR());
		Assert.Equal("icon_w102", YHUtils.FindComponent<Image>(World.Find("FRFlag"), "Icon").sprite.name);
		Assert.Equal(0.32f, World.Find("HPCurPro").GetComponent<Image>().fillAmount, 3);
		Assert.Equal(0, World.Find("HPDownPro").GetComponent<Image>().fillAmount);

		// Levelling W102 saves level 2, raises HP from 160 back to 180 and plays the levelup
		// effect under ParticlePos.
		World.Click(YHUtils.FindGameObjectByName(World.Cell("FR", 2), "LevelUpBtn"));
		Assert.Equal(2, CarStuffsHelper.GetLevel("W102"));
		Assert.Equal("180", World.Text("HPCountLabel"));
		Assert.Equal("Lv.2", YHUtils.FindComponent<Text>(World.Cell("FR", 2), "LevelLabel").text);
		Assert.NotNull(YHUtils.FindGameObjectByName(World.Find("ParticlePos"), "levelup"));
		// Browsing away and back rebuilds the car, which keeps the saved weapon and level.
		World.Click(Arrow(true));
		World.Click(Arrow(false));
		Assert.Equal(180, ShownCar().HP);

		// After one frame, the game scene's host car is built from the saved choice and levels.
		World.Click("BackBtn");
		Engine.Frame();
		Assert.Equal(180, GameManager.getInstance().GetGameScene().mGameWorldMap.mHost.HP);
		Assert.Equal("0001", GameManager.getInstance().GetGameScene().mGameWorldMap.mHost.mHostTemplate.key);
	}

	[Fact]
	public void EarnedCreditsUnlockACarAndKeepTheSurplus()
	{
		World.Garage();
		// Car 2 costs 3 credits (0 credits read "3 more ads"), so 4 credits unlock it and leave 1.
		CarUnlockHelper.SetAdsCount(4);
		World.Click(Arrow(true));
		Assert.True(World.Find("CGotBtn").activeSelf);
		// CGotBtn spends the credits, unlocks the car, puts it in use and shows its weapons.
		World.Click("CGotBtn");
		Assert.True(CarUnlockHelper.GetIsUnlock(CarTemplate.Tem("0002")));
		Assert.Equal(1, CarUnlockHelper.GetAdsCount());
		Assert.Equal(2, CarIndexHelper.GetUsed(false));
		Assert.True(World.Find("WeaponLayer").activeSelf);

		// A newly opened car shown on entry is the one the exchange unlocks and puts in use.
		World.NewMap();
		GameManager.getInstance().NewOpenCarIndex = 2;
		CarUnlockHelper.SetAdsCount(3);
		SceneManager.LoadScene("CarScene");
		Assert.True(World.Find("CGotBtn").activeSelf);
		World.Click("CGotBtn");
		Assert.Equal(2, CarIndexHelper.GetUsed(false));
	}

	[Fact]
	public void DiamondsBuyTheMissingCreditsOnlyWhenEnough()
	{
		World.Garage();
		// With 1 of the 3 credits, the diamond button asks 20; 19 are too few, so a tip appears
		// and nothing is spent or unlocked.
		CarUnlockHelper.SetAdsCount(1);
		PlayerPrefs.SetInt("Diamond", 19);
		World.Click(Arrow(true));
		Assert.Equal("20", World.Text("CDiamondBtnLabel"));
		World.Click("CDiamondBtn");
		Assert.Equal("Not enough diamonds", Tip());
		Assert.False(CarUnlockHelper.GetIsUnlock(CarTemplate.Tem("0002")));
		Assert.Equal(19, GameManager.getInstance().GetDiamondCount());

		GameManager.getInstance().AddDiamondCount(1, "test");
		// With exactly 20, the diamonds drop to 0, the credits reset to 0 and the diamond label
		// refreshes.
		World.Click("CDiamondBtn");
		Assert.True(CarUnlockHelper.GetIsUnlock(CarTemplate.Tem("0002")));
		Assert.Equal(0, GameManager.getInstance().GetDiamondCount());
		Assert.Equal(0, CarUnlockHelper.GetAdsCount());
		Assert.Equal("0", World.Text("DiamondLabel"));
	}

	[Fact]
	public void AnAdTrialAddsACreditAndDrivesTheCar()
	{
		World.Garage();
		World.Click(Arrow(true));
		// With no ad ready, a tip shows; an ad served as interrupted gives no credit.
		World.Click("CAdsBtn");
		Assert.Equal("No ad is available now", Tip());
		GameApplication.Instance.ServeAdForTest(false);
		World.Click("CAdsBtn");
		Assert.Equal("The ad was interrupted", Tip());
		Assert.Equal(0, CarUnlockHelper.GetAdsCount());

		// A completed ad adds one credit and starts a trial of car 2. After a frame the game scene
		// runs with car 0002, while the saved used car stays 1.
		GameApplication.Instance.ServeAdForTest(true);
		World.Click("CAdsBtn");
		Assert.Equal(1, CarUnlockHelper.GetAdsCount());
		Assert.Equal(2, GameManager.getInstance().TrialCarIndex);
		Engine.Frame();
		Assert.Equal("0002", GameManager.getInstance().GetGameScene().mGameWorldMap.mHost.mHostTemplate.key);
		Assert.Equal(1, CarIndexHelper.GetUsed(false));
	}
}
