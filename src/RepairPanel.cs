/*
 * Runs the scrap repair minigame. UpdateStatus turns on the 1, 2, 4 and 8 scrap buttons according
 * to the scrap held. StartRepair spends the scrap, lays out that many goals and starts CountDown,
 * which slides one wrench at a time toward its goal and stops it on a tap. The coroutine then
 * grades how close each wrench stopped, builds combo labels and adds health. numWrenches drives
 * the layout, the speed range and RepairAmount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RepairPanel : MonoBehaviour
{
	public GameObject gameObj;
	public GameObject menuObj;
	public GameObject ComboTextPrefab;
	/// <summary>
	/// Holds the combo labels made during a game. CountDown sums all of them into the bonus, so
	/// DoneGame must empty the list before the next game.
	/// </summary>
	public List<GameObject> comboTexts;
	
	public UIButton use1Btn;
	public UIButton use2Btn;
	public UIButton use4Btn;
	public UIButton use8Btn;
	public UIButton backButton;
	
	public SpriteText chanceText;
	public SpriteText scrapNum;
	
	public HealthBars health;
	
	public Vector2 moveSpeed;
	
	// Minigame stuff
	public SpriteText gameText;
	public GameObject[] goals;
	public GameObject[] wrenches;
	private int numWrenches;
	public PackedSprite wrench;

	
	public SpriteText scoreText;
	public SpriteText gradeText;
	public SpriteText resultText;
	public GameObject doneGameButton;
	
	public AudioClip goodSound;
	public AudioClip badSound;
	public AudioClip repairingSound;
	public AudioClip tickSound;
	public AudioClip goSound;
	public AudioClip tapSound;
	public AudioClip missSound;
	
	private float[] lastNum;
	private int index = 0;
	private float repairDelay = 3;
	private float percent = 0;
	private float startRepair = 0;
	
	private float messageDelay = 2;
	private float startMessage = 0;
	bool waitingOnTimePopup = false;
	
	private void Awake()
	{
		lastNum = new float[4];
	}
	
	private void OnEnable()
	{
		gameObj.SetActive(false);
		menuObj.SetActive(true);
		UpdateStatus();
	}
	
	public void UpdateStatus()
	{
		chanceText.Text = string.Empty;
		health.StartCarBlink(RepairAmount());
		use1Btn.controlIsEnabled = false;
		use2Btn.controlIsEnabled = false;
		use4Btn.controlIsEnabled = false;
		use8Btn.controlIsEnabled = false;
		
		// Full health is checked before scrap. With no scrap, every button stays disabled from the
		// lines above.
		if(Stats.CarHealth >= 100)
		{
			FullHealth();
		}
		else if(Stats.Scrap > 0)
		{
			health.StartCarBlink(RepairAmount());
			use1Btn.controlIsEnabled = Stats.Scrap >= 1;
			use2Btn.controlIsEnabled = Stats.Scrap >= 2;
			use4Btn.controlIsEnabled = Stats.Scrap >= 4;
			use8Btn.controlIsEnabled = Stats.Scrap >= 8; 
		}
		else if(Stats.Scrap <= 0)
		{
			NoScrap();
		}
		
		scrapNum.Text = "You have " + Stats.Scrap + " scrap.";
	}
	
	public void NoScrap()
	{
		health.StopCarBlink();
		chanceText.Text = "No Scrap";
	}
	public void FullHealth()
	{
		health.StopCarBlink();
		chanceText.Text = "Car Fully Repaired";
	}
	
	public void StartRepair1()
	{
		StartRepair (1);
	}
	public void StartRepair2()
	{
		StartRepair (2);
	}
	public void StartRepair4()	{
		StartRepair (4);
	}
	public void StartRepair8()
	{
		StartRepair (8);
	}
	/// <summary>
	/// Scrap is taken up front, before the game has any score.
	/// </summary>
	public void StartRepair(int scrap) 
	{
		Stats.GiveResource (eResource.Scrap, -scrap, true);
		numWrenches = scrap;
		gameObj.SetActive (true);
		menuObj.SetActive (false);
		scoreText.Text = string.Empty;
		gradeText.Text = string.Empty;
		resultText.Text = string.Empty;
		doneGameButton.SetActive(false);
		
		// Every wrench goes back to x = -390, the left start. The loops here index 8 goals and 8
		// wrenches.
		for (int i = 0; i < 8; i++) {
			wrenches[i].transform.position = new Vector3(-390, wrenches[i].transform.position.y, wrenches[i].transform.position.z);
		}
		// Active goals form one unbroken, roughly centred run: index 3 for 1 wrench, 3–4 for 2,
		// 2–5 for 4, and all of them for 8. Only the first wrench of the run is shown before the
		// countdown.
		switch(numWrenches)
		{
			case 1:
				for (int i = 0; i < 8; i++) {
					goals[i].SetActive(i == 3);
					wrenches[i].SetActive(i == 3);
				}
				break;
			case 2:
				for (int i = 0; i < 8; i++) {
					goals[i].SetActive(i >= 3 && i <= 4);
					wrenches[i].SetActive(i == 3);
				}
				break;
			case 4:
				for (int i = 0; i < 8; i++) {
					goals[i].SetActive(i >= 2 && i <= 5);
					wrenches[i].SetActive(i == 2);
				}
				break;
			case 8:
				for (int i = 0; i < 8; i++) {
					goals[i].SetActive(true);
					wrenches[i].SetActive(i == 0);
				}
				break;
		}
		StartCoroutine(CountDown());
	}
	
	public void EndMessage()
	{
		health.StartCarBlink(RepairAmount());
		if(Stats.CarHealth >= 100)
		{
			FullHealth();
		}
		else if(Stats.Scrap <= 0)
		{
			NoScrap();
		}
		startMessage = 0;
	}
	
	private void Update()
	{
		if(startMessage != 0 && messageDelay + startMessage < GameManager.GameTime)
		{
			EndMessage();
		}
	}
	
	public IEnumerator CountDown()
	{
		gameText.Text = "Ready?";
		yield return new WaitForSeconds(1);
		AudioManager.Instance.PlaySoundEffect(tickSound);
		gameText.Text = "3...";
		yield return new WaitForSeconds(1);
		AudioManager.Instance.PlaySoundEffect(tickSound);
		gameText.Text = "2...";
		yield return new WaitForSeconds(1);
		AudioManager.Instance.PlaySoundEffect(tickSound);
		gameText.Text = "1...";
		yield return new WaitForSeconds(1);
		AudioManager.Instance.PlaySoundEffect(goSound);
		gameText.Text = string.Empty;
		
		
		// The lower speed bound rises by 300 for 2 wrenches and 150 for 4; 1 and 8 wrenches add
		// nothing.
		float diffMod = 0;
		switch(numWrenches)
		{
			case 2:
				diffMod = 300;
				break;
			case 4:
				diffMod = 150;
				break;
			case 8:
				diffMod = 0;
				break;
		}
		// Each active goal is played in order. Its wrench moves right at a random speed until it
		// passes x = 100 or a tap or button press stops it.
		for (int i = 0; i < goals.Length; i++)
		{
			if(goals[i].activeSelf)
			{
				wrenches[i].SetActive(true);
				bool bTapped = false;
				float speed = UnityEngine.Random.Range(moveSpeed.x + diffMod, moveSpeed.y);
				while (wrenches[i].transform.position.x < 100 && !bTapped)
				{
					wrenches[i].transform.Translate(Vector3.right * speed * Time.deltaTime);
					TouchPhaseEnum phase;
		            TouchManager.GetTouchPhase(0, out phase);
					if (phase == TouchPhaseEnum.BEGAN || ControllerProfiles.getInstance().GetAnyButtonDown(0) || ControllerProfiles.getInstance().GetAnyButtonDown(1))
					{
						// The 14-unit check only chooses between the tap and miss sounds; the
						// score comes from the distance measured below.
						if(Mathf.Abs(goals[i].transform.position.x - wrenches[i].transform.position.x) < 14)
						{
							AudioManager.Instance.PlaySoundEffect(tapSound);
						}
						else
							{AudioManager.Instance.PlaySoundEffect(missSound);}
						wrench.PlayAnim(0);
						wrench.SetCurFrame(1);
						bTapped = true;
					}
					yield return null;
				}
				// A wrench that ran past the end is hidden but keeps its position, so it later
				// scores as a miss.
				if(wrenches[i].transform.position.x >= 100)
				{
					wrenches[i].SetActive(false);
				}
			}
		}
		
		float grade = 0;
		int combo = 0;
		scoreText.Text = string.Empty;
		// Each active goal adds its share of 1/numWrenches, scaled by 1, 0.75, 0.5, 0.25 or 0 for
		// distances up to 5, 10, 15, 20 or beyond. The first three grades extend the combo; the
		// other two reset it. With 4 wrenches scoring PERFECT, GREAT, OKAY and MISS: 0.25 + 0.1875
		// + 0.125 + 0 = 0.5625.
		for (int i = 0; i < goals.Length; i++)
		{
			if(goals[i].activeSelf)
			{
				float distance = Mathf.Abs(goals[i].transform.position.x - wrenches[i].transform.position.x);
				if(distance <= 5)
				{
					scoreText.Text += "PERFECT\n";
					grade += (1f / numWrenches) * 1.00f;
					combo++;
				}
				else if(distance <= 10)
				{
					scoreText.Text += "GREAT\n";
					grade += (1f / numWrenches) * 0.75f;
					combo++;
				}
				else if(distance <= 15)
				{
					scoreText.Text += "OKAY\n";
					grade += (1f / numWrenches) * 0.50f;
					combo++;
				}
				else if(distance <= 20)
				{
					scoreText.Text += "NEAR MISS\n";
					grade += (1f / numWrenches) * 0.25f;
					combo = 0;
				}
				else
				{
					scoreText.Text += "MISS\n";
					grade += (1f / numWrenches) * 0.00f;
					combo = 0;
				}
				
				// A second hit in a row creates a label that spans from the previous goal, which
				// is always active because active goals are contiguous. Each further hit stretches
				// the newest label and raises its count.
				if(combo == 2) 
				{
					GameObject go = (GameObject) Instantiate(ComboTextPrefab);
					comboTexts.Add(go);
					go.transform.parent = gameObj.transform;
					go.GetComponent<ComboText>().firstY = goals[i - 1].transform.position.y;
					go.GetComponent<ComboText>().lastY = goals[i].transform.position.y;
					go.GetComponent<ComboText>().combo = 2;
				}
				else if(combo > 2)
				{
					comboTexts[comboTexts.Count-1].GetComponent<ComboText>().lastY = goals[i].transform.position.y;
					comboTexts[comboTexts.Count-1].GetComponent<ComboText>().combo = combo;
				}
				
				yield return new WaitForSeconds(0.2f);
			}
			else
			{
				// Inactive rows still add a line, so score lines stay aligned with goal rows.
				scoreText.Text += "\n";
			}
		}
		gradeText.Text = "Grade - ";
		yield return new WaitForSeconds(0.5f);
		// Each share is a power of two, so a perfect run sums to exactly 1 and keeps grade 1. Any
		// lower result is replaced by its letter's fixed multiplier; for example, 0.5625 gives C
		// and 0.65.
		if(grade == 1)	
		{
			if(numWrenches > 4)
				{gradeText.Text += "AAA";}
			else
				{gradeText.Text += "A";}
		}
		else if(grade >= 0.9f)	
		{
			if(numWrenches > 2)
				{gradeText.Text += "AA";}
			else
				{gradeText.Text += "A";}
			grade = 0.95f;
		}
		else if(grade >= 0.8f)	
		{
			gradeText.Text += "A";
			grade = 0.90f;
		}
		else if(grade >= 0.6f)	
		{
			gradeText.Text += "B";
			grade = 0.80f;
		}
		else if(grade >= 0.4f)	
		{
			gradeText.Text += "C";
			grade = 0.65f;
		}
		else if(grade >= 0.2f)	
		{
			gradeText.Text += "D";
			grade = 0.50f;
		}
		else		
		{
			gradeText.Text += "F";
			grade = 0;
		}
		yield return new WaitForSeconds(0.5f);
		combo = 0;
		// The bonus is the sum of every label's count, so the example's three hits in a row give
		// 3. With 4 wrenches and no Toolchest the repair is (int)(0.65 * 15) = 9, plus 3, for 12
		// health.
		foreach(GameObject c in comboTexts)
		{
			combo += c.GetComponent<ComboText>().combo;
		}
		resultText.Text = "You repaired for " + (int)(grade * RepairAmount()) + (combo > 0 ? ("+" + combo) : (string.Empty));
		health.StopCarBlink();
		Stats.CarHealth += (int)(grade * RepairAmount()) + combo;
		health.UpdateHealthDisplay();
		doneGameButton.SetActive(true);
	}

	/// <summary>
	/// Requests a one-unit Trade time popup, destroys every combo label so the next bonus starts
	/// from zero, and returns to the menu.
	/// </summary>
	public void DoneGame()
	{
		GameManager.TimePopup (1, eTimeChange.Trade);
		while(comboTexts.Count > 0)
		{
			Destroy(comboTexts[0]);
			comboTexts.RemoveAt(0);
		}
		gameObj.SetActive (false);
		menuObj.SetActive (true);
		UpdateStatus();
	}

	/// <summary>
	/// Gives the health for a full grade by wrench count: 2, 4 and 8 give 10, 15 and 20, plus 5, 7
	/// and 10 with a Toolchest. Any other count, including 1, leaves 0. Before a game, the blink
	/// preview uses the count from the last game.
	/// </summary>
	public int RepairAmount()
	{
		int amount = 0;
		switch(numWrenches)
		{
			case 2:
				amount = 10;
				break;
			case 4:
				amount = 15;
				break;
			case 8:
				amount = 20;
				break;
		}
		if (Stats.BackCarPart != null && Stats.BackCarPart.name == "Toolchest") {
			switch(numWrenches)
			{
				case 2:
					amount += 5;
					break;
				case 4:
					amount += 7;
					break;
				case 8:
					amount += 10;
					break;
			}
		}
		return amount;
	}
}
