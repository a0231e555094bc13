/*
 * Runs the scrolling credits scene: Start fills the name lists and pairs each with a spawn
 * interval, and FixedUpdate walks a three-state machine through them one list at a time. For each
 * list the title is placed, names are spawned as zombies at random non-overlapping heights, and
 * the next list begins once no zombie colliders remain. The active colliders and a pool of
 * inactive zombies are shared with the spawned zombies, which report back through AddToList,
 * RemoveCollider and AddKill. A player-driven car moves toward a target set by the mouse or the
 * vertical axis. The fast-forward factor scales spawn timing, title speed, car speed and the
 * background scroll.
 */
using UnityEngine;
using System.Collections.Generic;

public class Credits : MonoBehaviour {
	
	/// <summary>
	/// Acts as a multiplier: spawn intervals are divided by it, title and car speeds are multiplied
	/// by it, and Start applies it to both scrolling backgrounds. FastForward only toggles between
	/// 1 and 2, so any other value set here is never changed by the button.
	/// </summary>
	public float FF = 2;//fastforward in the credits
	//Initialization
	private eCreditState state = eCreditState.Start;
	/// <summary>
	/// Parallel to spawnRates and indexed by index; it holds the same list objects the fields point
	/// to, so it must be filled after every list has been built.
	/// </summary>
	List<string>[] lists;
	/// <summary>
	/// Seconds between spawns for the matching list at FF 1; at FF 2 a rate of 2 becomes one spawn
	/// per second.
	/// </summary>
	float[] spawnRates;
	/// <summary>
	/// Current position in lists; once it equals lists.Length the end title is shown and the return
	/// countdown runs.
	/// </summary>
	int index=0;

	/// <summary>
	/// Pool of deactivated zombies; SpawnZombie takes from the front before instantiating a new
	/// one.
	/// </summary>
	List<CreditsZombie> ZombieList;
	
	public List<string> JalmeRo;
	public List<string> Artists;
	public List<string> Sound;
	public List<string> AdditionalProgramming;
	public List<string> AdditionalWritting;
	public List<string> AdditionalArt;
	public List<string> Designers;
	public List<string> ConsultantDesigners;
	public List<string> SpecialThanks;
	public List<string> Kickstarters;
	
	
	public SpriteText creditTitle;
	/// <summary>
	/// Set by MoveCredits and cleared by SetCreditTitle; while true the title keeps sliding right
	/// even past x = 0.
	/// </summary>
	bool bMoveCredit = false;
	
	public GameObject killObject;
	public SpriteText countText;
	/// <summary>
	/// Incremented only by AddKill; the counter object stays hidden until the first kill.
	/// </summary>
	public int killCount;
	
	/// <summary>
	/// Game time of the last successful spawn; a failed placement returns before this is updated,
	/// so the next fixed step tries again at once.
	/// </summary>
	private float lastSpawn;
	
	
	public UIButton skipButton;
	public UIStateToggleBtn ffButton;
	public ScrollingBackground bg;
	public ScrollingBackground road;
	
	/// <summary>
	/// Boxes of zombies currently on screen; new zombies are placed so they do not intersect any of
	/// these, and an empty list is the signal that the current credit group has finished.
	/// </summary>
	List<BoxCollider> colliders;
	public List<BoxCollider> Colliders{ get { return colliders; } }
	
	public GameObject creditsZombie; //zombie spawned to display what's on credits
	GameObject currentZombie;
	
	Vector3 textCollision;
	
	public int yTop = 120;		//top part of the screen (in pixels) that text will be put into
	public int yBottom = -350;	//bottom part of the screen (in pixels) that text will be put into
	public int x;
	
	public PackedSprite car;
	/// <summary>
	/// Destination of the car in its parent's local space; the vertical axis shifts it even when
	/// the car is not moving.
	/// </summary>
	public Vector3 moveTarget;
	/// <summary>
	/// Set by Move and cleared on arrival; while false the car stays put whatever moveTarget holds.
	/// </summary>
	public bool bMoving =false;
	
	/// <summary>
	/// Maximum distance per fixed step, multiplied by FF, so the car's speed follows the fixed step
	/// rate rather than deltaTime.
	/// </summary>
	private float moveSpeed = 1;
	int controlFix = -1;//something to fix the button being held down on the last screen
	
	/// <summary>
	/// Seconds to wait after "THE END" appears before returning to the title scene; it does not
	/// scale with FF.
	/// </summary>
	private float endCountdown = 9f;
	
	void Start() {
		state = eCreditState.Start;
		
		lastSpawn = GameManager.GameTime;
		
		// The kill counter stays hidden until AddKill shows it.
		killObject.gameObject.SetActive(false);
		// Applies the starting FF once; later changes go through FastForward, which rescales by
		// the same ratio.
		bg.speed *=FF;
		road.speed *=FF;
		
		// Kickstarters, ConsultantDesigners and Designers are replaced below by Kickstarters1,
		// Kickstarters50b and Kickstarters500, so these empty lists are only placeholders.
		ZombieList = new List<CreditsZombie>();
		Kickstarters = new List<string>();
		ConsultantDesigners= new List<string>();
		Designers= new List<string>();
		
		colliders = new List<BoxCollider>();
		
		// With a world width of 1024 this is -512; titles and zombies are centred on this x.
		x = (int)(-GameManager.ScreenWorldSize.x/2); //starting x position of the credit zombies
		// Order matters: Kickstarters1 creates the list the next kickstarter methods append to,
		// and Kickstarters50b creates the list Kickstarters100 appends to.
		PopulateCredits();
		Kickstarters1 ();
		Kickstarters10 ();
		Kickstarters20 ();
		Kickstarters35();
		Kickstarters50a ();
		Kickstarters50b ();
		Kickstarters100();
		Kickstarters150();
		Kickstarters250();
		Kickstarters500();
		
		//determines the order of the credits, hardcoded because there's no reason to 
		//change the order
		
		//grab all the credit lists
		lists = new List<string>[10];
		// Each slot i pairs lists[i] with spawnRates[i]; SetCreditTitle uses the same i for its
		// heading, so the three must stay in step.
		spawnRates = new float[10];
		lists[0] = JalmeRo;
		spawnRates[0] = 2;
		lists[1] = Artists;
		spawnRates[1] = 2;
		lists[2] = Sound;
		spawnRates[2] = 2;
		lists[3] = AdditionalProgramming;
		spawnRates[3] = 2;
		lists[4] = AdditionalWritting;
		spawnRates[4] = 2;
		lists[5] = AdditionalArt;
		spawnRates[5] = 2;
		lists[6] = Designers;
		spawnRates[6] = 2;
		lists[7] = ConsultantDesigners;
		spawnRates[7] = 1.5f;
		lists[8] = SpecialThanks;
		spawnRates[8] = 1.25f;
		// The later groups use shorter intervals; at the default FF of 2 the last group spawns
		// every 0.5 seconds.
		lists[9]=Kickstarters;
		spawnRates[9] = 1;
	}
	
