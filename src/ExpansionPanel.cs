/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class ExpansionPanel : MonoBehaviour
{
	void Start()
	{ 
	}

	void Update()
	{
	}
}
