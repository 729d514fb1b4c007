using UnityEngine;

public class PlayerCar : MonoBehaviour
{
    public GameObject Waypoints;                 // A holder linked from the hierarchy.

    public GameObject BikeKenzo;                 // Motorcycle for Kenzo.
    public GameObject BikeGuy;                   // Motorcycle for the guy.

    [HideInInspector]
    public Vector3 OriginalPosition;             // Original Position
    [HideInInspector]
    public bool BikeGuyFell;

    public Texture2D CarLogo;                    // Logo of the Car.

    public GameObject[] CWP;                     // All checkpoints in the scene.

    public int CarType;                          // Type of the Car. (Used for purchasing).
    public int CarReward;                        // Reward of the Car.

    float CheckEstateTimer;

    RCCCarControllerV2 RCCcontroller;

    void Awake()
    {
        // Captured in Awake, before any driving, so it keeps the spawn position.
        OriginalPosition = transform.position;
        RCCcontroller = GetComponent<RCCCarControllerV2>();
    }

    // If player's car crashed.
    void OnCollisionEnter(Collision other)
    {
        // If collided with an AI vehicle at speed, create an impact effect.
        if (other.gameObject.tag == "AiCar" && RCCcontroller.speed > 2f)
        {
            // The first contact point is the only one used for the effect position; an AI car
            // collision always reports at least one contact when this callback fires.
            ContactPoint contact = other.contacts[0];
            MainManager.instance.SpawnPooledImpactEffect(contact.point, transform.position, 9);
        }

        // If collided with a pedestrian, play the hit sound and make it crash or stop.
        if (other.gameObject.tag == "AiPedestrian")
        {
            MainManager.instance.SM.PlayBodyHit();

            AiManager PedestrianAi = other.gameObject.GetComponent<AiManager>();

            // An already crashed or stopped pedestrian is left alone, but the hit sound above
            // still plays on every contact.
            if (!PedestrianAi.CrashedOrStopped)
            {
                // The same 2f speed threshold as the impact effect decides between knocking the
                // pedestrian down and only making it stop.
                if (RCCcontroller.speed > 2f)
                {
                    PedestrianAi.CrashAi();
                }
                else
                {
                    PedestrianAi.IdleOrParkAI();
                }
            }
        }
    }
}
