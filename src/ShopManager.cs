using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The weapon shop: prices, locks and the selected weapon.
/// </summary>
public class ShopManager : MonoBehaviour
{
    public static ShopManager instance;

    [Header("Weapons 2 to 7: index 0 is weapon 2")]
    public int[] WeaponPrices = new int[6];
    public GameObject[] WeaponLocks = new GameObject[6];
    public Text WeaponPriceText;

    [HideInInspector]
    public bool IsOffer;
    [HideInInspector]
    public int SelectedWeapon;

    private void Awake()
    {
        instance = this;
    }

    public void CheckWeaponShopLocks()
    {
        for (int W = 2; W <= 7; W++)
        {
            WeaponLocks[W - 2].SetActive(!Player.instance.WeaponUnlocked(W));
        }
    }

    /// <summary>
    /// An owned weapon shows no price.
    /// </summary>
    public void SelectWeapon(int W)
    {
        SelectedWeapon = W;
        WeaponPriceText.text = Player.instance.WeaponUnlocked(W) ? "" : WeaponPrices[W - 2].ToString();
    }
}