	// Update is called once per frame
	void Update() {
		// controlFix starts at -1, so bMoving is forced off for the first seven frames (values -1
		// through 5) before this stops running.
		if(controlFix<=5){
			bMoving = false;
			controlFix++;
		}
		
		// The controller's Start button leaves the credits at any time, just like the skip button.
		if(ControllerProfiles.getInstance().GetButtonDown(0,GamepadUtil.GamepadButton.Start)){
			Skip();	
		}
		
	}
	
	void FixedUpdate() {
		
		// Keyboard or controller input nudges the target up or down; in mouse-only play only Move
		// sets it.
		if(!Stats.MouseOnly){
			float speed = 0;
			if( Input.GetAxis("Vertical") > 0)
			{
				speed = 1;
			}
			else if( Input.GetAxis("Vertical") < 0)
			{
				speed = -1;	
			}
			// About 250 units per second, so at a fixed step of 0.02 s each step shifts the target
			// by 5 units.
			speed = speed*250*Time.deltaTime;
			moveTarget = new Vector3(
				moveTarget.x,
				moveTarget.y+speed,
				moveTarget.z);
			
		}
		// Steps toward the target and stops once close enough; Move is what starts this.
		if (bMoving) {
			Vector3 carPos = car.transform.localPosition;
			// The step is a fixed distance per call (1 × FF by default), not scaled by time.
			car.transform.localPosition = Vector3.MoveTowards(carPos, moveTarget, moveSpeed*FF);
			// Compares the position from before this step; with moveSpeed 1 and FF 2 it stops once
			// that distance is within the square root of 2, about 1.41 units.
			if ((carPos - moveTarget).sqrMagnitude <= (moveSpeed * moveSpeed)*FF) {
				bMoving = false;
			}
		}
		
		//move the credit title if needed
		
		if(creditTitle.transform.position.x< 0 || bMoveCredit){
			// Slides right at 200 × FF units per second; a title placed left of zero slides in by
			// itself and halts at x = 0 unless MoveCredits has been called.
			Vector3 creditPos = creditTitle.transform.position;
			creditTitle.transform.position = new Vector3(creditPos.x+200*Time.deltaTime*FF, creditPos.y, creditPos.z);
		}
		
		
		//credit logic
		
		
		
		
		if(state == eCreditState.Start){
			// Shows the heading for the current list before any of its names spawn.
			SetCreditTitle(index);	
			state = eCreditState.Spawning;
		}else if(state == eCreditState.Spawning){
			//move, spawn	
			if(lists[index].Count>0){
				// Names are removed only when placed, so this branch repeats until the list is
				// empty.
				SpawnZombie(spawnRates[index]/FF,lists[index]);
			}else{
				// The list is empty, but its zombies may still be on screen; Finishing waits for
				// them.
				state = eCreditState.Finishing;
			}
		}else if(state==eCreditState.Finishing){
			//wait for the last zombies to leave, then go to the next list
			if(index == lists.Length){//last frame
				// Inside FixedUpdate Unity's Time.deltaTime gives the fixed step, so this counts
				// down nine seconds of game time.
				endCountdown -= Time.deltaTime;
				if(endCountdown<=0){
					//go back to title!
					GameManager.StartOver();
					// Same exit as Skip: reset the game state, then load the title scene.
					GameManager.Transition("Title");
				}
				
			}else if(Colliders.Count == 0 && index != lists.Length){
				//go to next
				index++;
				// After the last list index reaches lists.Length; that index shows "THE END"
				// through SetCreditTitle's default case and leaves the state at Finishing for the
				// countdown branch.
				if(index !=  lists.Length){
					state = eCreditState.Start;
				}else{
					// Called with 10, which has no case and falls to the default heading.
					SetCreditTitle(index);	
				}
			}
		}		
		
		
	}
	
	/// <summary>
	/// Picks the heading for list id, centres it on x and parks it there until the slide in
	/// FixedUpdate moves it.
	/// </summary>
	public void SetCreditTitle(int id){
		switch(id){
			
		case 0:
			creditTitle.Text = "JalmeRo";
			break;
		case 1:
			creditTitle.Text = "Artists";
			break;
		case 2:
			creditTitle.Text = "Audio";
			break;
		case 3:
			creditTitle.Text = "Additional Programming";
			break;
		case 4:
			creditTitle.Text = "Additional Writing";
			break;
		case 5:
			creditTitle.Text = "Additional Art";
			break;
		case 6:
			creditTitle.Text = "Designers";
			
			break;
		case 7:
			creditTitle.Text = "Consultant Designers";
			break;
		case 8:
			creditTitle.Text = "Special Thanks";
			// The on-screen skip button is shown from the Special Thanks group on, and only when
			// not playing with a gamepad.
			if(ControllerProfiles.getInstance().ControllerType != ControlType.Controller){
				skipButton.gameObject.SetActive(true);
			}
			break;
		case 9:
			creditTitle.Text = "Kickstarters";
			break;
		default:
			//last one
			creditTitle.Text = "THE END";
			break;
		}
		Vector3 creditTitlePos = creditTitle.transform.position;;
		// Centres the text on x by subtracting half its estimated width: with characterSize 20,
		// "Audio" is 100 wide, so at x = -512 the title starts at -562.
		creditTitle.transform.position = new Vector3(x-  creditTitle.characterSize*creditTitle.Text.Length/2, creditTitlePos.y, creditTitlePos.z);
		bMoveCredit = false;
	}
	
