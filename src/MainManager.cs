/*
 * Coordinates the scene through the static instance set in Awake. Start collects traffic cars and
 * pedestrians by tag and runs StartGame, which links the cars, loads the save, equips the player
 * and then shows the start popup; pressing start runs the advertisement sequence. Every frame,
 * Update handles Escape and counts time spent outside missions to offer a shootout. Every 31
 * frames it also starts a coroutine that turns hood areas on or off by distance. The rest holds
 * currency, round-robin pools for impact effects and ragdolls, and the menu and popup methods,
 * most of which close everything else first and set Paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class MainManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the Awake of any later MainManager would overwrite it.
    /// </summary>
    public static MainManager instance;

    [Header("SoundManger")]
    public SoundManager SM;


    [Header("House Ad Code")]
    public string HouseAdCode;

    [Header("PackageName for review")]
    public string BundleIndentifier;

    /// <summary>
    /// Set by the menu methods here. Only CloseAllMenus and CloseWeaponOfferPop clear it.
    /// </summary>
    [Header("If Paused")]
    public bool Paused;
    public bool Tutorial;

    /// <summary>
    /// AddSoftCurrency and AddHardCurrency change these values, save at once and refresh the texts.
    /// </summary>
    [Header("CurrencyAndPlayerRef")]
    public int SoftCurrency;
    public int HardCurrency;

    [Header("PlayerReferences")]
    public GameObject PlayerCharacterGameObject;
    /// <summary>
    /// Supplies the position for hood distance checks, the combat target for alarmed hoods and the
    /// PlayerCar read by SellCarPop.
    /// </summary>
    public GameObject CurrentPlayerGameObject;
    public GameObject PlayerSpawn;
    public GameObject PlayerCarSpawn;
    public GameObject MiniMap;

    [HideInInspector]
    public List<GameObject> PlayerCars = new List<GameObject>();

    /// <summary>
    /// Filled in Start from objects tagged AiCar. StartGame hands the whole array to each car.
    /// </summary>
    [HideInInspector]
    public GameObject[] TrafficCars;
    [HideInInspector]
    public GameObject[] TrafficPedestrians;


    [Header("UI Texts for PlayerInfo")]
    public Text GangstersLeftText;
    public Text StartMissionText;
    public Text PlayerHealthText;
    public Text SoftCurrencyText;
    public Text HardCurrencyText;
    public Text SoftCurrencyInShopMenuText;

    /// <summary>
    /// SpawnPooledImpactEffect picks one of these nine pools by building the field name
    /// ImpactArray_ plus Type, so the names must keep that exact pattern. Each pool needs at least
    /// ten entries, because its counter runs from 0 to 9.
    /// </summary>
    [Header("ImpactEffectArrays")]
    //Impact Pooled effects
    public GameObject[] ImpactArray_1;
    public GameObject[] ImpactArray_2;
    public GameObject[] ImpactArray_3;
    public GameObject[] ImpactArray_4;
    public GameObject[] ImpactArray_5;
    public GameObject[] ImpactArray_6;
    public GameObject[] ImpactArray_7;
    public GameObject[] ImpactArray_8;
    public GameObject[] ImpactArray_9;

    /// <summary>
    /// Holds the next slot for each pool. The start value 100 is above 9, so the first call to
    /// SpawnPooledImpactEffect resets every counter to 0.
    /// </summary>
    private int ImpactUsed_1 = 100;
    private int ImpactUsed_2 = 100;
    private int ImpactUsed_3 = 100;
    private int ImpactUsed_4 = 100;
    private int ImpactUsed_5 = 100;
    private int ImpactUsed_6 = 100;
    private int ImpactUsed_7 = 100;
    private int ImpactUsed_8 = 100;
    private int ImpactUsed_9 = 100;
    /// <summary>
    /// Starts at 100 so that the first SpawnPooledRagDoll call wraps it to 0.
    /// </summary>
    private int RagdollUsed = 100;

    /// <summary>
    /// SpawnPooledRagDoll reads only slots 0 to 4, so this array needs at least five entries.
    /// </summary>
    public GameObject[] RagdollArray;




    [Header("Damage Numbers Pooled effects")]
    public GameObject[] PooledLabelArray;




    [Header("Shop References & Popups")]
    public GameObject ShopMenu;
    public GameObject WeaponShopMenu;
    public GameObject SoftCurrencyShopMenu;
    public GameObject CarShopMenu;
    public GameObject NotEnoughMoneyPop;
    public GameObject NotEnoughAmmoPop;
    public GameObject WeaponOfferPop;

    public GameObject ShootoutFinishedPop;
    public GameObject PackageFinishedPop;
    public GameObject RaceFinishedPop;
    public GameObject PlayerDiedPop;
    public GameObject RateGamePop;
    public GameObject CloseGamePop;

    public GameObject AskForShootoutPop;
    public GameObject QuitGangWarPop;
    public GameObject OwnGangPop;
    public GameObject StartGangWarPop;

    public GameObject StartRaceMissionPop;
    public GameObject QuitRaceMissionPop;
    public GameObject StartPackageMissionPop;
    public GameObject QuitPackageMissionPop;
    public GameObject FailedRaceMissionPop;

    public GameObject MissionsMenu;
    public GameObject sellCarPop;
    public GameObject StartGamePop;


    [Header("Shooting Look Layers")]
    public LayerMask LockonLayers;



    [Header("TutorialArea")]
    public GameObject TutorialArea;




    /// <summary>
    /// HoodAreas and HoodAreasDistanceGOs are paired by index. The distance is measured to the
    /// entry in HoodAreasDistanceGOs, and the entry at the same index in HoodAreas is switched on
    /// or off.
    /// </summary>
    [Header("HoodArea")]
    public GameObject[] HoodAreas;
    public GameObject[] HoodAreasDistanceGOs;


    [Header("LoadingScreen")]
    public GameObject LoadingScreen;
    public GameObject LoadingScreenTXT;
    public GameObject AlphaScreen;
    public GameObject MenuBackgroundScreen;
    /// <summary>
    /// Counts frames, not seconds; see Update.
    /// </summary>
    private int CheckHoodActiveTimer;
    /// <summary>
    /// Seconds spent outside any shootout, package or race mission. It resets when a mission is
    /// active and after each prompt check.
    /// </summary>
    private float TimeWithoutMission;
    public GameObject LoadingScreenBlack;



    private void Awake()
    {
        instance = this;      
    }

    // Use this for initialization
    void Start()
    {
        //Traffic AI Cars
        TrafficCars = GameObject.FindGameObjectsWithTag("AiCar");
        // FindGameObjectsWithTag returns only active objects, so cars or pedestrians that are
        // inactive at this moment are left out of both arrays.
        TrafficPedestrians = GameObject.FindGameObjectsWithTag("AiPedestrian");
        StartCoroutine(StartGame());


    }





    IEnumerator StartGame()
    {
        // The minimap stays off until ShowAdvertisement, started from the start popup, turns it
        // back on.
        CloseMiniMap();
        LoadingScreen.SetActive(true);
        //Traffic AI Cars
        int CarNumber = 0;
        while (CarNumber < TrafficCars.Length)
        {
            // Every car receives the same full array, so each AiManager gets the list of all
            // traffic cars, itself included.
            TrafficCars[CarNumber].GetComponent<AiManager>().AIcars = TrafficCars;
            CarNumber++;
        }


        yield return new WaitForSeconds(1.0f);

        SaveManager.instance.LoadGame();
        Player.instance.SpawnWeapon(1);
        Player.instance.AddAllOwnedWeapons();
        Player.instance.SpawnPlayerCar(true);
        UpdatePlayerInfo();



        yield return new WaitForSeconds(1.0f);
        // Only the loading text is hidden here. The loading screen itself stays up behind
        // StartGamePop until ShowAdvertisement closes it.
        StartGamePop.SetActive(true);
        LoadingScreenTXT.SetActive(false);
    }

    /// <summary>
    /// Pressing start runs the advertisement sequence, which also clears the loading screen and
    /// restores the minimap.
    /// </summary>
    public void PlayGameAfterClickStart()
    {
        StartGamePop.SetActive(false);
        StartCoroutine(ShowAdvertisement());
    }

    // Update is called once per frame
    void Update()
    {

        //ESCape
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape steps back from a shop submenu to the main shop; anywhere else it closes
            // every menu.
            OneMenuBack();
        }




        //Check for asking for shootout
        if (!Player.instance.IsInShootout && !Player.instance.IsInPackage && !Player.instance.IsInRace)
        {
            // Example: after 120 seconds with no shootout, package or race, the current hood is
            // checked, and if it is any hood other than 1 the shootout prompt opens. The count
            // then starts again from zero either way.
            TimeWithoutMission = TimeWithoutMission + Time.deltaTime;
            if (TimeWithoutMission > 120)
            {
                TimeWithoutMission = 0;
                Player.instance.CheckCurrentHood();
                if (Player.instance.CurrentHood != 1)
                {
                    ShowAskForShootoutPop();
                }
            }

        }
        else
        {
            // Any active mission holds the count at zero, so the 120 seconds must be one unbroken
            // stretch outside missions.
            TimeWithoutMission = 0;
        }



        //HoodActivateStuff
        CheckHoodActiveTimer = CheckHoodActiveTimer + 1;
        // Because the counter goes up once per frame, the distance check starts on every 31st
        // frame, so how often it runs depends on the frame rate.
        if (CheckHoodActiveTimer > 30)
        {
            CheckHoodActiveTimer = 0;
            StartCoroutine(CheckDistancesToHoods());
        }
    }



    IEnumerator CheckDistancesToHoods()
    {
        // Hood areas keep their state for the whole of a shootout.
        if (!Player.instance.IsInShootout)
        {

            // Indices 1 through Length - 2 are checked, so entries 0 and Length - 1 are never
            // switched here. Example: with 5 hoods, indices 1, 2 and 3 are checked.
            for (int HoodDistCount = 1; HoodDistCount < HoodAreas.Length - 1; HoodDistCount++)
            {

                //Active
                if (!HoodAreas[HoodDistCount].activeSelf)
                {
                    // A hood turns on when the current player object is within 130 units of its
                    // distance object, and off at 130 or more.
                    if (Vector3.Distance(CurrentPlayerGameObject.transform.position, HoodAreasDistanceGOs[HoodDistCount].transform.position) < 130)
                    {

                        HoodAreas[HoodDistCount].SetActive(true);
                    }
                    //Deactivate
                }
                else
                {
                    if (Vector3.Distance(CurrentPlayerGameObject.transform.position, HoodAreasDistanceGOs[HoodDistCount].transform.position) >= 130)
                    {

                        HoodAreas[HoodDistCount].SetActive(false);
                    }
                }
                // Yielding after each hood spreads one pass over several frames, one hood per
                // frame.
                yield return null;
            }

        }


    }

    /// <summary>
    /// Amount can be negative to spend; nothing here stops the balance going below zero. Each change
    /// saves at once.
    /// </summary>
    public void AddSoftCurrency(int Amount)
    {
        SoftCurrency = SoftCurrency + Amount;
        SaveManager.instance.SaveGame(false);
        UpdatePlayerInfo();

    }

    /// <summary>
    /// Works like AddSoftCurrency, but for HardCurrency: there is no lower limit, and the value is
    /// saved at once with SaveGame(false).
    /// </summary>
    public void AddHardCurrency(int Amount)
    {
        HardCurrency = HardCurrency + Amount;
        SaveManager.instance.SaveGame(false);
        UpdatePlayerInfo();
    }

    /// <summary>
    /// Soft currency is written to both the HUD text and the shop menu text, so both stay in step.
    /// </summary>
    public void UpdatePlayerInfo()
    {

        PlayerHealthText.text = Player.instance.Health.ToString();

        SoftCurrencyText.text = SoftCurrency.ToString();
        SoftCurrencyInShopMenuText.text = SoftCurrency.ToString();

        HardCurrencyText.text = HardCurrency.ToString();

    }


    public GameObject SpawnPooledRagDoll()
    {
        // Example: from 100, the first call gives 101, which wraps to 0; later calls return slots
        // 1, 2, 3 and 4, then 0 again.
        RagdollUsed = RagdollUsed + 1;
        if (RagdollUsed >= 5)
        {
            RagdollUsed = 0;
        }

        // The ragdoll is returned without being moved or enabled, so the caller has to place it.
        return RagdollArray[RagdollUsed];
    }

    /// <summary>
    /// Type must be 1 to 9. For any other value, reflection finds no matching ImpactArray field and
    /// GetField returns null.
    /// </summary>
    public void SpawnPooledImpactEffect(Vector3 POS, Vector3 LookPOS, int Type)
    {

        // All nine counters are wrapped here before any is used, so a counter left at 10 by the
        // previous call goes back to 0 now.
        if (ImpactUsed_1 > 9)
        {
            ImpactUsed_1 = 0;
        }
        if (ImpactUsed_2 > 9)
        {
            ImpactUsed_2 = 0;
        }
        if (ImpactUsed_3 > 9)
        {
            ImpactUsed_3 = 0;
        }
        if (ImpactUsed_4 > 9)
        {
            ImpactUsed_4 = 0;
        }
        if (ImpactUsed_5 > 9)
        {
            ImpactUsed_5 = 0;
        }
        if (ImpactUsed_6 > 9)
        {
            ImpactUsed_6 = 0;
        }
        if (ImpactUsed_7 > 9)
        {
            ImpactUsed_7 = 0;
        }
        if (ImpactUsed_8 > 9)
        {
            ImpactUsed_8 = 0;
        }
        if (ImpactUsed_9 > 9)
        {
            ImpactUsed_9 = 0;
        }

        //Load Gameobject
        GameObject[] PooledGameObjectArray = (GameObject[])this.GetType().GetField("ImpactArray_" + Type).GetValue(this);


        // Each branch moves its pooled effect to POS, aims it at LookPOS, replays its particles
        // and enables MoveAfterSeconds, which later shifts it 500 units down. It then advances
        // only that Type's counter. Example: the eleventh Type 3 hit reuses slot 0.
        if (Type == 1)
        {         
            PooledGameObjectArray[ImpactUsed_1].transform.position = POS;
            PooledGameObjectArray[ImpactUsed_1].transform.LookAt(LookPOS);
            PooledGameObjectArray[ImpactUsed_1].GetComponent<ParticleSystem>().Play();
            PooledGameObjectArray[ImpactUsed_1].GetComponent<MoveAfterSeconds>().enabled = true;

            ImpactUsed_1 = ImpactUsed_1 + 1;
        }
        if (Type == 2)
        {
            PooledGameObjectArray[ImpactUsed_2].transform.position = POS;
            PooledGameObjectArray[ImpactUsed_2].transform.LookAt(LookPOS);
            PooledGameObjectArray[ImpactUsed_2].GetComponent<ParticleSystem>().Play();
            PooledGameObjectArray[ImpactUsed_2].GetComponent<MoveAfterSeconds>().enabled = true;

            ImpactUsed_2 = ImpactUsed_2 + 1;
        }
        if (Type == 3)
        {
            PooledGameObjectArray[ImpactUsed_3].transform.position = POS;
            PooledGameObjectArray[ImpactUsed_3].transform.LookAt(LookPOS);
            PooledGameObjectArray[ImpactUsed_3].GetComponent<ParticleSystem>().Play();
            PooledGameObjectArray[ImpactUsed_3].GetComponent<MoveAfterSeconds>().enabled = true;

            ImpactUsed_3 = ImpactUsed_3 + 1;
        }
        if (Type == 4)
        {
            PooledGameObjectArray[ImpactUsed_4].transform.position = POS;
            PooledGameObjectArray[ImpactUsed_4].transform.LookAt(LookPOS);
            PooledGameObjectArray[ImpactUsed_4].GetComponent<ParticleSystem>().Play();
            PooledGameObjectArray[ImpactUsed_4].GetComponent<MoveAfterSeconds>().enabled = true;
            ImpactUsed_4 = ImpactUsed_4 + 1;
        }
        if (Type == 5)
        {
            PooledGameObjectArray[ImpactUsed_5].transform.position = POS;
            PooledGameObjectArray[ImpactUsed_5].transform.LookAt(LookPOS);
            PooledGameObjectArray[ImpactUsed_5].GetComponent<ParticleSystem>().Play();
            PooledGameObjectArray[ImpactUsed_5].GetComponent<MoveAfterSeconds>().enabled = true;
            ImpactUsed_5 = ImpactUsed_5 + 1;
        }
        if (Type == 6)
        {
            PooledGameObjectArray[ImpactUsed_6].transform.position = POS;
            PooledGameObjectArray[ImpactUsed_6].transform.LookAt(LookPOS);
            PooledGameObjectArray[ImpactUsed_6].GetComponent<ParticleSystem>().Play();
            PooledGameObjectArray[ImpactUsed_6].GetComponent<MoveAfterSeconds>().enabled = true;
            ImpactUsed_6 = ImpactUsed_6 + 1;
        }
        if (Type == 7)
        {
            PooledGameObjectArray[ImpactUsed_7].transform.position = POS;
            PooledGameObjectArray[ImpactUsed_7].transform.LookAt(LookPOS);
            PooledGameObjectArray[ImpactUsed_7].GetComponent<ParticleSystem>().Play();
            PooledGameObjectArray[ImpactUsed_7].GetComponent<MoveAfterSeconds>().enabled = true;
            ImpactUsed_7 = ImpactUsed_7 + 1;
        }
        if (Type == 8)
        {
            PooledGameObjectArray[ImpactUsed_8].transform.position = POS;
            PooledGameObjectArray[ImpactUsed_8].transform.LookAt(LookPOS);
            PooledGameObjectArray[ImpactUsed_8].GetComponent<ParticleSystem>().Play();
            PooledGameObjectArray[ImpactUsed_8].GetComponent<MoveAfterSeconds>().enabled = true;
            ImpactUsed_8 = ImpactUsed_8 + 1;
        }
        if (Type == 9)
        {
            PooledGameObjectArray[ImpactUsed_9].transform.position = POS;
            PooledGameObjectArray[ImpactUsed_9].transform.LookAt(LookPOS);
            PooledGameObjectArray[ImpactUsed_9].GetComponent<ParticleSystem>().Play();
            PooledGameObjectArray[ImpactUsed_9].GetComponent<MoveAfterSeconds>().enabled = true;
            ImpactUsed_9 = ImpactUsed_9 + 1;
        }





    }

    /// <summary>
    /// Ends by clearing Paused and showing the minimap, which succeeds because all four shop menus
    /// were just closed. PlayerDiedPop, WeaponOfferPop, FailedRaceMissionPop, StartGamePop and the
    /// loading screens are left as they are.
    /// </summary>
    public void CloseAllMenus()
    {
        ShopMenu.SetActive(false);
        WeaponShopMenu.SetActive(false);
        SoftCurrencyShopMenu.SetActive(false);

        NotEnoughMoneyPop.SetActive(false);
        NotEnoughAmmoPop.SetActive(false);

        RateGamePop.SetActive(false);
        CarShopMenu.SetActive(false);
        CloseGamePop.SetActive(false);
        AskForShootoutPop.SetActive(false);
        OwnGangPop.SetActive(false);

        MenuBackgroundScreen.SetActive(false);

        StartRaceMissionPop.SetActive(false);
        StartPackageMissionPop.SetActive(false);
        StartGangWarPop.SetActive(false);
        QuitPackageMissionPop.SetActive(false);
        QuitRaceMissionPop.SetActive(false);
        QuitGangWarPop.SetActive(false);



        PackageFinishedPop.SetActive(false);
        RaceFinishedPop.SetActive(false);
        ShootoutFinishedPop.SetActive(false);


        MissionsMenu.SetActive(false);
        sellCarPop.SetActive(false);

        Paused = false;
        ShowMiniMap();
    }

    public void OneMenuBack()
    {
        // Later checks win, so if several submenus are open the car shop decides. Any of the three
        // submenus leads to the main ShopMenu being reopened after everything is closed.
        int MenuInt = 0;

        if (WeaponShopMenu.activeSelf)
        {
            MenuInt = 1;
        }
        if (SoftCurrencyShopMenu.activeSelf)
        {
            MenuInt = 2;
        }
        if (CarShopMenu.activeSelf)
        {
            MenuInt = 3;
        }

        CloseAllMenus();
        if (MenuInt == 1)
        {
            ShowShopMenu();
        }
        if (MenuInt == 2)
        {
            ShowShopMenu();
        }
        if (MenuInt == 3)
        {
            ShowShopMenu();
        }



    }


    //SHOWING POPUP MENUS
    public void ShowMissionsMenu()
    {
        // During a mission, the missions button opens that mission's quit prompt instead. If
        // several mission flags are set, each prompt closes the one before it, so the package
        // prompt ends up showing.
        if (Player.instance.IsInShootout || Player.instance.IsInRace || Player.instance.IsInPackage)
        {
            if (Player.instance.IsInShootout)
            {
                instance.ShowQuitGangWarPop();
            }
            if (Player.instance.IsInRace)
            {
                instance.ShowQuitRaceMissionPop();
            }
            if (Player.instance.IsInPackage)
            {
                instance.ShowQuitPackageMissionPop();
            }
        }
        else
        {
            CloseAllMenus();
            CloseMiniMap();
            ShowMenuBackgroundScreen();
            Paused = true;
            MissionsMenu.SetActive(true);
        }
    }

    public void ShowShopMenu()
    {
        CloseAllMenus();
        // CloseMiniMap must come after CloseAllMenus, because CloseAllMenus turns the minimap back
        // on.
        CloseMiniMap();
        ShowMenuBackgroundScreen();
        Paused = true;
        ShopMenu.SetActive(true);
    }
    public void ShowSoftCurrencyShopMenu()
    {
        CloseAllMenus();
        CloseMiniMap();
        ShowMenuBackgroundScreen();
        Paused = true;
        SoftCurrencyShopMenu.SetActive(true);
        //Record AnalyticsView
        if (GoogleAnalyticsV4.instance != null)
        {
            // Analytics events are sent only when an analytics instance exists.
            GoogleAnalyticsV4.instance.LogEvent("Menus", "SoftCurrencyShop", "Open", 0);
        }
    }
    public void ShowWeaponShopMenu()
    {
        CloseAllMenus();
        CloseMiniMap();
        ShowMenuBackgroundScreen();
        Paused = true;
        WeaponShopMenu.SetActive(true);
        //Check Popups
        ShopManager.instance.CheckWeaponShopLocks();
        // Runs after the lock check and selects weapon 1 every time the weapon shop opens.
        ShopManager.instance.SelectWeapon(1);
        //Record AnalyticsView
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogEvent("Menus", "WeaponShop", "Open", 0);
        }
    }




    public void ShowCarShopMenu()
    {

        CloseAllMenus();
        CloseMiniMap();
        ShowMenuBackgroundScreen();
        Paused = true;
        CarShopMenu.SetActive(true);
        //Record AnalyticsView
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogEvent("Menus", "CarShop", "Open", 0);
        }
    }







    public void ShowNotEnoughAmmoPop()
    {
  
        CloseAllMenus();
        Paused = true;
        NotEnoughAmmoPop.SetActive(true);
    }
    /// <summary>
    /// Does not close other menus, so it opens on top of the shop. CloseNotEnoughMoneyPOP hides it
    /// again without changing Paused.
    /// </summary>
    public void ShowNotEnoughMoneyPOP()
    {

        Paused = true;
        NotEnoughMoneyPop.SetActive(true);
    }
    public void CloseNotEnoughMoneyPOP()
    {
        NotEnoughMoneyPop.SetActive(false);
    }

    /// <summary>
    /// Also clears ShopManager's IsOffer flag.
    /// </summary>
    public void CloseWeaponOfferPop()
    {
        Paused = false;
        ShopManager.instance.IsOffer = false;
        WeaponOfferPop.SetActive(false);
    }

    /// <summary>
    /// Opens without closing other menus or setting Paused.
    /// </summary>
    public void ShowFailedRaceMissionPop()
    {
        FailedRaceMissionPop.SetActive(true);
    }

    public void ShowAskForShootoutPop()
    {

        CloseAllMenus();
        Paused = true;
        AskForShootoutPop.SetActive(true);
    }


    public void ShowQuitGangWarPop()
    {

        CloseAllMenus();
        Paused = true;
        QuitGangWarPop.SetActive(true);
    }


    public void ShowQuitPackageMissionPop()
    {

        CloseAllMenus();
        Paused = true;
        QuitPackageMissionPop.SetActive(true);
    }


    public void ShowQuitRaceMissionPop()
    {

        CloseAllMenus();
        Paused = true;
        QuitRaceMissionPop.SetActive(true);
    }

    public void ShowOwnGangPop()
    {

        CloseAllMenus();
        Paused = true;
        OwnGangPop.SetActive(true);
    }


    
    public void ShowStartGangWarPop()
    {
        CloseAllMenus();
        Paused = true;
        StartGangWarPop.SetActive(true);
    }

    public void ShowStartPackageMissionPop()
    {
        CloseAllMenus();
        Paused = true;
        StartPackageMissionPop.SetActive(true);
    }


    public void ShowStartRaceMissionPop()
    {
        CloseAllMenus();
        Paused = true;
        StartRaceMissionPop.SetActive(true);
    }

    public void ShowCloseGamePop()
    {
        CloseAllMenus();
        Paused = true;
        CloseGamePop.SetActive(true);
    }

    public void SellCarPop()
    {

        CloseAllMenus();
        Paused = true;
        sellCarPop.SetActive(true);
        // The price is filled in only if a child named Price exists. CurrentPlayerGameObject must
        // carry a PlayerCar component.
        if (sellCarPop.transform.Find("Price") != null)
        {
            sellCarPop.transform.Find("Price").GetComponent<Text>().text = CurrentPlayerGameObject.GetComponent<PlayerCar>().CarReward.ToString();
        }

    }

    public void CloseRateGamePop()
    {

        RateGamePop.SetActive(false);
    }
    public void ShowRateGamePop()
    {

        RateGamePop.SetActive(true);
    }


    public void ShowWeaponOfferPop()
    {
        CloseAllMenus();
        Paused = true;
        WeaponOfferPop.SetActive(true);
        // The offer popup needs children named PriceNew, PriceOld and WeaponImage.
        Text WeaponViewPriceNew = WeaponOfferPop.transform.Find("PriceNew").GetComponent<Text>();
        Text WeaponViewPriceOld = WeaponOfferPop.transform.Find("PriceOld").GetComponent<Text>();
        Image WeaponIMG = WeaponOfferPop.transform.Find("WeaponImage").GetComponent<Image>();


        // Offers the lowest-numbered locked weapon from 2 to 7; its WeaponPrices index is the
        // weapon number minus 2. Example: with weapons 2 and 3 unlocked and weapon 4 priced 1500,
        // the popup shows 1500 as the old price and 750 as the new one. Integer division turns 999
        // into 499. If all six are unlocked, the image and texts keep their earlier values.
        if (!Player.instance.Weapon_2_Unlocked)
        {
            WeaponIMG.sprite = WeaponOfferPop.GetComponent<WeaponOffer>().Weapon_2;
            WeaponViewPriceOld.text = ShopManager.instance.WeaponPrices[0].ToString();

            WeaponViewPriceNew.text = (ShopManager.instance.WeaponPrices[0] / 2).ToString();
        }
        else if (!Player.instance.Weapon_3_Unlocked)
        {
            WeaponIMG.sprite = WeaponOfferPop.GetComponent<WeaponOffer>().Weapon_3;
            WeaponViewPriceOld.text = ShopManager.instance.WeaponPrices[1].ToString();

            WeaponViewPriceNew.text = (ShopManager.instance.WeaponPrices[1] / 2).ToString();
        }
        else if (!Player.instance.Weapon_4_Unlocked)
        {
            WeaponIMG.sprite = WeaponOfferPop.GetComponent<WeaponOffer>().Weapon_4;
            WeaponViewPriceOld.text = ShopManager.instance.WeaponPrices[2].ToString();

            WeaponViewPriceNew.text = (ShopManager.instance.WeaponPrices[2] / 2).ToString();
        }
        else if (!Player.instance.Weapon_5_Unlocked)
        {
            WeaponIMG.sprite = WeaponOfferPop.GetComponent<WeaponOffer>().Weapon_5;
            WeaponViewPriceOld.text = ShopManager.instance.WeaponPrices[3].ToString();

            WeaponViewPriceNew.text = (ShopManager.instance.WeaponPrices[3] / 2).ToString();
        }
        else if (!Player.instance.Weapon_6_Unlocked)
        {
            WeaponIMG.sprite = WeaponOfferPop.GetComponent<WeaponOffer>().Weapon_6;
            WeaponViewPriceOld.text = ShopManager.instance.WeaponPrices[4].ToString();

            WeaponViewPriceNew.text = (ShopManager.instance.WeaponPrices[4] / 2).ToString();
        }
        else if (!Player.instance.Weapon_7_Unlocked)
        {
            WeaponIMG.sprite = WeaponOfferPop.GetComponent<WeaponOffer>().Weapon_7;
            WeaponViewPriceOld.text = ShopManager.instance.WeaponPrices[5].ToString();

            WeaponViewPriceNew.text = (ShopManager.instance.WeaponPrices[5] / 2).ToString();
        }


    }

    public void ShowShootoutFinishedPop()
    {
        CloseAllMenus();
        Paused = true;
        ShootoutFinishedPop.SetActive(true);

        // Each finished or died popup also runs the advertisement sequence, which hides the
        // minimap for about three seconds. Afterwards the minimap returns only if no shop menu is
        // open.
        StartCoroutine(ShowAdvertisement());
    }

    public void ShowPackageFinishedPop()
    {
        CloseAllMenus();
        Paused = true;
        PackageFinishedPop.SetActive(true);

        StartCoroutine(ShowAdvertisement());
    }

    public void ShowRaceFinishedPop()
    {
        CloseAllMenus();
        Paused = true;
        RaceFinishedPop.SetActive(true);

        StartCoroutine(ShowAdvertisement());
    }

    public void ShowPlayerDiedPop()
    {
        CloseAllMenus();
        Paused = true;
        PlayerDiedPop.SetActive(true);

        StartCoroutine(ShowAdvertisement());
    }

    public void CloseGame()
    {
        Application.Quit();
    }

    public void RateGameNow()
    {


        //Record AnalyticsView
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogEvent("Events", "AskForRating", "Pressed Yes", 0);
        }

        // AskForRating is stored as 1 before the store page opens.
        PlayerPrefs.SetInt("AskForRating", 1);
        Application.OpenURL("market://details?id=" + BundleIndentifier);
    }

    public void ShowMiniMap()
    {
        // The minimap stays hidden while any of the four shop menus is open.
        if (!ShopMenu.activeSelf && !SoftCurrencyShopMenu.activeSelf && !CarShopMenu.activeSelf && !WeaponShopMenu.activeSelf)
        {
            MiniMap.SetActive(true);
        }

    }

    public void CloseMiniMap()
    {
        MiniMap.SetActive(false);
    }

    /// <summary>
    /// Also re-enables the loading text that StartGame hid.
    /// </summary>
    public void ShowLoadingScreen()
    {
        LoadingScreen.SetActive(true);
        LoadingScreenTXT.SetActive(true);
    }

    public void ShowBlackScreen()
    {
        LoadingScreenBlack.SetActive(true);
    }

    /// <summary>
    /// Only LoadingScreen is turned off here; LoadingScreenTXT keeps its current state.
    /// </summary>
    public void CloseLoadingScreen()
    {
        LoadingScreen.SetActive(false);
    }
    public void CloseBlackScreen()
    {
        LoadingScreenBlack.SetActive(false);
    }

    public void ShowAlphaScreen()
    {
        AlphaScreen.SetActive(true);
    }

    public void CloseAlphaScreen()
    {
        AlphaScreen.SetActive(false);
    }


    public void ShowMenuBackgroundScreen()
    {
        MenuBackgroundScreen.SetActive(true);
    }
    public void CloseMenuBackgroundScreen()
    {
        MenuBackgroundScreen.SetActive(false);
    }

    public void ShowAdsThroughOnClick()
    {
        StartCoroutine(ShowAdvertisement());
    }

    public IEnumerator ShowAdvertisement()
    {
        CloseMiniMap();
        ShowLoadingScreen();

        // Sequence: the loading screen appears at once; after 1.5 seconds the black screen appears
        // and the ad is requested; 1.5 seconds later both screens close and the minimap is
        // restored.
        yield return new WaitForSeconds(1.5f);
        ShowBlackScreen();

        //Ad Popup
        try
        {
            // GetInt returns 0 for a missing DisableAds key, so ads load unless the key was set to
            // 1. Any exception from the ad call is caught, so the screens still close afterwards.
            if (PlayerPrefs.GetInt("DisableAds") != 1)
            {
                AdsHandler.Instance.LoadAd();
            }
        }
        catch { }
        yield return new WaitForSeconds(1.5f);
        CloseLoadingScreen();
        CloseBlackScreen();
        ShowMiniMap();


    }



}
