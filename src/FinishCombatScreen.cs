/*
 * Shows the end-of-combat result screen for each kind of combat, applies rewards or losses to
 * Stats, and sets returnLevel, the scene that Finish later transitions to. Awake picks the default
 * return scene from GameManager.convGoTo and sets the carry cap. Each Win or Lose method activates
 * a screen, plays a sound and may change returnLevel. Finish or FinishFinale is then called to
 * leave. Lose also drops a pending market job and a pending conversation target, and sends play
 * back to the Road.
 */
using UnityEngine;
using System.Collections.Generic;

public class FinishCombatScreen : MonoBehaviour {
	public string returnLevel;
	public LevelManager.ScavengedItems Scavenged;
	public GameObject loseTutorialScreen;
	public GameObject scavengeWinScreen;
	public SpriteText scavengeWinText;
	public GameObject scavengeLoseScreen;
	public SpriteText scavengeLoseText;
	public GameObject shootoutWinScreen;
	public GameObject shootoutLoseScreen;
	public GameObject defendPositionWinScreen;
	public GameObject defendPositionLoseScreen;
	public GameObject defendCarLoseScreen;
	public GameObject deerLoseScreen;
	public GameObject travelWinScreen;
	public GameObject graveyardWinScreen;
	public GameObject octoWinScreen;
	public GameObject lastChanceWinScreen1;
	public GameObject lastChanceWinScreen2;
	public GameObject finaleWinScreen;
	public GameObject chaseLoseScreen;
	public SpriteText chaseLoseText;
	public GameObject hitAndRunWinScreen;
	public GameObject hitAndRunLoseScreen;
	public AudioClip winSound;
	public AudioClip loseSound;
	/// <summary>
	/// This list and amounts are parallel lists filled by LoseChase: one resource and its negative
	/// taken amount at each index.
	/// </summary>
	private List<eResource> resources;
	private List<int> amounts;
	/// <summary>
	/// The food carry cap in oz: 250, or 350 with the Carry Capacity+ tech.
	/// </summary>
	private int max = 250;
	private void Awake()
	{
		// A non-empty convGoTo other than "Done" returns to PointOfInterest. "Done", empty or null
		// return to the Road.
		if(!string.IsNullOrEmpty(GameManager.convGoTo)){
			if(GameManager.convGoTo != "Done"){
				this.returnLevel = "PointOfInterest";
			}else{
				this.returnLevel = "Road";
			}
		}else{
			this.returnLevel = "Road";
		}
		if(CombatTraining.Instance.FindCombatTech("Carry Capacity+").bOn){
			this.max += 100;
		}
	}
	public void WinScavenge( LevelManager.ScavengedItems inScavenged ){
		this.Scavenged = inScavenged;
		this.scavengeWinScreen.SetActive(true);
		// The achievement uses the food found before the cap. With a cap of 250, finding 500 oz or
		// more earns it.
		if(this.Scavenged.scavengedFood >= (this.max * 2)){
			CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_Overstocked);
		}
		// For example, finding 400 oz with a cap of 250 reports 400 found but only 250 carried
		// back.
		if(this.Scavenged.scavengedFood > this.max){
			this.scavengeWinText.Text = ((("You found " + this.Scavenged.scavengedFood) + " oz. of food while scavenging. But you were only able to carry ") + this.max) + " oz. back.";
		}else{
			this.scavengeWinText.Text = ("You found " + this.Scavenged.scavengedFood) + " oz. of food while scavenging.";
		}
		// The chain picks one extra line for whichever of money, scrap and medkits are above zero,
		// checking three-item and two-item combinations before single items. Items at zero are
		// left out, and if all are zero no extra line is added.
		if((((this.Scavenged.scavengedMoney > 0) && (this.Scavenged.scavengedScrap > 0)) && (this.Scavenged.scavengedMedkits > 0))){
			SpriteText label = this.scavengeWinText;
			label.Text = string.Concat(new object[]{
				label.Text,
				"\n\nYou also found ",
				this.Scavenged.scavengedMoney,
				" dollars\n& ",
				this.Scavenged.scavengedScrap,
				" scrap & ",
				this.Scavenged.scavengedMedkits,
				" medkits."
			});
		}else if(((this.Scavenged.scavengedMoney > 0) && (this.Scavenged.scavengedScrap > 0))){
			SpriteText label = this.scavengeWinText;
			label.Text = string.Concat(new object[]{
				label.Text,
				"\n\nYou also found ",
				this.Scavenged.scavengedMoney,
				" dollars\n& ",
				this.Scavenged.scavengedScrap,
				" scrap."
			});
		}else if(((this.Scavenged.scavengedMoney > 0) && (this.Scavenged.scavengedMedkits > 0))){
			SpriteText label = this.scavengeWinText;
			label.Text = string.Concat(new object[]{
				label.Text,
				"\n\nYou also found ",
				this.Scavenged.scavengedMoney,
				" dollars\n& ",
				this.Scavenged.scavengedMedkits,
				" medkits."
			});
		}else if(((this.Scavenged.scavengedScrap > 0) && (this.Scavenged.scavengedMedkits > 0))){
			SpriteText label = this.scavengeWinText;
			label.Text = string.Concat(new object[]{
				label.Text,
				"\n\nYou also found ",
				this.Scavenged.scavengedScrap,
				" scrap\n& ",
				this.Scavenged.scavengedMedkits,
				" medkits."
			});
		}else if(this.Scavenged.scavengedMoney > 0){
			SpriteText label = this.scavengeWinText;
			label.Text += (("\n\nYou also found " + this.Scavenged.scavengedMoney) + " dollars.");
		}else if(this.Scavenged.scavengedScrap > 0){
			SpriteText label = this.scavengeWinText;
			label.Text += (("\n\nYou also found " + this.Scavenged.scavengedScrap) + " scrap.");
		}else if(this.Scavenged.scavengedMedkits > 0){
			SpriteText label = this.scavengeWinText;
			label.Text += (("\n\nYou also found " + this.Scavenged.scavengedMedkits) + " medkits.");
		}
		AudioManager.Instance.PlaySoundEffect(this.winSound);
		// Food given is the smaller of the cap and the amount found; money, scrap and medkits are
		// given in full.
		Stats.GiveResource(eResource.Food, Mathf.Min(this.max, this.Scavenged.scavengedFood), false);
		Stats.GiveResource(eResource.Money, this.Scavenged.scavengedMoney, false);
		Stats.GiveResource(eResource.Scrap, this.Scavenged.scavengedScrap, false);
		Stats.GiveResource(eResource.Medkit, this.Scavenged.scavengedMedkits, false);
		// The skull counters record the same capped food. Medkits have no counter.
		SkullInfo.Instance.Increment(eSkull.Scavenge_Food, Mathf.Min(this.max, this.Scavenged.scavengedFood), false);
		SkullInfo.Instance.Increment(eSkull.Scavenge_Money, this.Scavenged.scavengedMoney, false);
		SkullInfo.Instance.Increment(eSkull.Scavenge_Scrap, this.Scavenged.scavengedScrap, false);
		SkullInfo.Instance.Save(false);
		Stats.Save(true, true);
	}
	public void LoseScavenge( LevelManager.ScavengedItems inScavenged ){
		this.Scavenged = inScavenged;
		// Losing keeps half of everything. Food is also capped, money and scrap round down through
		// the int cast, and medkits round up. For example, 300 food, 5 money and 3 medkits become
		// 150, 2 and 2.
		this.Scavenged.scavengedFood = (int)Mathf.Min((float)this.max, (float)this.Scavenged.scavengedFood / 2f);
		this.Scavenged.scavengedMoney = (int)((float)this.Scavenged.scavengedMoney / 2f);
		this.Scavenged.scavengedScrap = (int)((float)this.Scavenged.scavengedScrap / 2f);
		this.Scavenged.scavengedMedkits = (int)Mathf.Ceil((float)this.Scavenged.scavengedMedkits / 2f);
		this.scavengeLoseScreen.SetActive(true);
		if(this.Scavenged.scavengedFood >= (this.max * 2)){
			CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_Overstocked);
		}
		string text = string.Empty;
		// The attacker named in the text depends on the combat type. A boss bear is renamed "a
		// monster" when Stats.Halloween is set.
		switch(LevelManager.getInstance().CombatType){
		case LevelManager.CombatTypeOverride.Combat_BossBear:
			text = "a zombie bear";
			break;
		case LevelManager.CombatTypeOverride.Combat_BossDogs:
			text = "zombie dogs";
			break;
		case LevelManager.CombatTypeOverride.Combat_BossUFO:
			text = "something strange";
			break;
		default:
			text = "a zombie";
			break;
		}
		if(((LevelManager.getInstance().CombatType == LevelManager.CombatTypeOverride.Combat_BossBear) && Stats.Halloween)){
			text = "a monster";
		}
		// The text reports the halved amounts, which are also the amounts given below.
		this.scavengeLoseText.Text = ((("You were attacked by " + text) + " while scavenging and have been injured. You manage to carry back ") + this.Scavenged.scavengedFood) + " oz. of food.";
		if((((this.Scavenged.scavengedMoney > 0) && (this.Scavenged.scavengedScrap > 0)) && (this.Scavenged.scavengedMedkits > 0))){
			SpriteText label = this.scavengeLoseText;
			label.Text = string.Concat(new object[]{
				label.Text,
				"\n\nYou also managed to keep ",
				this.Scavenged.scavengedMoney,
				" dollars\n& ",
				this.Scavenged.scavengedScrap,
				" scrap & ",
				this.Scavenged.scavengedMedkits,
				" medkits."
			});
		}else if(((this.Scavenged.scavengedMoney > 0) && (this.Scavenged.scavengedScrap > 0))){
			SpriteText label = this.scavengeLoseText;
			label.Text = string.Concat(new object[]{
				label.Text,
				"\n\nYou also managed to keep ",
				this.Scavenged.scavengedMoney,
				" dollars\n& ",
				this.Scavenged.scavengedScrap,
				" scrap."
			});
		}else if(((this.Scavenged.scavengedMoney > 0) && (this.Scavenged.scavengedMedkits > 0))){
			SpriteText label = this.scavengeLoseText;
			label.Text = string.Concat(new object[]{
				label.Text,
				"\n\nYou also managed to keep ",
				this.Scavenged.scavengedMoney,
				" dollars\n& ",
				this.Scavenged.scavengedMedkits,
				" medkits."
			});
		}else if(((this.Scavenged.scavengedScrap > 0) && (this.Scavenged.scavengedMedkits > 0))){
			SpriteText label = this.scavengeLoseText;
			label.Text = string.Concat(new object[]{
				label.Text,
				"\n\nYou also managed to keep ",
				this.Scavenged.scavengedScrap,
				" scrap\n& ",
				this.Scavenged.scavengedMedkits,
				" medkits."
			});
		}else if(this.Scavenged.scavengedMoney > 0){
			SpriteText label = this.scavengeLoseText;
			label.Text += (("\n\nYou also managed to keep " + this.Scavenged.scavengedMoney) + " dollars.");
		}else if(this.Scavenged.scavengedScrap > 0){
			SpriteText label = this.scavengeLoseText;
			label.Text += (("\n\nYou also managed to keep " + this.Scavenged.scavengedScrap) + " scrap.");
		}else if(this.Scavenged.scavengedMedkits > 0){
			SpriteText label = this.scavengeLoseText;
			label.Text += (("\n\nYou also managed to keep " + this.Scavenged.scavengedMedkits) + " medkits.");
		}
		AudioManager.Instance.PlaySoundEffect(this.loseSound);
		// These calls pass true as the last argument, where WinScavenge passes false.
		Stats.GiveResource(eResource.Food, this.Scavenged.scavengedFood, true);
		Stats.GiveResource(eResource.Money, this.Scavenged.scavengedMoney, true);
		Stats.GiveResource(eResource.Scrap, this.Scavenged.scavengedScrap, true);
		Stats.GiveResource(eResource.Medkit, this.Scavenged.scavengedMedkits, true);
		SkullInfo.Instance.Increment(eSkull.Scavenge_Food, this.Scavenged.scavengedFood, true);
		SkullInfo.Instance.Increment(eSkull.Scavenge_Money, this.Scavenged.scavengedMoney, true);
		SkullInfo.Instance.Increment(eSkull.Scavenge_Scrap, this.Scavenged.scavengedScrap, true);
		Stats.Save(true, true);
	}
	public void WinShootout(){
		this.shootoutWinScreen.SetActive(true);
		this.Win();
	}
	public void LoseShootout(){
		this.shootoutLoseScreen.SetActive(true);
		this.Lose();
	}
	public void WinDefendPosition(){
		this.defendPositionWinScreen.SetActive(true);
		this.Win();
	}
	public void LoseDefendCar(){
		this.defendCarLoseScreen.SetActive(true);
		this.Lose();
	}
	public void LoseDefendPosition(){
		this.defendPositionLoseScreen.SetActive(true);
		this.Lose();
	}
	public void WinTravel(){
		this.travelWinScreen.SetActive(true);
		this.Win();
	}
	public void WinGraveyard(){
		this.graveyardWinScreen.SetActive(true);
		this.Win();
	}
	public void LoseTravel(){
		this.defendPositionLoseScreen.SetActive(true);
		this.Lose();
	}
	public void WinFinale(){
		this.finaleWinScreen.SetActive(true);
		this.Win();
		// Endless-expansion owners on a difficulty above 1 return early. The landmark is not
		// recorded, and returnLevel stays as Awake set it. Everyone else records the landmark and
		// goes to GameOver.
		if(Stats.bOwnsEndlessExpansion && Stats.Difficulty > 1){
			return;
		}
		Stats.VisitedLandmarks.Add((int)Stats.CurrentDestination.landmarkID);
		this.returnLevel = "GameOver";
	}
	public void LoseFinale(){
		// This plays the lose sound directly instead of calling Lose, so the market job and
		// convGoTo are left as they are.
		AudioManager.Instance.PlaySoundEffect(this.loseSound);
		this.returnLevel = "GameOver";
		Stats.players[0].Kill();
	}
	public void WinOcto(){
		Stats.VisitedLandmarks.Add((int)Stats.CurrentDestination.landmarkID);
		this.octoWinScreen.SetActive(true);
		this.Win();
		this.returnLevel = "GameOver";
	}
	public void WinLastChance(){
		Stats.VisitedLandmarks.Add((int)Stats.CurrentDestination.landmarkID);
		this.lastChanceWinScreen1.SetActive(true);
		this.Win();
		this.returnLevel = "GameOver";
		// After this win the first player is left at 1 health and passed out.
		Stats.players[0].health = 1;
		Stats.players[0].condition = eCondition.PassedOut;
	}
	public void LastChance2(){
		// This replaces the first last-chance screen with the second.
		this.lastChanceWinScreen1.SetActive(false);
		this.lastChanceWinScreen2.SetActive(true);
	}
	public void LoseTutorial(){
		this.loseTutorialScreen.SetActive(true);
		AudioManager.Instance.PlaySoundEffect(this.loseSound);
		// The tutorial flags are reset and the screen returns to the Title instead of the Road.
		Stats.bTutorial = false;
		Stats.TutorialState = 0;
		this.returnLevel = "Title";
	}
	public void WinDeer(){
		this.defendPositionWinScreen.SetActive(true);
		this.Win();
	}
	public void LoseDeer(){
		this.deerLoseScreen.SetActive(true);
		this.Lose();
	}
	public void WinChase(){
		this.defendPositionWinScreen.SetActive(true);
		this.Win();
	}
	/// <summary>
	/// Bandits take three different random resources, each a rolled amount up to what is held.
	/// </summary>
	public void LoseChase(){
		this.chaseLoseScreen.SetActive(true);
		this.resources = new List<eResource>();
		this.amounts = new List<int>();
		this.resources.Add(Stats.GetRandomResource());
		this.resources.Add(Stats.GetRandomResource());
		this.resources.Add(Stats.GetRandomResource());
		// The three resources must be distinct before their amounts are rolled.
		this.CheckDuplicates();
		// Amounts are stored as negatives, so passing them to GiveResource removes resources.
		this.amounts.Add(-Stats.GetResourceAmount(this.resources[0], 1f));
		this.amounts.Add(-Stats.GetResourceAmount(this.resources[1], 1f));
		this.amounts.Add(-Stats.GetResourceAmount(this.resources[2], 1f));
		for(int i = 0; i < this.resources.Count; i++){
			// No more than is held can be taken.
			this.amounts[i] = -Mathf.Min(Stats.GetResource(this.resources[i]), -this.amounts[i]);
			Stats.GiveResource(this.resources[i], this.amounts[i], true);
		}
		string text = "You get overrun by the bandits. They rob you of the following:";
		for(int j = 0; j < this.resources.Count; j++){
			// Lists each resource that was taken, with the amount taken.
			if(this.amounts[j] < 0){
				text = string.Concat(new object[]{
					text,
					"\n",
					-this.amounts[j],
					" ",
					Stats.GetResourceString(this.resources[j], (float)this.amounts[j])
				});
			}
		}
		this.chaseLoseText.Text = text;
		this.Lose();
	}
	public void WinHitAndRun(){
		this.hitAndRunWinScreen.SetActive(true);
		this.Win();
	}
	public void LoseHitAndRun(){
		this.hitAndRunLoseScreen.SetActive(true);
		this.Lose();
	}
	public void Finish(){
		RadiationDripManager.RecycleAll();
		GameManager.Transition(this.returnLevel);
	}
	/// <summary>
	/// Final Cut owners on a difficulty above 1 go on to the Octo combat instead of leaving.
	/// Everyone else ends at GameOver.
	/// </summary>
	public void FinishFinale(){
		if(Stats.bOwnsFinalCut && Stats.Difficulty > 1){
			Stats.LaunchCombat(Stats.CombatTemplate.OctoTemplate(), true);
		}else{
			this.returnLevel = "GameOver";
			this.Finish();
		}
	}
	public void Win(){
		AudioManager.Instance.PlaySoundEffect(this.winSound);
	}
	public void Lose(){
		AudioManager.Instance.PlaySoundEffect(this.loseSound);
		// A pending market job is cancelled by resetting its resource to Random and its amount to
		// 0, then saving.
		if(Market.JobResource != eResource.Random){
			Market.JobResource = eResource.Random;
			Market.JobAmount = 0;
			Market.Save(true);
		}
		// A pending conversation is abandoned, which overrides the PointOfInterest return that
		// Awake may have set.
		if(!string.IsNullOrEmpty(GameManager.convGoTo)){
			GameManager.convGoTo = string.Empty;
			this.returnLevel = "Road";
		}
	}
	/// <summary>
	/// Rescans every ordered pair of entries until no two are equal. On a match the later-compared
	/// entry is rerolled, and i and j are set to 99 to leave both loops. The while then starts a
	/// fresh scan because bFoundDuplicate is true. It ends only after GetRandomResource has
	/// produced distinct values for every entry.
	/// </summary>
	public void CheckDuplicates(){
		bool bFoundDuplicate = true;
		while(bFoundDuplicate){
			bFoundDuplicate = false;
			for(int i = 0; i < this.resources.Count; i++){
				for(int j = 0; j < this.resources.Count; j++){
					if(i != j){
						if(this.resources[i] == this.resources[j]){
							bFoundDuplicate = true;
							this.resources[j] = Stats.GetRandomResource();
							i = 99;
							j = 99;
						}
					}
				}
			}
		}
	}
}
