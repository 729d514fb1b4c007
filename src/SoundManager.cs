/*
 * Plays the body-hit sound through the AudioSource that Scene.Build assigns to BodyHit.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource BodyHit;

    public void PlayBodyHit()
    {
        BodyHit.Play();
    }
}
