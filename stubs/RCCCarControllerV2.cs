// Stand-in for the car physics asset's controller: with no physics here, speed is set by whatever
// drives the car.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public float speed;
}
