/*
 * Each frame, moves the object toward the mouse's world position scaled by influencePercent, then
 * clamps its local x and z between min and max.
 */
using UnityEngine;

public class ThreeDeeMouse : MonoBehaviour 
{	
	public Vector3 offset;
	public Vector3 min, max;
	public float influencePercent;

	void Update () 
	{
		Vector2 newPos = GameManager.MainCamera.ScreenToWorldPoint(Input.mousePosition);
		newPos *= influencePercent;
		// The point's world y is used as z, so the object moves on the x–z plane and keeps its
		// current height.
		transform.position = new Vector3(newPos.x + offset.x, transform.position.y, newPos.y + offset.z);
		transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x, min.x, max.x), transform.localPosition.y,
			Mathf.Clamp(transform.localPosition.z, min.z, max.z));
	}
}
