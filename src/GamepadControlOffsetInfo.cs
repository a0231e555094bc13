/*
 * Stores an x and y offset, both zero by default, on a game object.
 */
using UnityEngine;

public class GamepadControlOffsetInfo : MonoBehaviour {

	public float xOffset = 0f;
	public float yOffset = 0f;
	
}
