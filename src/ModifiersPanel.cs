/*
 * Shows the list of endless-mode modifiers as buttons and lets the player toggle each one on or
 * off, gated by skull count. Each button is bound by name to a PickModN method, and overlays mark
 * which modifiers are on. Selection works in two taps: the first shows a description, the second
 * on the same unlocked modifier flips it. Done saves the modifier list and picks the next panel by
 * whether the final cut is owned; Back resets the game state for a medium endless run.
 */
using UnityEngine;

public class ModifiersPanel : MonoBehaviour {
	
	public BetterPanelManager panelManager;
	public GameObject nextPanel;
	public GameObject nextFinalCutPanel;
	public GameObject lastPanel;
	public GameObject skullPanel;
	private int currentIndex = -1;
	public BTButton[] buttons;
	public PackedSprite[] overlays;
	public GameObject descBox;
	public SpriteText desc;

	void OnEnable(){
		int count = SkullInfo.Instance.GetSkullCount();
		
		// Loops over the modifier list, so buttons and overlays need at least that many entries;
		// only PickMod0 to PickMod9 exist, so at most ten can be bound.
		for(int i = 0; i < EndlessModifiers.Instance.List.Length; ++i){
			if(count >= EndlessModifiers.Instance.List[i].requiredBounties){
				buttons[i].GetComponentInChildren<SpriteText>().Color = Color.white;
			} else {
				buttons[i].GetComponentInChildren<SpriteText>().Color = Color.gray;
			}
		
			buttons[i].Text = EndlessModifiers.Instance.List[i].name;
			overlays[i].gameObject.SetActive(EndlessModifiers.Instance.List[i].bOn);
			buttons[i].scriptWithMethodToInvoke = this;
			buttons[i].methodToInvoke = "PickMod" + i;
		}
		
		// Reset to -1 so the first tap after opening only describes a modifier and never toggles
		// it.
		currentIndex = -1;
		descBox.SetActive(false);
	}
	
	public void PickMod0(){
		PickMod(0);	
	}
	
	public void PickMod1(){
		PickMod(1);	
	}
	
	public void PickMod2(){
		PickMod(2);	
	}
	
	public void PickMod3(){
		PickMod(3);	
	}
	
	public void PickMod4(){
		PickMod(4);	
	}
	
	public void PickMod5(){
		PickMod(5);	
	}
	
	public void PickMod6(){
		PickMod(6);	
	}
	
	public void PickMod7(){
		PickMod(7);	
	}
	
	public void PickMod8(){
		PickMod(8);	
	}
	
	public void PickMod9(){
		PickMod(9);	
	}
	
	public void PickMod(int i){
		int numKills = SkullInfo.Instance.GetSkullCount();
		descBox.SetActive(true);
		// A toggle needs a second tap on the same modifier and enough skulls; a locked modifier
		// keeps showing its lock text however often it is tapped.
		if(currentIndex == i && numKills >= EndlessModifiers.Instance.List[i].requiredBounties){
			if(EndlessModifiers.Instance.List[i].bOn == true){
				EndlessModifiers.Instance.List[i].bOn = false;
				overlays[i].gameObject.SetActive(false);
			} else {
				EndlessModifiers.Instance.List[i].bOn = true;
				overlays[i].gameObject.SetActive(true);
			}
		} else {
			currentIndex = i;
			if(numKills >= EndlessModifiers.Instance.List[i].requiredBounties){
				string modSign = string.Empty;
				// Only positive values get a "+"; a negative value carries its own minus. Example:
				// scoreMod 10 shows "Score +10%", -5 shows "Score -5%".
				if(EndlessModifiers.Instance.List[i].scoreMod > 0f){
					modSign = "+";	
				}
				
				desc.Text = EndlessModifiers.Instance.List[i].description + " Score " + modSign + EndlessModifiers.Instance.List[i].scoreMod + "%";
			} else {
				// Example: requiredBounties 8 with 3 skulls shows "Earn 5 more skulls".
				desc.Text = "LOCKED - Earn " + (EndlessModifiers.Instance.List[i].requiredBounties - numKills) + " more skulls to unlock this modifier.";
			}
		}
	}
	
	public void Back(){
		// Resets for a new game at medium difficulty and saves before turning endless mode on and
		// saving that flag separately.
		Stats.ResetForNewGame();
		Stats.SetDifficultyMedium();
		Stats.Save(true, true);
		Stats.Endless = true;
		Stats.SaveEndless(true);
		panelManager.BringIn(lastPanel);
	}
	
	public void Skull(){
		GameManager.skullPanel.SetActive(true);
	}
	
	public void Done(){
		EndlessModifiers.Instance.Save(true);
		if(Stats.bOwnsFinalCut){
			panelManager.BringIn(nextFinalCutPanel);
		} else {
			panelManager.BringIn(nextPanel);
		}
	}
}
