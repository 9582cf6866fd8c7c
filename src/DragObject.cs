/*
 * Holds a start position, a start parent and a skill number as public data, with no behavior.
 */
using UnityEngine;

public class DragObject : MonoBehaviour {

	public Vector2 firstPosition;
	public int skillNumber;
	public Transform firstParent;
}
