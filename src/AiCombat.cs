using UnityEngine;

/// <summary>
/// A gang member of a district: which district and team it belongs to, its skin, and whether it
/// fights.
/// </summary>
public class AiCombat : MonoBehaviour
{
    [HideInInspector]
    public int HoodArea;
    [HideInInspector]
    public int HoodTeam;
    [HideInInspector]
    public bool Alarmed;
    [HideInInspector]
    public bool IsTarget;

    [Header("Skins: index 0 is team 1")]
    public GameObject[] Skins;

    private Vector3 StartPosition;

    void Awake()
    {
        StartPosition = transform.position;
    }

    public void SetGangster()
    {
        for (int SkinCount = 0; SkinCount < Skins.Length; SkinCount++)
        {
            Skins[SkinCount].SetActive(SkinCount == HoodTeam - 1);
        }
    }

    public void SetTarget()
    {
        IsTarget = true;
    }

    public void RemoveTarget()
    {
        IsTarget = false;
    }

    public void CombatMode(Transform Enemy)
    {
        GetComponent<PlayerAtts>().target = Enemy;
        GetComponent<SetupAndUserInput>().AiAim = true;
        GetComponent<SetupAndUserInput>().VerticalMovement = 1;
    }

    /// <summary>
    /// A fallen member, its object switched off, comes back where it stood when the game started.
    /// </summary>
    public void ReviveAI()
    {
        if (!gameObject.activeSelf)
        {
            transform.position = StartPosition;
            Alarmed = false;
            gameObject.SetActive(true);
        }
    }
}
