/*
 * Shows a grid of achievement buttons and a count of how many are unlocked. The first enable
 * builds the grid once. Every enable, including the first, asks the platform about each button's
 * achievement, toggles its frame and rewrites the earned total. Done hides the panel and, outside
 * the Title scene, brings the pause menu back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementPanel : MonoBehaviour {
	
	private void OnDestroy() {
		this.chevySprites = null;
		this.buttonChevy = null;
		this.chevyHolder = null;
		this.earned = null;
		this.cbList = null;
	}
	
	private void OnEnable() {
		// The grid is built only once per component; later enables reuse cbList and just refresh
		// the unlock state.
		if(!this.bInitialized) {
			this.cbList = new List<ChevyButton>();
			int index = 0;
			for(int i = 0; i < 4; i++) {
				for(int j = 0; j < 7; j++) {
					// There are four rows of seven cells, 141 units apart. For example, the cell
					// at row 3, column 6 lands at x = -423 + 6*141 = 423 and y = 210 - 3*141 =
					// -213.
					Vector3 position = new Vector3(this.startX + this.increment * j, this.startY - this.increment * i, -200f);
					GameObject buttonObject = (GameObject)UnityEngine.Object.Instantiate(this.buttonChevy, position, Quaternion.identity);
					ChevyButton chevyButton = buttonObject.GetComponent<ChevyButton>();
					chevyButton.chevyID = index;
					this.cbList.Add(chevyButton);
					GameObject spriteObject = (GameObject)UnityEngine.Object.Instantiate(this.chevySprites, position, Quaternion.identity);
					spriteObject.GetComponent<PackedSprite>().PlayAnim(0);
					spriteObject.GetComponent<PackedSprite>().SetCurFrame(Unlocks.Instance.List[index].frame);
					spriteObject.transform.parent = buttonObject.transform;
					buttonObject.transform.parent = this.chevyHolder.transform;
					index++;
				}
			}
			this.bInitialized = true;
		}
		// The total is rebuilt from zero on every enable, so it always matches the frames shown,
		// out of the 4*7 = 28 buttons.
		int earnedCount = 0;
		foreach(ChevyButton current in this.cbList) {
			OrganTrailAchievement achievement = CoreStuff.Instance.GetAchievement(Unlocks.Instance.List[current.chevyID].AchID);
			bool bUnlocked = Platform.IsAchievementUnlocked(achievement);
			current.frame.SetActive(bUnlocked);
			if(bUnlocked) {
				earnedCount++;
			}
		}
		this.earned.Text = "Earned: " + earnedCount + "/28";
	}
	
	public void Done() {
		GameManager.achievementPanel.SetActive(false);
		if(Application.loadedLevelName != "Title") {
			GameManager.pauseMenu.SetActive(true);
		}
	}
	
	public GameObject chevySprites;
	
	public GameObject buttonChevy;
	
	public GameObject chevyHolder;
	
	public SpriteText earned;
	
	private List<ChevyButton> cbList;
	
	private bool bInitialized;
	
	private float startX = -423f;
	
	private float startY = 210f;
	
	private float increment = 141f;
}