	public void MoveCredits(){
		// Lets the title keep sliding off to the right after it reaches x = 0.
		bMoveCredit = true;	
	}
	
	//functions to be called from buttons
	public void Skip(){
		//lets not move forward, lets go back
		GameManager.StartOver();
		// Skips straight to the title scene without waiting for the remaining lists.
		GameManager.Transition("Title");
	}
	
	public void FastForward(){
		// Toggles between normal and double speed, halving or doubling the backgrounds so their
		// scroll stays in step with FF.
		if(FF == 1){
			FF = 2;
			bg.speed *= 2;
			road.speed *= 2;
		}else if(FF ==2){
			FF = 1;	
			bg.speed *= 0.5f;
			road.speed *= 0.5f;
		}
	}
	
	
	/// <summary>
	/// Shows the kill counter on the first kill, then increments it and updates its text.
	/// </summary>
	public void AddKill(){
		if(!killObject.activeInHierarchy){
			killObject.gameObject.SetActive(true);
		}
		killCount++;
		countText.Text = killCount.ToString();
		
	}
	
	/// <summary>
	/// Spawns at most one zombie per call, and only once spawnRate seconds have passed; the name
	/// comes from a random position in names and is removed only when placement succeeds.
	/// </summary>
	public void SpawnZombie(float spawnRate, List<string> names){
		if(GameManager.GameTime > lastSpawn + spawnRate && names.Count>0 ){
			//get the credit to spawn
			int nameIndex = Random.Range(0,names.Count);
			//set the name of it, whether instantiate or use from a list
			if(ZombieList.Count>0){
				// Reuses the oldest pooled zombie, which AddToList left inactive and far off
				// screen.
				currentZombie = ZombieList[0].gameObject;
				ZombieList.RemoveAt(0);
				currentZombie.SetActive(true);
			}else{
				// New zombies start far off screen so they are not seen before Init and placement.
				currentZombie = (GameObject)Instantiate(creditsZombie,new Vector3(-99990,99990,99990),Quaternion.identity); 
			}
			// Init gives back the text's box, whose size sets the horizontal offset and the
			// overlap test below.
			BoxCollider textCollider = currentZombie.GetComponent<CreditsZombie>().Init(names[nameIndex]);
			 
			
			// Tries up to 30 random heights; this collider is not in Colliders yet, so it never
			// tests against itself.
			bool newLocation = true;
			int tries = 30;
			while(newLocation){
				//random-ish location
				//move zombie a few times to see if it works
				currentZombie.transform.position = new Vector3(x- textCollider.size.x/2, Random.Range(yBottom,yTop), 0);
				
				// Assume the spot is free until a box on screen is found to intersect it.
				newLocation =false;
				// Any single overlap is enough to reject this height and try another.
				foreach(BoxCollider collides in Colliders){
					if(collides.bounds.Intersects(textCollider.bounds)){
						newLocation = true;
						break;	
					}
				}
				 
				// After 30 failed heights the zombie goes back to the pool and the name stays in
				// the list for a later call.
				tries--;
				//if tried a lot, just move off screen
				if(tries <= 0){
					// Deactivates the zombie, returns it to the pool and drops its collider.
					AddToList(currentZombie.GetComponent<CreditsZombie>());
					newLocation = false;
					return;
				}
				 
			}
			// Reached only after a free spot was found; the failure path returns above.
			if(currentZombie.active){//if successfully found a place
				Colliders.Add(textCollider);
				currentZombie.GetComponent<CreditsZombie>().StartMoving(this);
				// Removes the name so the Spawning state can see the list run out.
				names.RemoveAt(nameIndex);//that name is done!
				// Marks the group's final zombie when the list has just been emptied.
				if(names.Count == 0){
					currentZombie.GetComponent<CreditsZombie>().LastZombie();
				}
			}
			// Resets the timer only after a spawn, so the next one waits the full interval.
			lastSpawn = GameManager.GameTime;
		}
		
	}
	
	/// <summary>
	/// Returns a zombie to the pool and puts it back in its spawn-ready state; SpawnZombie also
	/// calls it when placement fails.
	/// </summary>
	public void AddToList(CreditsZombie zombie){
		ZombieList.Add(zombie);
		zombie.gameObject.SetActive(false);
		// Removing its box frees that screen space and lets Colliders reach zero so Finishing can
		// move to the next list.
		RemoveCollider(zombie.textCollider);
		//reset the text color
		zombie.spriteText.Color = Color.white;
		// Same off-screen position SpawnZombie uses for new instances.
		zombie.transform.position = new Vector3(-99990,99990,99990);
		zombie.bLastZombie = false;
		
	}

	
	/// <summary>
	/// Finishing only moves to the next list once every box has been removed through here or
	/// AddToList.
	/// </summary>
	public void RemoveCollider(BoxCollider Collider){
		Colliders.Remove(Collider);	
	}
	
	/// <summary>
	/// Sets a new car target from the mouse and starts the movement in FixedUpdate.
	/// </summary>
	public void Move() {
		
		bMoving = true;
		// Converts the cursor from screen pixels to world space; only its y is kept.
		moveTarget = GameManager.MainCamera.ScreenToWorldPoint(Input.mousePosition);
		// Clamps y to the credit band with margins: with yBottom -350 and yTop 120, the target
		// lies between -330 and 200.
		float moveLimit = Mathf.Min(Mathf.Max(moveTarget.y, yBottom+20),yTop+80);
		// The car keeps its current x and z and moves only vertically.
		moveTarget = new Vector3(car.transform.localPosition.x, moveLimit, car.transform.localPosition.z);
		
	}
	
	/// <summary>
	/// The states FixedUpdate cycles through for each list: title, then spawning, then waiting for
	/// the screen to clear.
	/// </summary>
	enum eCreditState {
		Start,
		Spawning,
		Finishing,
	}
	
