/*
 * Switches to the scene named "3Shop" when LoadLevel is called.
 */
using UnityEngine;

public class Comix : MonoBehaviour {

    public void LoadLevel()
    {
        Application.LoadLevel("3Shop");
    }
}
