/*
 * Holds forward input and an aim flag; AiCombat.CombatMode sets both, and DisableAiAim clears the
 * aim.
 */
using UnityEngine;

public class SetupAndUserInput : MonoBehaviour
{
    public float VerticalMovement;
    [HideInInspector]
    public bool AiAim;

    public void DisableAiAim()
    {
        AiAim = false;
    }
}