	/// <summary>
	/// Replaces any inspector-set values for these seven lists; the designer, consultant and
	/// kickstarter lists are built by the kickstarter methods instead.
	/// </summary>
	public void PopulateCredits(){
		// Each list is consumed as names spawn, so these lists end up empty when the credits
		// finish.
		JalmeRo = new List<string>();
		JalmeRo.Add("Orrin Vaskell");
		JalmeRo.Add("Tobin Harrowgate");

		Artists = new List<string>();
		Artists.Add("Ilsa Corbreck");
		Artists.Add("Fennick Dorsley");

		Sound = new List<string>();
		Sound.Add("Garrow Tinmouth");
		
		AdditionalProgramming = new List<string>();
		AdditionalProgramming.Add("Halden Pruett");

		AdditionalWritting = new List<string>();
		AdditionalWritting.Add("Lorne Quistley");
		
	
		AdditionalArt = new List<string>();
		AdditionalArt.Add("Maelis Wardrop");
		AdditionalArt.Add("Joren Ashbury");

		// Spawn order is random within a list, so the order of these entries does not decide their
		// order on screen.
		SpecialThanks = new List<string>();
		SpecialThanks.Add("Nerys Calloway");
		SpecialThanks.Add("Tamsin Blackwood");
		SpecialThanks.Add("Ulric Penhallow");
		SpecialThanks.Add("The Lantern Club");
		SpecialThanks.Add("Reddit");
		SpecialThanks.Add("Me dear olde Mum");
		SpecialThanks.Add("Kestrel Works");
		SpecialThanks.Add("Emrys Holloway");
		SpecialThanks.Add("The Learning Company");
		SpecialThanks.Add("Soren Matlock");
		SpecialThanks.Add("Wendel Oakridge");
		SpecialThanks.Add("Pella");
		SpecialThanks.Add("Quinlan");
		SpecialThanks.Add("Mom and dad");
		SpecialThanks.Add("Rovan");
		SpecialThanks.Add("Brisco Thane");
		SpecialThanks.Add("Brightmoor Studio");

	}
	
