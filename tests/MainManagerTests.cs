/*
 * Checks the main manager end to end: loading the save at start, the start pop-up and ad break,
 * currencies, menus and their Escape navigation, shop prices, the idle shootout offer,
 * distance-based district switching and the effect pools. Most tests begin from Started, which
 * clears the save, builds the scene and runs 2.2 seconds so the start pop-up is showing. Parallel
 * test runs are disabled because the engine keeps a single static scene that every test rebuilds.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine holds one static scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MainManagerTests
{
    /// <summary>
    /// The example's scene with no save, run until the start pop-up shows.
    /// </summary>
    internal static MainManager Started()
    {
        // Started always clears every saved key first, so tests that need saved values set them
        // afterwards or build the scene themselves.
        PlayerPrefs.DeleteAll();
        MainManager Main = Scene.Build();
        Engine.Run(2.2f);
        return Main;
    }

    [Fact]
    public void StartLoadsTheSaveSpawnsThePlayerAndWaitsForStart()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("SoftCurrency", 50);
        PlayerPrefs.SetInt("HardCurrency", 7);
        // Weapon 4 is saved as unlocked, so owned weapons are expected to be 1 and 4, while only
        // the first weapon object is active.
        PlayerPrefs.SetInt("Weapon_4_Unlocked", 1);
        PlayerPrefs.SetInt("CarType", 1);
        MainManager Main = Scene.Build();
        Engine.Run(2.2f);

        Assert.Equal(2, Main.TrafficCars.Length);
        foreach (GameObject TrafficCar in Main.TrafficCars)
        {
            // Each traffic car receives the same array of every traffic car.
            Assert.Equal(Main.TrafficCars, TrafficCar.GetComponent<AiManager>().AIcars);
        }
        Assert.True(Player.instance.Weapons[0].activeSelf);
        Assert.False(Player.instance.Weapons[3].activeSelf);
        Assert.Equal(new[] { 1, 4 }, Player.instance.OwnedWeapons);
        GameObject Car = Assert.Single(Main.PlayerCars);
        Assert.Equal(1, Car.GetComponent<PlayerCar>().CarType);
        Assert.Equal(0, Vector3.Distance(Main.PlayerCarSpawn.transform.position, Car.transform.position));
        // The texts show health 100 followed by the saved soft (50) and hard (7) currency.
        Assert.Equal("100 50 7", Main.PlayerHealthText.text + " " + Main.SoftCurrencyText.text + " " + Main.HardCurrencyText.text);
        Assert.True(Main.StartGamePop.activeSelf);
        Assert.False(Main.LoadingScreenTXT.activeSelf);

        int Ads = AdsHandler.Instance.Requests;
        Main.PlayGameAfterClickStart();
        Assert.False(Main.StartGamePop.activeSelf);
        // One ad request follows the start click within 3.1 seconds.
        Engine.Run(3.1f);
        Assert.Equal(Ads + 1, AdsHandler.Instance.Requests);
    }

    [Fact]
    public void AdBreakShowsTheScreensRequestsOneAdAndClosesUnlessAdsAreDisabled()
    {
        MainManager Main = Started();
        int Ads = AdsHandler.Instance.Requests;
        // A death opens the loading screen and hides the minimap.
        Main.ShowPlayerDiedPop();
        Assert.True(Main.PlayerDiedPop.activeSelf);
        Assert.True(Main.LoadingScreen.activeSelf && Main.LoadingScreenTXT.activeSelf);
        Assert.False(Main.MiniMap.activeSelf);

        // By 1.6 s the black screen is up and one ad has been requested; by a further 1.5 s both
        // screens have closed and the minimap is back.
        Engine.Run(1.6f);
        Assert.True(Main.LoadingScreenBlack.activeSelf);
        Assert.Equal(Ads + 1, AdsHandler.Instance.Requests);
        Engine.Run(1.5f);
        Assert.False(Main.LoadingScreen.activeSelf || Main.LoadingScreenBlack.activeSelf);
        Assert.True(Main.MiniMap.activeSelf);

        // With DisableAds saved as 1, an ad break requests no new ad, so the count stays at one
        // above the starting value.
        PlayerPrefs.SetInt("DisableAds", 1);
        Main.ShowAdsThroughOnClick();
        Engine.Run(3.1f);
        Assert.Equal(Ads + 1, AdsHandler.Instance.Requests);
    }

    [Fact]
    public void CurrencyChangesShowAndComeBackInANewScene()
    {
        MainManager Main = Started();
        // Soft currency sums to 100 − 30 = 70 and is mirrored in the shop menu text.
        Main.AddSoftCurrency(100);
        Main.AddSoftCurrency(-30);
        Main.AddHardCurrency(5);
        Assert.Equal("70 70 5", Main.SoftCurrencyText.text + " " + Main.SoftCurrencyInShopMenuText.text + " " + Main.HardCurrencyText.text);

        // The scene is rebuilt without clearing the save, so 70 and 5 can only come from what the
        // additions saved.
        Main = Scene.Build();
        Engine.Run(2.2f);
        Assert.Equal(70, Main.SoftCurrency);
        Assert.Equal(5, Main.HardCurrency);
    }

    [Fact]
    public void MenusOpenBackOutAndCloseTheGame()
    {
        MainManager Main = Started();
        Main.ShowShopMenu();
        // Opening the minimap while the shop is open leaves it hidden.
        Main.ShowMiniMap();
        Assert.False(Main.MiniMap.activeSelf);
        foreach ((Action Open, GameObject SubShop) in new (Action, GameObject)[] { (Main.ShowWeaponShopMenu, Main.WeaponShopMenu), (Main.ShowSoftCurrencyShopMenu, Main.SoftCurrencyShopMenu), (Main.ShowCarShopMenu, Main.CarShopMenu) })
        {
            Open();
            Assert.True(SubShop.activeSelf);
            Assert.False(Main.ShopMenu.activeSelf);
            // Escape from a sub-shop returns to the main shop, and Escape from the main shop
            // closes it and brings back the minimap.
            Escape();
            Assert.True(Main.ShopMenu.activeSelf);
            Assert.False(SubShop.activeSelf);
        }
        Escape();
        Assert.False(Main.ShopMenu.activeSelf);
        Assert.True(Main.MiniMap.activeSelf);

        Main.ShowMissionsMenu();
        Assert.True(Main.MissionsMenu.activeSelf);
        foreach ((string Mission, GameObject QuitPop) in new[] { ("IsInShootout", Main.QuitGangWarPop), ("IsInRace", Main.QuitRaceMissionPop), ("IsInPackage", Main.QuitPackageMissionPop) })
        {
            // Each mission flag is a public field set by reflection; while it is set, the missions
            // button opens that mission's quit pop-up instead of the missions menu.
            typeof(Player).GetField(Mission).SetValue(Player.instance, true);
            Main.ShowMissionsMenu();
            Assert.True(QuitPop.activeSelf);
            Assert.False(Main.MissionsMenu.activeSelf);
            typeof(Player).GetField(Mission).SetValue(Player.instance, false);
        }

        Main.CurrentPlayerGameObject = Main.PlayerCars[0];
        Main.SellCarPop();
        Assert.True(Main.sellCarPop.activeSelf);
        // With no save, the first player car sells for 1000.
        Assert.Equal("1000", Main.sellCarPop.transform.Find("Price").GetComponent<Text>().text);

        Main.RateGameNow();
        Assert.Equal(1, PlayerPrefs.GetInt("AskForRating"));
        Assert.Equal("market://details?id=com.example.hoods", Application.openedURL);
        Main.CloseGame();
        // CloseGame writes the saved keys to PlayerPrefs.txt in the test's base directory,
        // including the rating flag set just before.
        Assert.Contains("AskForRating=1", File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt")));
    }

    static void Escape()
    {
        Engine.PressKey(KeyCode.Escape);
        // One fixed step lets the frame's update read the pressed key.
        Engine.Step(Engine.FixedDeltaTime);
    }

    [Fact]
    public void WeaponShopShowsLocksOfLockedWeaponsSelectsWeaponOneAndLogsTheVisit()
    {
        MainManager Main = Started();
        Player.instance.Weapon_3_Unlocked = true;
        Main.ShowWeaponShopMenu();
        for (int W = 2; W <= 7; W++)
        {
            // WeaponLocks[W − 2] belongs to weapon W; only the unlocked weapon 3 is expected to
            // have its lock hidden.
            Assert.Equal(W != 3, ShopManager.instance.WeaponLocks[W - 2].activeSelf);
        }
        Assert.Equal(1, ShopManager.instance.SelectedWeapon);
        // Weapon 1 is selected on opening and shows an empty price, while weapon 4 shows 300.
        Assert.Equal("", ShopManager.instance.WeaponPriceText.text);
        Assert.Contains("Menus/WeaponShop/Open/0", GoogleAnalyticsV4.instance.LoggedEvents);

        ShopManager.instance.SelectWeapon(4);
        Assert.Equal("300", ShopManager.instance.WeaponPriceText.text);
    }

    [Fact]
    public void WeaponOfferShowsTheFirstLockedWeaponAtHalfPrice()
    {
        MainManager Main = Started();
        Player.instance.Weapon_2_Unlocked = true;
        Player.instance.Weapon_3_Unlocked = true;
        // Weapons 2 and 3 are unlocked, so the offer picks weapon 4, whose price sits at index 2.
        ShopManager.instance.WeaponPrices[2] = 999;
        Main.ShowWeaponOfferPop();
        Assert.True(Main.WeaponOfferPop.activeSelf);
        Assert.Same(Main.WeaponOfferPop.GetComponent<WeaponOffer>().Weapon_4, Main.WeaponOfferPop.transform.Find("WeaponImage").GetComponent<Image>().sprite);
        Assert.Equal("999", Main.WeaponOfferPop.transform.Find("PriceOld").GetComponent<Text>().text);
        // Half of 999 is shown as 499, rounding down.
        Assert.Equal("499", Main.WeaponOfferPop.transform.Find("PriceNew").GetComponent<Text>().text);
    }

    [Fact]
    public void IdlePlayerIsOfferedAShootoutOutsideDistrictOneAndOutsideMissions()
    {
        MainManager Main = Started();
        // After 117 more seconds the offer is not shown yet, and by 118.5 it is.
        Engine.Run(117);
        Assert.False(Main.AskForShootoutPop.activeSelf);
        Engine.Run(1.5f);
        Assert.True(Main.AskForShootoutPop.activeSelf);

        Main.CloseAllMenus();
        // Standing at district 0's distance marker suppresses the offer, as does being in a race
        // near district 1.
        Main.CurrentPlayerGameObject.transform.position = Main.HoodAreasDistanceGOs[0].transform.position;
        Engine.Run(121);
        Assert.False(Main.AskForShootoutPop.activeSelf);

        Main.CurrentPlayerGameObject.transform.position = Main.HoodAreasDistanceGOs[1].transform.position;
        Player.instance.IsInRace = true;
        Engine.Run(121);
        Assert.False(Main.AskForShootoutPop.activeSelf);
    }

    [Fact]
    public void MiddleDistrictsSwitchWithTheDistanceToThePlayer()
    {
        MainManager Main = Started();
        // The last district, number 3, switched itself off, and stays off near the player.
        foreach ((float X, int Hood, bool On) in new[] { (129f, 1, true), (130f, 1, false), (130f, 2, false), (1000f, 0, true), (0f, 1, true) })
        {
            Main.CurrentPlayerGameObject.transform.position = new Vector3(X, 0, 0);
            Engine.Run(1);
            Assert.Equal(On, Main.HoodAreas[Hood].activeSelf);
        }
    }

    [Fact]
    public void PoolsCycleAndPlaceEffectsThatHideAfterTheirDelay()
    {
        MainManager Main = Started();
        GameObject Effect = Main.ImpactArray_3[0];
        // The last argument 3 draws from ImpactArray_3, and the effect faces from the hit point
        // toward the second point, here along +X.
        Main.SpawnPooledImpactEffect(new Vector3(1, 2, 3), new Vector3(11, 2, 3), 3);
        Assert.Equal(0, Vector3.Distance(new Vector3(1, 2, 3), Effect.transform.position));
        Assert.True(Vector3.Distance(new Vector3(1, 0, 0), Effect.transform.rotation * new Vector3(0, 0, 1)) < 1e-5);
        Assert.True(Effect.GetComponent<ParticleSystem>().isPlaying);
        Engine.Run(1.1f);
        // After 1.1 s the effect has moved 500 units down, from y = 2 to y = −498.
        Assert.Equal(0, Vector3.Distance(new Vector3(1, -498, 3), Effect.transform.position), 3);

        for (int Call = 0; Call < 10; Call++)
        {
            // Ten more calls place every pooled effect at (5, 5, 5), so the pool cycles through
            // its entries rather than reusing one.
            Main.SpawnPooledImpactEffect(new Vector3(5, 5, 5), Vector3.zero, 3);
        }
        foreach (GameObject Used in Main.ImpactArray_3)
        {
            Assert.Equal(0, Vector3.Distance(new Vector3(5, 5, 5), Used.transform.position));
        }

        for (int Call = 0; Call < 6; Call++)
        {
            // Six calls return ragdolls 0 to 4 and then 0 again, wrapping after five.
            Assert.Same(Main.RagdollArray[Call % 5], Main.SpawnPooledRagDoll());
        }
    }
}
