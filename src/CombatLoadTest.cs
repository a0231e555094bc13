/*
 * Sets ammo to 100 on start, then loads the Combat scene.
 */
using UnityEngine;

public class CombatLoadTest : MonoBehaviour 
{
	void Start() 
	{
		Stats.Ammo = 100;
		Application.LoadLevel( "Combat" );
	}
}