	/// <summary>
	/// Creates a new Kickstarters list, so it must run before the other kickstarter methods that
	/// append to it.
	/// </summary>
	public void Kickstarters1(){
		// Discards the placeholder list made in Start.
		Kickstarters = new List<string>();	
		Kickstarters.Add("HollowComet");
		Kickstarters.Add("Anton \"Brisket\" Velorac");
		Kickstarters.Add("Ferretkid");
		Kickstarters.Add("Arlo Pemberton");
		Kickstarters.Add("Cass Thornbury");
		Kickstarters.Add("Ivo Marchetti-Lowe");
		Kickstarters.Add("Odile Ferrand");
		Kickstarters.Add("Hal & Greta Bostwick");
		Kickstarters.Add("Leopold Grasmere");
		Kickstarters.Add("Gideon Lark");
		Kickstarters.Add("Milo Featherstone");
		Kickstarters.Add("Rufus Callender");
		Kickstarters.Add("Silas Wendover");
		Kickstarters.Add("Della Ormsby");
		Kickstarters.Add("Fiona O'Halloran");
		Kickstarters.Add("Badger");
		Kickstarters.Add("Anders Voll");
		Kickstarters.Add("Henrik Ribeira");
		Kickstarters.Add("Bjorn Haldane");
		Kickstarters.Add("Caleb Wintour");
		Kickstarters.Add("Quentin Alvar");
		Kickstarters.Add("Rafael Costa Limeira");
		Kickstarters.Add("Otto Brenkel");
		Kickstarters.Add("quillmoor.example");
		Kickstarters.Add("Emmett Loomis");
		Kickstarters.Add("Gravel Myths");
		Kickstarters.Add("Lucien Marchand");
		Kickstarters.Add("Dorian Hale Whitcombe");
		Kickstarters.Add("Walter Quince");
		Kickstarters.Add("Ravi (cap fancier) Dastur");
		Kickstarters.Add("Percy Langridge");
		Kickstarters.Add("Elias Norquist");
		Kickstarters.Add("Mei Tanaga");
		Kickstarters.Add("Angus Mcfarlow");
		Kickstarters.Add("Harriet \"Sprocket\" Vollmer");
		Kickstarters.Add("Tavi Brennock");
		Kickstarters.Add("QX42");
		Kickstarters.Add("Nils Arden \"Dusky\"");
		Kickstarters.Add("Lorenzo \"Pim\" Sala");
		Kickstarters.Add("Colin B. Harrow");
		Kickstarters.Add("Kai \"the thresher\" Moon");
		Kickstarters.Add("Dale Kowal-Brandt");
		Kickstarters.Add("Ro Fielding");
		Kickstarters.Add("Ambrose \"MrAmby\" Kettering");
		Kickstarters.Add("Hollis Grieve (Zoomer)");
		Kickstarters.Add("@PrairieDrifter");
		Kickstarters.Add("Desmond Arthur Pellow");
		Kickstarters.Add("Ned/Oscar");
		Kickstarters.Add("Miriam Louise Ocampo");
		Kickstarters.Add("Thaddeus Owen Crane");
		Kickstarters.Add("Victor Ray Dunlop");
		Kickstarters.Add("Stan Orlowe");
		Kickstarters.Add("Lyle Banfield");
		Kickstarters.Add("Pixelmonger");
		Kickstarters.Add("Owen Ferris Gale");
		Kickstarters.Add("Morton Q. Abernathy");
		Kickstarters.Add("Bertie \"Zarnak\" Calloran");
		Kickstarters.Add("Ezra Lindqvist");
		Kickstarters.Add("Felix K. Marrone");
		Kickstarters.Add("Barnaby Ashcombe");
		Kickstarters.Add("Piotr Emil Zawadowski");
		Kickstarters.Add("Drizzle");
		Kickstarters.Add("Harold Finch Merriam");
		Kickstarters.Add("The Fennec");
		Kickstarters.Add("Marlow Quinn Tavish PLX RB");
		Kickstarters.Add("Matej Kovačič");
		Kickstarters.Add("Joren Freakin\' Ashbury");
		Kickstarters.Add("@grumpleton");
		Kickstarters.Add("Beatrix Solano");
		Kickstarters.Add("Anselm Louis Roth");
	}
	/// <summary>
	/// Appends to the list made by Kickstarters1.
	/// </summary>
	public void Kickstarters10(){
		Kickstarters.Add("Rory Pennington");
		Kickstarters.Add("Casimir Wolnik");
		Kickstarters.Add("Newtling");
		Kickstarters.Add("Clint McAvoy");
		Kickstarters.Add("R Wynne");
		Kickstarters.Add("Ferris Bramhall");
		Kickstarters.Add("Jules Hawthorne");
		Kickstarters.Add("Benno Ashlock");
		Kickstarters.Add("Kit Danforth");
		Kickstarters.Add("Yvette Lam");
		Kickstarters.Add("Hopscotchery");
		Kickstarters.Add("Lyle Okafor c/o Brightwater Partners");
	}
	public void Kickstarters20(){
		Kickstarters.Add("Edmund Varga");
		Kickstarters.Add("Teddy \"Valorian Maximus\" Sowerby");
		Kickstarters.Add("Bram Oltean");
		Kickstarters.Add("Ilan Harcourt-Dray");
		Kickstarters.Add("Hugh Mallory");
		Kickstarters.Add("Lew \"Beatnik\" Corrado");
		Kickstarters.Add("Mathis Engel");
		Kickstarters.Add("AXEL INFINITE");
		Kickstarters.Add("Reid Kessler");
		Kickstarters.Add("Declan Mossop");
		Kickstarters.Add("RJ Vantreese");
		Kickstarters.Add("Neville Sharpe");
		Kickstarters.Add("Vance Obermeyer");
		Kickstarters.Add("Lloyd Francis Hebden");
		Kickstarters.Add("Abe Kornfeld");
		Kickstarters.Add("Sindre Aksel Moen");
		Kickstarters.Add("Marivelle");
		Kickstarters.Add("Angus Vermaak");
		Kickstarters.Add("Isaac Rothwell");
		Kickstarters.Add("Philippa Q");
		Kickstarters.Add("Grady Holcomb");
		Kickstarters.Add("Wes Ballantyne");
		Kickstarters.Add("vortilo");
		Kickstarters.Add("Cormac Tierney");
		Kickstarters.Add("Salvatore Ferrante");
		Kickstarters.Add("Gus Wendling");
		Kickstarters.Add("Ara Petrosyan");
		Kickstarters.Add("k+m");
		Kickstarters.Add("Uncle Pickles");
		Kickstarters.Add("Baron Quibbly");
		Kickstarters.Add("Ross D Fenwick");
		Kickstarters.Add("Luc Pelletier");
		Kickstarters.Add("Marcus Dell");
		Kickstarters.Add("Joaquin Salazar");
		Kickstarters.Add("Cryptgrannycon");
		Kickstarters.Add("Roland Abbiss");
		Kickstarters.Add("Garnet813");
		Kickstarters.Add("Judith Kornblum");
		Kickstarters.Add("Paige Whitfield");
		Kickstarters.Add("Carver M Marsh");
		Kickstarters.Add("Dex (Rook & Pawn Critiques)");
		Kickstarters.Add("Rupert Gaskin");
		Kickstarters.Add("Breezy Holt");
		Kickstarters.Add("Tall Hat Monty");
		Kickstarters.Add("Rolf Kask");
		Kickstarters.Add("Otis Brearley");
		Kickstarters.Add("Seb Kilbride");
		Kickstarters.Add("Enzo Baccaro");
		Kickstarters.Add("Lionel Moffat");
		Kickstarters.Add("Warren \"bytebug\" Mason");
		Kickstarters.Add("Irv Pollard");
		Kickstarters.Add("Rosa-Belle McTavish");
		Kickstarters.Add("Remy Fontaine");
		Kickstarters.Add("Colleen Baranyk");
		Kickstarters.Add("napqueen");
		Kickstarters.Add("Rocco Ligorio");
		Kickstarters.Add("Mateo Serra");
		Kickstarters.Add("Nora Bellini");
		Kickstarters.Add("Ginger Ferret");
		Kickstarters.Add("Garrett Lumley");
		Kickstarters.Add("Ada Merritt Pryce");
		Kickstarters.Add("Cyrus Dane");
		Kickstarters.Add("Lottie Kerr");
		Kickstarters.Add("Siobhan Keane");
		Kickstarters.Add("Lenny \"Boris\" Hatch");
		Kickstarters.Add("Wade Sherborne");
		Kickstarters.Add("Eleanor Mabry");
		Kickstarters.Add("Reuben (qorvix) Lasko");
		Kickstarters.Add("Clive Ramsden");
		Kickstarters.Add("Augustus Feld");
		Kickstarters.Add("Tessa Jo Wilde");
		Kickstarters.Add("Julian Brandt");
		Kickstarters.Add("Hank Merriweather");
		Kickstarters.Add("Gaston Lefort");
		Kickstarters.Add("Alasdair Pike");
		Kickstarters.Add("Toby Fenton");
		Kickstarters.Add("Levi Sandberg");
		Kickstarters.Add("Jarrod \"Friar\" Quayle");
		Kickstarters.Add("Rose Ellen Dorn");
		Kickstarters.Add("K Stuart Hollis");
		Kickstarters.Add("BRODERICK T HALLORAN");
		Kickstarters.Add("Cal P. Winslow III");
		Kickstarters.Add("Morvessa");
		Kickstarters.Add("@tidewaterjim");
		Kickstarters.Add("Frank Osgood");
		Kickstarters.Add("Wei Lun Tan");
		Kickstarters.Add("Abel Carstairs");
		Kickstarters.Add("Eben");
		Kickstarters.Add("Mel Garrick");
		Kickstarters.Add("Papatronic");
		Kickstarters.Add("\"brax\" Ted Plummer");
		Kickstarters.Add("Howard \"ShortRibs\" Thatcher");
		Kickstarters.Add("R3CYCLED");
		Kickstarters.Add("Wonky Sock");
		Kickstarters.Add("Ivor Blane");
		Kickstarters.Add("Fergus Mackintosh");
		Kickstarters.Add("Dietrich Vogel");
		Kickstarters.Add("Minho Park");
		Kickstarters.Add("Ansel \"Biscuit\" Fairlie");
		Kickstarters.Add("Annika Loh");
		Kickstarters.Add("Pippo Barlotti");
		Kickstarters.Add("zendrix");
		Kickstarters.Add("Walt Prince");
		Kickstarters.Add("Emrys Holloway");
		Kickstarters.Add("Trixie Fairbanks");
		Kickstarters.Add("nebulor");
		Kickstarters.Add("Emory Hadlock");
		Kickstarters.Add("Gio \"Saffron\" Bellamy");
		Kickstarters.Add("Dennis Orchard");
		Kickstarters.Add("Al & Bea Thurlow");
		Kickstarters.Add("Piet Novak");
		Kickstarters.Add("Flick Marden");
		Kickstarters.Add("Dwight Kimber");
		Kickstarters.Add("Kurt Ravenhill");
		Kickstarters.Add("Lars Eckhart");
		Kickstarters.Add("Teddy Lau");
		Kickstarters.Add("Russ Pettigrew");
		Kickstarters.Add("Fred \"Mega Fury\" Dunmore");
		Kickstarters.Add("Opal Dawn");
		Kickstarters.Add("Ansgar Lund");
		Kickstarters.Add("KipQ");
		Kickstarters.Add("Pierre-Luc \"Plu\" Gagnon");
		Kickstarters.Add("MrO'Quills");
		Kickstarters.Add("Dario Mendez");
		Kickstarters.Add("Ashby Trent");
		Kickstarters.Add("Lanky402");
		Kickstarters.Add("SPARKLERZONE");
		Kickstarters.Add("Vito Castellano");
		Kickstarters.Add("Boone Hatfield");
		Kickstarters.Add("Frederik Holm Lindegaard");
		Kickstarters.Add("Massimo Ferraro");
		Kickstarters.Add("Dougal Blackstock");
		Kickstarters.Add("Remi Lavoie");
		Kickstarters.Add("@daisyplume");
		Kickstarters.Add("Admiral Nubbin");
		Kickstarters.Add("Len Sokolik ( @lnsko )");
		Kickstarters.Add("PipWhistle");
		Kickstarters.Add("Zorvek");
		Kickstarters.Add("Crispin Howell-Pryce");
		Kickstarters.Add("Hiro Tanabe");
		Kickstarters.Add("Quincy Albright");
		Kickstarters.Add("Fraser McInnes");
		Kickstarters.Add("Clement J Ashworth");
		Kickstarters.Add("Neil & Hazel Brightman");
		Kickstarters.Add("R.T.Vossberg");
		Kickstarters.Add("Shane P Gilroy");
		Kickstarters.Add("Nikos Papadakis");
		Kickstarters.Add("Dae Han");
		Kickstarters.Add("Leona Kingsley");
		Kickstarters.Add("Wilbur Ashdown");
		Kickstarters.Add("Kelvin Ho");
		Kickstarters.Add("GrimSpectre");
		Kickstarters.Add("Avery Cobb");
		Kickstarters.Add("Lowell Brisbane");
		Kickstarters.Add("Arash Karimi");
		Kickstarters.Add("Obadiah Northcote");
		Kickstarters.Add("LuisMiguel T. Kessel");
		Kickstarters.Add("Reginald Stroud");
		Kickstarters.Add("Jed Cullen");
		Kickstarters.Add("Cornelius Q. Fotheringay IV, Barrister");
		Kickstarters.Add("Kip Wolcott");
		Kickstarters.Add("Evangeline Harte");
		Kickstarters.Add("Vikram Sethi");
		Kickstarters.Add("DeeKay");
		Kickstarters.Add("velkira");
		Kickstarters.Add("Brent Ulrich");
		Kickstarters.Add("Rasmus Bjerre Kjeldsen");
		Kickstarters.Add("Egon Falkenrath");
		Kickstarters.Add("Percival Ainsworth");
		Kickstarters.Add("Diego Ignacio Ferrer");
		Kickstarters.Add("Rowdy Frankie");
		Kickstarters.Add("Lulu");
		Kickstarters.Add("Gus MacLeod");
		Kickstarters.Add("Tobias Granger");
		Kickstarters.Add("Troy \"@tbrisk\" Brisk");
		Kickstarters.Add("Olvan");
		Kickstarters.Add("Maeve Dunleavy");
		Kickstarters.Add("Rex Pembroke");
		Kickstarters.Add("Dalton Crewe");
		Kickstarters.Add("Khalid Al Rashed");
		Kickstarters.Add("Ewan McBride");
		Kickstarters.Add("Clementine Rowe");
		Kickstarters.Add("Feistygal");
		Kickstarters.Add("Jonah R. Ellery");
		Kickstarters.Add("Magnus Pedersen");
		Kickstarters.Add("V. Kellerman");
		Kickstarters.Add("Roy Ashford");
		Kickstarters.Add("Sergio Lombardi");
		Kickstarters.Add("Bartholomew Wigglesby the Windy");
		Kickstarters.Add("Professor Oz");
		Kickstarters.Add("Hector L Rand");
		Kickstarters.Add("Indira Wijaya");
		Kickstarters.Add("Fitzwilliam Greer");
		Kickstarters.Add("RoY Bax");
		Kickstarters.Add("Stuart K Pemberly");
		Kickstarters.Add("Torvald Ekberg");
		Kickstarters.Add("Duncan Rhodes");
		Kickstarters.Add("Meiling Zhou");
		Kickstarters.Add("Amos R Steadman");
		Kickstarters.Add("Bernard Caskey");
		Kickstarters.Add("Plummy Paulie Marchese");
	}
	
