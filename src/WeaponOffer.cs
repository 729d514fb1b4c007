using UnityEngine;

/// <summary>
/// The pictures that the weapon offer pop-up shows for weapons 2 to 7.
/// </summary>
public class WeaponOffer : MonoBehaviour
{
    public Sprite Weapon_2;
    public Sprite Weapon_3;
    public Sprite Weapon_4;
    public Sprite Weapon_5;
    public Sprite Weapon_6;
    public Sprite Weapon_7;
}
