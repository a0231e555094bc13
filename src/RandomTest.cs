/*
 * Shows a live tally of random draws together with the screen's world-space size as on-screen
 * text. Awake records the top-right screen corner in world units once. Each frame, Update draws
 * nine numbers into ten buckets and rebuilds the whole text from that header, the current corner
 * values and every bucket count.
 */
using System;
using UnityEngine;

public class RandomTEst : MonoBehaviour {
	
	private void OnDestroy() {
		this.text = null;
	}

	private void Awake() {
		Vector3 vector = GameManager.MainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
		this.startString = "ScreenToWorldPoint " + vector + "\n";
		// Doubling the corner's coordinates gives the full width and height when the camera is
		// centred on the origin; for example, a corner at (8, 5) gives (16, 10).
		this.startString += "ScreenWorldSize " + new Vector2(vector.x * 2f, vector.y * 2f) + "\n";
		if(Screen.width < Screen.height) {
			vector  = GameManager.MainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
		}
		this.startString += "ScreenWorldSize " + new Vector2(vector.x * 2f, vector.y * 2f) + "\n";
	}
	
	private void Start() {
		this.text = base.GetComponent<SpriteText>();
		this.nums = new int[this.total];
	}
	
	private void Update() {
		// Integer Range excludes the upper bound, so each draw lands in a bucket from 0 to total -
		// 1, which is 0 to 9.
		this.nums[UnityEngine.Random.Range(0, this.total)]++;
		this.nums[UnityEngine.Random.Range(0, this.total)]++;
		this.nums[UnityEngine.Random.Range(0, this.total)]++;
		this.nums[UnityEngine.Random.Range(0, this.total)]++;
		this.nums[UnityEngine.Random.Range(0, this.total)]++;
		this.nums[UnityEngine.Random.Range(0, this.total)]++;
		this.nums[UnityEngine.Random.Range(0, this.total)]++;
		this.nums[UnityEngine.Random.Range(0, this.total)]++;
		this.nums[UnityEngine.Random.Range(0, this.total)]++;
		// The text is reset to the Awake header every frame, so the counts are appended fresh
		// rather than piling up.
		this.text.Text = this.startString;
		Vector3 vector = GameManager.MainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
		this.text.Text = this.text.Text + "ScreenToWorldPoint " + vector + "\n";
		this.text.Text = this.text.Text + "ScreenWorldSize " + new Vector2(vector.x * 2f, vector.y * 2f) + "\n";
		for(int i = 0; i < this.total; i++) {
			this.text.Text = string.Concat(
				new object[] {
					this.text.Text, 
					i, 
					": ", 
					this.nums[i], 
					"\n"
				}
			);
		}
	}
	private SpriteText text;
	
	private int[] nums;
	
	private int total = 10;
	
	private string startString;
}
