/*
 * Each frame aligns the object with the camera's view direction, then adds a fixed Euler offset.
 */
using UnityEngine;

public class Mapping2D : MonoBehaviour 
{
	public Camera 	camera;
	public Vector3	rotate;
	
	private void Update () 
	{
	   	transform.rotation 	   = Quaternion.LookRotation(camera.transform.forward);
		transform.eulerAngles += rotate;
	}
}
