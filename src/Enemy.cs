/*
 * Passes Damage on to the HUD's TakeDamage and plays its assigned AudioSource when asked.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

    public HudManager hudder;
    public AudioSource sounder;

    public void Damage()
    {
        hudder.TakeDamage();
    }

    public void PlaySound()
    {
        sounder.Play();
    }
}
