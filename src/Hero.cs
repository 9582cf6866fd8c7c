/*
 * Passes a fixed pair of numbers to the HUD's SendDamage for each of the indices 1 to 30. It also
 * plays clips from its own list as one-shot sounds.
 */
using UnityEngine;

public class Hero : MonoBehaviour {

    public HudManager hudder;
    public AudioSource sounder;
    public AudioClip[] sounds;

    /// <summary>
    /// Any i outside 1 to 30 matches no case, so nothing is sent. In every pair the first number is
    /// smaller than the second.
    /// </summary>
    public void Damage(int i)
    {
        // The pairs do not grow with i, and some repeat. Indices 3, 6 and 10 all send (34, 64),
        // and 7 and 15 both send (25, 47).
        switch (i)
        {
            case 1:
                hudder.SendDamage(new Vector2(13, 25));
                break;
            case 2:
                hudder.SendDamage(new Vector2(24, 45));
                break;
            case 3:
                hudder.SendDamage(new Vector2(34, 64));
                break;
            case 4:
                hudder.SendDamage(new Vector2(50, 92));
                break;
            case 5:
                hudder.SendDamage(new Vector2(10, 18));
                break;
            case 6:
                // This is the same pair as case 3.
                hudder.SendDamage(new Vector2(34, 64));
                break;
            case 7:
                hudder.SendDamage(new Vector2(25, 47));
                break;
            case 8:
                hudder.SendDamage(new Vector2(41, 76));
                break;
            case 9:
                hudder.SendDamage(new Vector2(18, 33));
                break;
            case 10:
                hudder.SendDamage(new Vector2(34, 64));
                break;
            case 11:
                hudder.SendDamage(new Vector2(71, 132));
                break;
            case 12:
                hudder.SendDamage(new Vector2(87, 162));
                break;
            case 13:
                hudder.SendDamage(new Vector2(20, 37));
                break;
            case 14:
                hudder.SendDamage(new Vector2(21, 40));
                break;
            case 15:
                hudder.SendDamage(new Vector2(25, 47));
                break;
            case 16:
                hudder.SendDamage(new Vector2(98, 182));
                break;
            case 17:
                // This differs by one from case 3's second number, so it is a separate pair.
                hudder.SendDamage(new Vector2(34, 63));
                break;
            case 18:
                hudder.SendDamage(new Vector2(66, 122));
                break;
            case 19:
                hudder.SendDamage(new Vector2(59, 109));
                break;
            case 20:
                hudder.SendDamage(new Vector2(132, 245));
                break;
            case 21:
                hudder.SendDamage(new Vector2(194, 361));
                break;
            case 22:
                hudder.SendDamage(new Vector2(314, 582));
                break;
            case 23:
                hudder.SendDamage(new Vector2(55, 86));
                break;
            case 24:
                hudder.SendDamage(new Vector2(134, 249));
                break;
            case 25:
                hudder.SendDamage(new Vector2(179, 332));
                break;
            case 26:
                hudder.SendDamage(new Vector2(34, 71));
                break;
            case 27:
                hudder.SendDamage(new Vector2(175, 325));
                break;
            case 28:
                // At (457, 852), this is the largest pair in the table.
                hudder.SendDamage(new Vector2(457, 852));
                break;
            case 29:
                hudder.SendDamage(new Vector2(164, 305));
                break;
            case 30:
                hudder.SendDamage(new Vector2(224, 352));
                break;
        }
    }
    /// <summary>
    /// PlayOneShot leaves the source's own clip unchanged and lets sounds overlap. i must be a
    /// valid index into sounds.
    /// </summary>
    public void PlaySound(int i)
    {
        sounder.PlayOneShot(sounds[i]);
    }
}
