/*
 * Picks one of the first three sprites at random for the background; int Range(0,3) never returns
 * 3.
 */
using UnityEngine;

public class SetBackground : MonoBehaviour
{
	public SpriteRenderer render;
	public Sprite[] sprites;
	
	void Start () 
	{
		render.sprite = sprites[Random.Range(0,3)];
	}
}
