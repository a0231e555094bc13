/*
 * Holds the text fields and frame for one achievement popup, releases them on destroy, and removes
 * its own GameObject when closed.
 */
using System;
using UnityEngine;

public class AchievementMenuPopup : MonoBehaviour {
	
	private void OnDestroy() {
		this.achievementName = null;
		this.description = null;
		this.author = null;
		this.frame = null;
	}
	
	public void Close() {
		UnityEngine.Object.Destroy(base.gameObject);
	}
	
	public SpriteText achievementName;
	
	public SpriteText description;
	
	public SpriteText author;
	
	public GameObject frame;
	
	public Vector3 sprPos;
}
