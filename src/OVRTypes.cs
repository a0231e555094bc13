/*
 * Declares VR eye indices, Center at -1, and a position-orientation pose.
 */
using UnityEngine;

public enum OVREye
{
	Center = -1,
	Left = 0,
	Right = 1,
	Count = 2,
}

public struct OVRPose
{
	public Vector3 position;
	public Quaternion orientation;
}
