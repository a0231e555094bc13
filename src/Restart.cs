using System;
using UnityEngine;

/// <summary>
/// Clears every scene object except this one; inside the "Restart" scene it then goes to the title.
/// </summary>
public class Restart : MonoBehaviour {
	
	private void Start() {
		GameObject[] array = (GameObject[])UnityEngine.Object.FindSceneObjectsOfType(typeof(GameObject));
		for(int i = 0; i < array.Length; i++) {
			GameObject gameObject = array[i];
			if(gameObject != base.gameObject) {
				UnityEngine.Object.Destroy(gameObject);
			}
		}
		if(Application.loadedLevelName == "Restart") {
			GameManager.Transition("Title");
		}
	}
}
