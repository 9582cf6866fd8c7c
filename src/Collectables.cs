/*
 * Spawned pickups get a random push each time they are enabled, and a click reports them to the
 * HUD and hides them.
 */
using UnityEngine;

public class Collectables : MonoBehaviour {

    Rigidbody2D rigid;
    HudManager hudder;
    public bool health;

	// Use this for initialization
	void Awake () 
    {
        rigid = GetComponent<Rigidbody2D>();
        hudder = GameObject.Find("GameHud").GetComponent<HudManager>();
	}
	
	void OnEnable () 
    {
        // The x value lies between -50 and -100 and y is 100 to 199, so the push always goes left
        // and up.
        rigid.AddForce(new Vector2(Random.Range(-50, -100), Random.Range(100, 200)));
	}

    void OnMouseDown()
    {
        hudder.ClickedCollectables(transform.position, health);
        gameObject.SetActive(false);
    }
}
