using UnityEngine;

public class IntroPanel : MonoBehaviour {

	public void Flee(){
		#if UNITY_WEBPLAYER
		if(!Application.isEditor) {
			Application.OpenURL("land.html");
		} else {
			Application.LoadLevel("Road");
		}
		#elif UNITY_STANDALONE
		#else
		Application.LoadLevel ("Credits");
		#endif
	}
	
	public void HitTheRoad(){
		GameManager.Transition("Road");
	}
	
	public void LoadInventory(){
		Stats.TutorialState = 14;
		Stats.Save(true, true);		
		GameManager.Transition("Inventory");
	}
	
	public void PutDown(){
		Stats.LaunchCombat(Stats.CombatTemplate.PutDownTemplate());
	}
}
