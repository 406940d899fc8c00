/*
 * Plays the hover or click clip through one AudioSource; PlayOneShot lets overlapping sounds mix
 * instead of cutting each other off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundOnButtonClick : MonoBehaviour
{
    public AudioSource myFX;
    public AudioClip hoverFx;
    public AudioClip clickFx;

    public void HoverSound()
    {
        myFX.PlayOneShot(hoverFx);
    }

    public void ClickSound()
    {
        myFX.PlayOneShot(clickFx);
    }
}
