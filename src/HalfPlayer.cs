/*
 * Ends the game through LevelManager.GameOver(false) as soon as a HalfZombie enters this object's
 * trigger.
 */
using UnityEngine;

public class HalfPlayer : MonoBehaviour {
	public void OnTriggerEnter( Collider other ){
		if((other.GetComponent<HalfZombie>())){
			LevelManager.GameOver(false);
		}
	}
}
