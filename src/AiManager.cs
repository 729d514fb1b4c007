using UnityEngine;

/// <summary>
/// A traffic car or pedestrian.
/// </summary>
public class AiManager : MonoBehaviour
{
    [HideInInspector]
    public GameObject[] AIcars;
    [HideInInspector]
    public bool CrashedOrStopped;

    /// <summary>
    /// Knocked down: the next pooled ragdoll takes its place.
    /// </summary>
    public void CrashAi()
    {
        CrashedOrStopped = true;
        GameObject RagDoll = MainManager.instance.SpawnPooledRagDoll();
        RagDoll.transform.position = transform.position;
        RagDoll.transform.rotation = transform.rotation;
        RagDoll.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stops where it is and stays in sight.
    /// </summary>
    public void IdleOrParkAI()
    {
        CrashedOrStopped = true;
    }
}
