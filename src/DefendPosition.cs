/*
 * Holds references for the first and second player positions and has no behaviour.
 */
using UnityEngine;

public class DefendPosition : MonoBehaviour
{
	public GameObject playerPos;
	public GameObject PlayerPos2;
}
