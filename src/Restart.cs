/*
 * Destroys every other GameObject in the scene. Then, only when the loaded scene is named Restart,
 * it transitions to the Title scene.
 */
using System;
using UnityEngine;

public class Restart : MonoBehaviour {
	
	private void Start() {
		GameObject[] sceneObjects = (GameObject[])UnityEngine.Object.FindSceneObjectsOfType(typeof(GameObject));
		for(int i = 0; i < sceneObjects.Length; i++) {
			GameObject sceneObject = sceneObjects[i];
			if(sceneObject != base.gameObject) {
				UnityEngine.Object.Destroy(sceneObject);
			}
		}
		if(Application.loadedLevelName == "Restart") {
			GameManager.Transition("Title");
		}
	}
}