	/// <summary>
	/// Appends more names; a name added twice to the same list is spawned twice.
	/// </summary>
	public void Kickstarters35(){
		Kickstarters.Add("Ulric Penhallow");
		Kickstarters.Add("Bryony Tate");
		Kickstarters.Add("Frankie Hollins");
		Kickstarters.Add("Ned Parmiter");
		Kickstarters.Add("Asa Pritchard");
		Kickstarters.Add("Rhys Kennaway");
		Kickstarters.Add("BlorpGlorpFolks");
		Kickstarters.Add("Gunther Rask");
		Kickstarters.Add("Lauritz Holmboe");
		Kickstarters.Add("Edgar Fenmore");
		Kickstarters.Add("Clifford \"Mister\" Hume");
		Kickstarters.Add("Jimbles");
		Kickstarters.Add("Stanislaw Wrona");
		Kickstarters.Add("Beau Tremaine");
		Kickstarters.Add("Reinhold Kasper");
		Kickstarters.Add("Carlo Benedetti");
		Kickstarters.Add("vim");
		Kickstarters.Add("Wen Goh");
		Kickstarters.Add("Delia Lynch Fletcher");
		Kickstarters.Add("Orvalith");
		Kickstarters.Add("Greer Abbott");
		Kickstarters.Add("Tito Navarro");
		Kickstarters.Add("mr. pickett");
		Kickstarters.Add("Gil Hanrahan");
		Kickstarters.Add("Vivienne Kowalczyk");
		Kickstarters.Add("@umlaut");
		Kickstarters.Add("Miles Dvorak");
		Kickstarters.Add("Cyril AKA Stuntm4n");
		Kickstarters.Add(	"Abner Lytle");
		Kickstarters.Add("M Reuter");
		Kickstarters.Add("Mitz");
		Kickstarters.Add("Hollie Brampton");
		Kickstarters.Add("tqmuvo");
		Kickstarters.Add("Ingrid Sauer");
		Kickstarters.Add("Kenton Wray");
		Kickstarters.Add("Lucius Penrose");
		Kickstarters.Add("Vern Clatworthy");
		Kickstarters.Add("Hamish Doyle");
		Kickstarters.Add("PJ Oldfield");
		Kickstarters.Add("Greta L Wainwright");
		Kickstarters.Add("Ethan Lim");
		Kickstarters.Add("Ivy Rutherford");
		Kickstarters.Add("Tiago Nunes");
		Kickstarters.Add("Arnold \"Swoop\" Heidtke");
		Kickstarters.Add("Morris Aldane");
		Kickstarters.Add("Gwendolyn Steele");
		Kickstarters.Add("Malik Overton");
		Kickstarters.Add("Augustin R Pettway");
		Kickstarters.Add("Bo Lindahl");
		Kickstarters.Add("Frederick D\'Arcy");
		Kickstarters.Add("Lorraine B. Russo");
		Kickstarters.Add("K Valdane");
		Kickstarters.Add("GusIsTall");
		Kickstarters.Add("Zeke Hallberg");
		Kickstarters.Add("Quang Le");
		Kickstarters.Add("SpookyToes");
		Kickstarters.Add("Ghoul Lane");
		Kickstarters.Add("M.J. Cobbold");
		Kickstarters.Add("Rodrigo Almanza");
		Kickstarters.Add("Lyndon Quarles");
		Kickstarters.Add("Margit E. Solberg");
		Kickstarters.Add("Lamont F Ridley");
		Kickstarters.Add("Saul Rosenthal");
		Kickstarters.Add("Lord Vexmoor");
		Kickstarters.Add("T Pazdera");
		Kickstarters.Add("Eastfork Valley Petrakis");
		Kickstarters.Add("Mr Okabe");
		Kickstarters.Add("Woody Carlisle");
		Kickstarters.Add("Wendell Prost");
		Kickstarters.Add("Lem");
		Kickstarters.Add("Odette Rawlins-Fay");
		Kickstarters.Add("Raymond Luca Verdi");
		Kickstarters.Add("kit3dot1");
		Kickstarters.Add("Vaclav Hrbek");
		Kickstarters.Add("Duc Pham");
		Kickstarters.Add("Harvey, Maude and Linus Tolliver");
		Kickstarters.Add("Ignatius Crowe");
		Kickstarters.Add("Marla & Dev Ashe-Galloway");
		Kickstarters.Add("Lin Qiao");
		Kickstarters.Add("Vic and Dottie Preston");
		Kickstarters.Add("Ophelia");
		Kickstarters.Add("Punkrock Eli");
		Kickstarters.Add("Brevillia");
		Kickstarters.Add("Roscoe Kimball");
		Kickstarters.Add("Jurgen Albrecht");
		Kickstarters.Add("Travis Nettles");
		Kickstarters.Add("Sture Lindgren");
		Kickstarters.Add("Leo Xu");
		Kickstarters.Add("Rosalind Pierce");
		Kickstarters.Add("Glen and Ruth Wenzel");
		Kickstarters.Add("Lanternfly Interactive");
		Kickstarters.Add("D Renwick");
		Kickstarters.Add("Carla Benvenuti");
		Kickstarters.Add("spindl77");
		Kickstarters.Add("miravoka");
		Kickstarters.Add("Grace Tsai");
		Kickstarters.Add("Nigel Cranston");
		Kickstarters.Add("ZELIKA");
		Kickstarters.Add("Lou \"Heads Will Roll\" Lawton");
		Kickstarters.Add("Jo Bramley");
		Kickstarters.Add("Joost van Dalen");
		Kickstarters.Add("Malgrim from House Juniper");
		Kickstarters.Add("Armando Teixeira");
		Kickstarters.Add("Luigi \"Sue-Kate-Vinny\" Petrucci");
		Kickstarters.Add("D.L. Marbury");
		Kickstarters.Add("Wyatt Treadwell");
		Kickstarters.Add("Glenn Ashmore");
		Kickstarters.Add("Ulrich Fenz");
		Kickstarters.Add("Homer, Fern, Noel and June Barstow");
		Kickstarters.Add("Everett Cole");
		Kickstarters.Add("Tristan Voss");
		Kickstarters.Add("Roddy Pascoe");
		Kickstarters.Add("Harborside Pixel Works");
		Kickstarters.Add("Barney Hulme");
		Kickstarters.Add("PK \"AlmightyWalrus\" Serrano");
		Kickstarters.Add("Cecil Marlowe");
		Kickstarters.Add("Irving Falk");
		Kickstarters.Add("Weston Pryor");
		Kickstarters.Add("Blaine K Aasgaard");
		Kickstarters.Add("Corbin Mayhew");
		Kickstarters.Add("Sheldon Ravelle");
		Kickstarters.Add("Nadia Forsythe");
		Kickstarters.Add("Barry Pondwell");
		Kickstarters.Add("KLHarwick");
		Kickstarters.Add("Tenzuru");
		Kickstarters.Add("Glyn Prothero");
	}
	
