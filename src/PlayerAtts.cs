/*
 * Holds the transform that a gang member aims at; AiCombat.CombatMode sets it.
 */
using UnityEngine;

public class PlayerAtts : MonoBehaviour
{
    public Transform target;
}
