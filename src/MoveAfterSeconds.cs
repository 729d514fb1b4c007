/*
 * Once enabled, waits Seconds, then moves its object 500 units down along its own axis, resets its
 * timer and disables itself.
 */
using UnityEngine;

public class MoveAfterSeconds : MonoBehaviour
{
    public float Seconds;
    private float Timer;

    void Update()
    {
        Timer = Timer + Time.deltaTime;
        if (Timer > Seconds)
        {
            Timer = 0;
            transform.Translate(0, -500, 0);
            this.enabled = false;
        }
    }
}
