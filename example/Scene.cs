/*
 * Assembles the game's scene in code and prints which screens are up. Build first resets the
 * engine. It then uses reflection to make one GameObject for each public GameObject field of
 * MainManager and one Text object for each Text field. After that it wires the weapon offer,
 * player, car prefabs, shop, three districts, traffic and the ragdoll and impact pools onto those
 * objects. IsScreen is the single rule that decides which fields start switched off and which ones
 * Report lists as up. Report reads MainManager.instance and casts each field, so it needs a scene
 * that Build has filled.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code, as the editor's scene file would; the example and the tests
/// both play in it.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The menus, pop-ups and screens among MainManager's fields: they start switched off.
    /// </summary>
    public static bool IsScreen(string FieldName)
    {
        // A field counts when its name holds Menu, Pop or Screen and does not end in TXT. So
        // sellCarPop and WeaponShopMenu count, but a text field whose name holds Pop and ends in
        // TXT does not.
        return (FieldName.Contains("Menu") || FieldName.Contains("Pop") || FieldName.Contains("Screen")) && !FieldName.EndsWith("TXT");
    }

    public static MainManager Build()
    {
        Engine.NewScene();
        GameObject Prefabs = new GameObject("Prefabs");
        // Prefabs is switched off before the cars go under it, so their scripts never wake or
        // update there. An Instantiate copy has no parent and keeps the child's own switched-on
        // state, so it wakes as it is made.
        Prefabs.SetActive(false);

        MainManager Main = new GameObject("MainManager").AddComponent<MainManager>();
        Main.BundleIndentifier = "com.example.hoods";
        foreach (FieldInfo Field in typeof(MainManager).GetFields())
        {
            if (Field.FieldType == typeof(GameObject))
            {
                GameObject Made = new GameObject(Field.Name);
                // Screens start off, so their scripts stay asleep until shown. Every other
                // GameObject field gets a switched-on object, so later lines can use any such
                // field without a null check.
                Made.SetActive(!IsScreen(Field.Name));
                Field.SetValue(Main, Made);
            }
            if (Field.FieldType == typeof(Text))
            {
                Field.SetValue(Main, new GameObject(Field.Name).AddComponent<Text>());
            }
        }
        Child(Main.WeaponOfferPop, "PriceNew").AddComponent<Text>();
        Child(Main.WeaponOfferPop, "PriceOld").AddComponent<Text>();
        Child(Main.WeaponOfferPop, "WeaponImage").AddComponent<Image>();
        WeaponOffer Offer = Main.WeaponOfferPop.AddComponent<WeaponOffer>();
        foreach (FieldInfo Field in typeof(WeaponOffer).GetFields())
        {
            // Every public field of WeaponOffer is a Sprite, so each gets one named after its
            // field, such as Weapon_2.
            Field.SetValue(Offer, new Sprite { name = Field.Name });
        }
        Child(Main.sellCarPop, "Price").AddComponent<Text>();
        Main.PlayerCarSpawn.transform.position = new Vector3(5, 0, 0);

        GameObject PlayerObject = Main.CurrentPlayerGameObject;
        PlayerObject.transform.position = new Vector3(0, 0, 10);
        Player ThePlayer = PlayerObject.AddComponent<Player>();
        ThePlayer.Weapons = new GameObject[7];
        for (int W = 1; W <= 7; W++)
        {
            // Weapon W lands at index W - 1, the index that Player.SpawnWeapon switches on.
            ThePlayer.Weapons[W - 1] = Child(PlayerObject, "Weapon_" + W);
        }
        ThePlayer.PlayerCarPrefabs = new GameObject[2];
        for (int Type = 0; Type < 2; Type++)
        {
            GameObject Car = Child(Prefabs, "PlayerCar_" + Type);
            Car.AddComponent<RCCCarControllerV2>();
            PlayerCar Controls = Car.AddComponent<PlayerCar>();
            Controls.CarType = Type;
            Controls.CarReward = 1000 * (Type + 1);
            ThePlayer.PlayerCarPrefabs[Type] = Car;
        }
        PlayerObject.AddComponent<SaveManager>();
        ShopManager Shop = PlayerObject.AddComponent<ShopManager>();
        Shop.WeaponPrices = new[] { 100, 200, 300, 400, 500, 600 };
        for (int W = 2; W <= 7; W++)
        {
            // Lock_W goes into slot W - 2 of the six-slot array that ShopManager already creates.
            // This matches WeaponPrices, so weapon 2 costs 100 and weapon 7 costs 600.
            Shop.WeaponLocks[W - 2] = Child(Main.WeaponShopMenu, "Lock_" + W);
        }
        Shop.WeaponPriceText = Child(Main.WeaponShopMenu, "WeaponPrice").AddComponent<Text>();
        Main.SM = PlayerObject.AddComponent<SoundManager>();
        Main.SM.BodyHit = PlayerObject.AddComponent<AudioSource>();

        // Districts 1, 2 and 3 in a row, 200 apart; the player starts in the middle one.
        Main.HoodAreas = new GameObject[3];
        Main.HoodAreasDistanceGOs = new GameObject[3];
        for (int Hood = 0; Hood < 3; Hood++)
        {
            GameObject Area = new GameObject("Hood_" + (Hood + 1));
            Area.transform.position = new Vector3(200 * (Hood - 1), 0, 0);
            HoodControl Control = Area.AddComponent<HoodControl>();
            Control.HoodDistrictNumber = Hood + 1;
            Control.AlphaPlane = Child(Area, "AlphaPlane").AddComponent<MeshRenderer>();
            for (int Member = 1; Member <= 2; Member++)
            {
                GameObject Gangster = Child(Area, "Gangster_" + (Hood + 1) + "_" + Member);
                Gangster.transform.localPosition = new Vector3(Member * 3, 0, 0);
                Gangster.AddComponent<AiCombat>().Skins = new[] { Child(Gangster, "Skin_1"), Child(Gangster, "Skin_2") };
                Gangster.AddComponent<PlayerAtts>();
                Gangster.AddComponent<SetupAndUserInput>();
                Gangster.AddComponent<bl_MiniMapItem>().enabled = false;
            }
            Main.HoodAreas[Hood] = Area;
            Main.HoodAreasDistanceGOs[Hood] = new GameObject("HoodDistance_" + (Hood + 1));
            Main.HoodAreasDistanceGOs[Hood].transform.position = Area.transform.position;
        }

        string[] TrafficTags = { "AiCar", "AiCar", "AiPedestrian" };
        for (int Traffic = 0; Traffic < TrafficTags.Length; Traffic++)
        {
            GameObject Ai = new GameObject(TrafficTags[Traffic] + "_" + Traffic);
            // This makes two AiCar objects and one AiPedestrian, at z 0, 20 and 40. A tag search
            // finds them while they are switched on.
            Ai.tag = TrafficTags[Traffic];
            Ai.transform.position = new Vector3(20, 0, 20 * Traffic);
            Ai.AddComponent<AiManager>();
        }

        Main.RagdollArray = Pool("Ragdoll", 5);
        for (int Type = 1; Type <= 9; Type++)
        {
            GameObject[] Effects = Pool("Impact_" + Type, 10);
            foreach (GameObject Effect in Effects)
            {
                // Pool switches these off, and they are switched back on before MoveAfterSeconds
                // is added. So the script wakes at once and is then disabled, and a disabled
                // script gets no Update until it is enabled again.
                Effect.SetActive(true);
                Effect.AddComponent<ParticleSystem>();
                MoveAfterSeconds Hide = Effect.AddComponent<MoveAfterSeconds>();
                Hide.Seconds = 1;
                Hide.enabled = false;
            }
            // MainManager needs public fields ImpactArray_1 to ImpactArray_9. If one is missing,
            // GetField returns null and SetValue throws.
            typeof(MainManager).GetField("ImpactArray_" + Type).SetValue(Main, Effects);
        }

        new GameObject("GoogleAnalytics").AddComponent<GoogleAnalyticsV4>();
        return Main;
    }

    /// <summary>
    /// Prints which screens and pop-ups are up and the player's texts.
    /// </summary>
    public static void Report(string Moment)
    {
        MainManager Main = MainManager.instance;
        List<string> Up = new List<string>();
        foreach (FieldInfo Field in typeof(MainManager).GetFields())
        {
            if (Field.FieldType == typeof(GameObject) && IsScreen(Field.Name) && ((GameObject)Field.GetValue(Main)).activeSelf)
            {
                Up.Add(Field.Name);
            }
        }
        Console.WriteLine(Moment + ": up [" + string.Join(", ", Up) + "]; health " + Main.PlayerHealthText.text
            + ", soft currency " + Main.SoftCurrencyText.text + ", hard currency " + Main.HardCurrencyText.text);
    }

    static GameObject Child(GameObject Parent, string Name)
    {
        GameObject Made = new GameObject(Name);
        Made.transform.parent = Parent.transform;
        // Setting the parent keeps the world position, and a new object starts at the origin.
        // Without this line, a child of the player at (0, 0, 10) would sit at local (0, 0, -10)
        // instead of on the player.
        Made.transform.localPosition = Vector3.zero;
        return Made;
    }

    static GameObject[] Pool(string Name, int Size)
    {
        GameObject[] Pooled = new GameObject[Size];
        for (int Slot = 0; Slot < Size; Slot++)
        {
            Pooled[Slot] = new GameObject(Name + "_" + Slot);
            // Slots are named Name_Slot, such as Ragdoll_0 to Ragdoll_4, and start switched off
            // with no components, so nothing wakes.
            Pooled[Slot].SetActive(false);
        }
        return Pooled;
    }
}
