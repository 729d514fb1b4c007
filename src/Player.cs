/*
 * Holds the player's state as one static instance, set in Awake, which SaveManager and ShopManager
 * read through Player.instance. Weapon unlocks live in six bool fields that are read and written
 * by name through reflection, so their names must keep the form Weapon_W_Unlocked. SpawnPlayerCar
 * and CheckCurrentHood read MainManager.instance, so the manager must exist before they run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player: health, mission flags, weapons, the car it owns and the district it stands in.
/// </summary>
public class Player : MonoBehaviour
{
    public static Player instance;

    public int Health = 100;

    [Header("Missions")]
    public bool IsInShootout;
    public bool IsInPackage;
    public bool IsInRace;

    [Header("Weapons")]
    public GameObject[] Weapons;
    public bool Weapon_2_Unlocked;
    public bool Weapon_3_Unlocked;
    public bool Weapon_4_Unlocked;
    public bool Weapon_5_Unlocked;
    public bool Weapon_6_Unlocked;
    public bool Weapon_7_Unlocked;
    [HideInInspector]
    public List<int> OwnedWeapons = new List<int>();

    [Header("Cars")]
    public int CarType;
    public GameObject[] PlayerCarPrefabs;

    [HideInInspector]
    public int CurrentHood;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Weapon 1 is always owned; weapons 2 to 7 once their Weapon_W_Unlocked is set.
    /// </summary>
    public bool WeaponUnlocked(int W)
    {
        // Only W from 1 to 7 works. Any other number names no field, so GetField gives null and
        // the call throws.
        return W == 1 || (bool)GetType().GetField("Weapon_" + W + "_Unlocked").GetValue(this);
    }

    /// <summary>
    /// W counts from 1.
    /// </summary>
    public void SpawnWeapon(int W)
    {
        for (int WeaponNumber = 1; WeaponNumber <= Weapons.Length; WeaponNumber++)
        {
            // Every other weapon is switched off, so a W outside the array leaves none on.
            Weapons[WeaponNumber - 1].SetActive(WeaponNumber == W);
        }
    }

    public void AddAllOwnedWeapons()
    {
        OwnedWeapons.Clear();
        for (int W = 1; W <= 7; W++)
        {
            if (WeaponUnlocked(W))
            {
                OwnedWeapons.Add(W);
            }
        }
    }

    public void SpawnPlayerCar(bool AtSpawnPoint)
    {
        Transform Spawn = AtSpawnPoint ? MainManager.instance.PlayerCarSpawn.transform : transform;
        foreach (GameObject CarPrefab in PlayerCarPrefabs)
        {
            if (CarPrefab.GetComponent<PlayerCar>().CarType == CarType)
            {
                // Every prefab whose CarType matches is copied and added to the list, so if none
                // matches, no car is added.
                MainManager.instance.PlayerCars.Add(Instantiate(CarPrefab, Spawn.position, Spawn.rotation));
            }
        }
    }

    /// <summary>
    /// The district whose distance marker is nearest to the current player.
    /// </summary>
    public void CheckCurrentHood()
    {
        float NearestDistance = float.MaxValue;
        for (int HoodCount = 0; HoodCount < MainManager.instance.HoodAreas.Length; HoodCount++)
        {
            float Distance = Vector3.Distance(MainManager.instance.CurrentPlayerGameObject.transform.position, MainManager.instance.HoodAreasDistanceGOs[HoodCount].transform.position);
            if (Distance < NearestDistance)
            {
                NearestDistance = Distance;
                // A tie keeps the earlier district because the comparison is strict. For example,
                // a player at (0, 0, 10) with markers at x -200, 0 and 200 is about 200.2, 10 and
                // 200.2 away from them, which gives district 2.
                CurrentHood = MainManager.instance.HoodAreas[HoodCount].GetComponent<HoodControl>().HoodDistrictNumber;
            }
        }
    }
}
