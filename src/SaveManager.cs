using UnityEngine;

/// <summary>
/// Keeps the currencies, weapon unlocks and the player's car type in PlayerPrefs.
/// </summary>
public class SaveManager : MonoBehaviour
{
    public static SaveManager instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// With WriteNow the prefs are also written out at once, not only when the game closes.
    /// </summary>
    public void SaveGame(bool WriteNow)
    {
        PlayerPrefs.SetInt("SoftCurrency", MainManager.instance.SoftCurrency);
        PlayerPrefs.SetInt("HardCurrency", MainManager.instance.HardCurrency);
        PlayerPrefs.SetInt("CarType", Player.instance.CarType);
        for (int W = 2; W <= 7; W++)
        {
            PlayerPrefs.SetInt("Weapon_" + W + "_Unlocked", Player.instance.WeaponUnlocked(W) ? 1 : 0);
        }

        if (WriteNow)
        {
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// What was never saved keeps its value.
    /// </summary>
    public void LoadGame()
    {
        MainManager.instance.SoftCurrency = PlayerPrefs.GetInt("SoftCurrency", MainManager.instance.SoftCurrency);
        MainManager.instance.HardCurrency = PlayerPrefs.GetInt("HardCurrency", MainManager.instance.HardCurrency);
        Player.instance.CarType = PlayerPrefs.GetInt("CarType", Player.instance.CarType);
        for (int W = 2; W <= 7; W++)
        {
            string Unlock = "Weapon_" + W + "_Unlocked";
            if (PlayerPrefs.HasKey(Unlock))
            {
                typeof(Player).GetField(Unlock).SetValue(Player.instance, PlayerPrefs.GetInt(Unlock) == 1);
            }
        }
    }
}