	/// <summary>
	/// Appends the last group of names to Kickstarters before the consultant designer list is
	/// built.
	/// </summary>
	public void Kickstarters50a(){
		Kickstarters.Add("Colby Megastrength");
		Kickstarters.Add("Bogdan Wasilewski");
		Kickstarters.Add("Preston Kohler");
		Kickstarters.Add("Ferdinand Auer");
		Kickstarters.Add("Jens Riedel");
		Kickstarters.Add("Ronan O\'Shea");
		Kickstarters.Add("Jerzy Pawlak");
		Kickstarters.Add("Elpulpo247");
		Kickstarters.Add("Annelise Tanner");
		Kickstarters.Add("Royce Fairburn");
		Kickstarters.Add("Elowen Ash");
		Kickstarters.Add("Clem Acorns");
		Kickstarters.Add("Hartley Boyce");
		Kickstarters.Add("Hal Flax");
		Kickstarters.Add("Archie Dunstan");
		Kickstarters.Add("Rolf & Astrid Hayward");
		Kickstarters.Add("Lonnie Kress");
		Kickstarters.Add("Mort Sash");
		Kickstarters.Add("q");
		Kickstarters.Add("Emery Whitlock");
		Kickstarters.Add("Jonas Malter");
		Kickstarters.Add("Darian Scholl");
		Kickstarters.Add("Pieter Voorhees");
		Kickstarters.Add("Boyd \"FrostyBit\" Adler");
		Kickstarters.Add("Kendrick Moss");
		Kickstarters.Add("Ludwig Brennecke");
		Kickstarters.Add("Lyman \"Duke BOZ\" Strand");
		Kickstarters.Add("QRTX");
		Kickstarters.Add("Ezekiel Ong");
		Kickstarters.Add("Stavros Kallis");
		Kickstarters.Add("Lucian Varnell");
		Kickstarters.Add("Dana P.");
		Kickstarters.Add("Salvio Ricci");
		Kickstarters.Add("qorvane");
		Kickstarters.Add("Montague Birkett");
		Kickstarters.Add("K Stuart Hollis");
	}

