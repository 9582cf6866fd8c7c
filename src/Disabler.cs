/*
 * Has one method that deactivates the GameObject this component sits on.
 */
using UnityEngine;

public class Disabler : MonoBehaviour {

    public void SetDisable()
    {
        gameObject.SetActive(false);
    }
}
