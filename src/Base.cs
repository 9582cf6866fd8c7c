/*
 * Whenever this animator state is entered, it clears the HUD's fighting flag and resets the Attack
 * parameter to 0.
 */
using UnityEngine;

public class Base : StateMachineBehaviour {

    HudManager hudder;

    void Awake()
    {
        hudder = GameObject.Find("GameHud").GetComponent<HudManager>();
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        hudder.fighting = false;
        animator.SetInteger("Attack",0);
    }
}