	/// <summary>
	/// Builds ConsultantDesigners, not Kickstarters, and must run before Kickstarters100, which
	/// appends to it.
	/// </summary>
	public void Kickstarters50b(){
		// Replaces the placeholder from Start.
		ConsultantDesigners = new List<string>();
		ConsultantDesigners.Add("Freddie Hargrove");
		ConsultantDesigners.Add("Curtis Ambler");
		ConsultantDesigners.Add("Fennick Dorsley");
		ConsultantDesigners.Add("Ramon T. Escobedo");
		ConsultantDesigners.Add("Pip Coronado");
		ConsultantDesigners.Add("L Cedric Rider");
		ConsultantDesigners.Add("Hank Tolbert");
		ConsultantDesigners.Add("Jasper Lindell");
		ConsultantDesigners.Add("Sterling Moffitt");
		ConsultantDesigners.Add("Edric Valmont");
	}
	
	/// <summary>
	/// Appends to ConsultantDesigners, which Kickstarters50b created.
	/// </summary>
	public void Kickstarters100(){
		ConsultantDesigners.Add("Kazimierz Sobczak");
		ConsultantDesigners.Add("Nerys Calloway");
		ConsultantDesigners.Add("Ollie Harwood");
		ConsultantDesigners.Add("crateofghouls.example");
		ConsultantDesigners.Add("Vaughn Pettibone");
		ConsultantDesigners.Add("Liam O\'Rourke");
		ConsultantDesigners.Add("Aled Morfydd");
		ConsultantDesigners.Add("Rowan Edward Carrick");
		ConsultantDesigners.Add("Benny 3-Fingers");
		ConsultantDesigners.Add("\"Sir\" Esteban Ortiz Galarza");
		ConsultantDesigners.Add("Gottfried Pfannkuch");
		ConsultantDesigners.Add("Leland Thicket");
		ConsultantDesigners.Add("Marisol & Ewart Kessinger");
		ConsultantDesigners.Add("Paloma Ferreira");
	}
	
	/// <summary>
	/// Back to appending to Kickstarters.
	/// </summary>
	public void Kickstarters150(){
		Kickstarters.Add("Sammy \"Grubhill\" Azoulay");
		Kickstarters.Add("Dermot Fyfe");
		Kickstarters.Add("Emre Kadir Yilmaz ");
		Kickstarters.Add("Gunnar Thorvaldsen");
		Kickstarters.Add("Oswin Rudd");
		Kickstarters.Add("Emberlight Interactive");
		Kickstarters.Add("Alonzo R Benavides");
	}
	
	/// <summary>
	/// Appends the final names to Kickstarters.
	/// </summary>
	public void Kickstarters250(){
		Kickstarters.Add("Quillz518");
		Kickstarters.Add("Winifred J. Oakes");
		Kickstarters.Add("Fintan Rourke");
		Kickstarters.Add("Dr. Horatio Pell");
		Kickstarters.Add("Giles Fairclough");
		Kickstarters.Add("Ottavio Bruschetti");
	}
	
	/// <summary>
	/// Builds the Designers list that Start places at index 6.
	/// </summary>
	public void Kickstarters500(){
		// Replaces the placeholder from Start; Start must call this before filling the lists array
		// so index 6 points to this list.
		Designers = new List<string>();
		Designers.Add("Corvin Hallowell");
		Designers.Add("Dellan Fairweather");
	}
	
}
