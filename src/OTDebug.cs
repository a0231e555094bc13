/*
 * Debug panel controller that writes numbers typed into two text fields into the static Stats game
 * state and picks a party member or the car as the target for health edits. It also jumps to named
 * scenes, launches combat encounters with fixed template arguments, toggles expansion ownership
 * flags and moves the trip to one of ten checkpoints. Targeting is stateful: p1–p5 and car set
 * targetPlayer and bCar, which the party methods read later, so a target button has to be pressed
 * before a party edit. Each scene or combat launcher calls GM.CloseDebug before handing off to
 * GameManager or Stats. Input goes through int.Parse or float.Parse, so non-numeric text throws a
 * FormatException.
 */
using UnityEngine;
using System.Collections.Generic;
using WelmeRa;

public class OTDebug : MonoBehaviour {
    /// <summary>
    /// Used here only for CloseDebug before leaving the panel; scene changes go through the static
    /// GameManager.Transition instead.
    /// </summary>
    public GameManager GM;
    /// <summary>
    /// Shows the current edit target, either the chosen player's name or the car's name, so the
    /// user can see who the party buttons will change.
    /// </summary>
    public SpriteText debugDisplay;

    /// <summary>
    /// Shared input for all resource setters; whichever Set button is pressed parses its current
    /// text.
    /// </summary>
    public UITextField statField;
    /// <summary>
    /// Input read by SetHealth and SetRads.
    /// </summary>
    public UITextField partyField;
    /// <summary>
    /// Panel manager through which StatPanel, PartyPanel, LevelPanel and OtherPanel bring in their
    /// page.
    /// </summary>
    public BetterPanelManager pm;
    public GameObject statsPanel;
    public GameObject partyPanel;
    public GameObject levelPanel;
    public GameObject otherPanel;
    /// <summary>
    /// Rewritten every frame by Update with both expansion ownership flags.
    /// </summary>
    public SpriteText expansions;

    /// <summary>
    /// Chosen by p1–p5 and kept while car() is active; it must be set before SetRads, Incap, Kill,
    /// Infect, UnInfect or a non-car SetHealth or FullHeal.
    /// </summary>
    PartyMember targetPlayer;

    /// <summary>
    /// True after car() and false after any player button; only SetHealth and FullHeal consult it.
    /// </summary>
    bool bCar;

    void Awake() {

    }
    

    /// <summary>
    /// Rebuilding the label each frame means ToggleEndless and ToggleFinal show their new values on
    /// the next frame without any extra refresh call.
    /// </summary>
    void Update() {
        expansions.Text = "Endless: " + Stats.bOwnsEndlessExpansion + " Final: " + Stats.bOwnsFinalCut;
    }

    /// <summary>
    /// Direct setters overwrite the stat with the parsed field value; no range check happens here,
    /// so "-5" is passed on as -5.
    /// </summary>
    public void SetFood() {
        Stats.Food = int.Parse( statField.Text );
    }

    /// <summary>
    /// Fuel is the only resource parsed as a float, so an entry such as "12.5" is accepted here but
    /// throws in the integer setters.
    /// </summary>
    public void SetFuel() {
        Stats.Fuel = float.Parse( statField.Text );
    }

    public void SetMedkits() {
        Stats.Medkit = int.Parse( statField.Text );
    }

    public void SetAmmo() {
        Stats.Ammo = int.Parse( statField.Text );
    }

    public void SetMoney() {
        Stats.Money = int.Parse( statField.Text );
    }
    
    /// <summary>
    /// The car-part setters treat an entry of 0 specially when the part count is already 0; any
    /// other combination rebuilds the count through GiveResource.
    /// </summary>
    public void SetTire() {
        // Both the current count and the entry are 0: only the HasTire flag is cleared and the
        // count stays 0.
        if( Stats.Tire == 0 && int.Parse( statField.Text ) == 0 ) {
            Stats.HasTire = false;
        } else {
            // The count is set to 0 before GiveResource receives the entered amount, whatever the
            // old count was; a nonzero old count with an entry of 0 also ends up here instead of
            // clearing HasTire.
            Stats.Tire = 0;
            Stats.GiveResource( eResource.Tire, int.Parse( statField.Text ), true );
        }
    }

    /// <summary>
    /// Same rule as SetTire, applied to the battery count and its HasBattery flag.
    /// </summary>
    public void SetBattery() {
        if( Stats.Battery == 0 && int.Parse( statField.Text ) == 0 ) {
            Stats.HasBattery = false;
        } else {
            Stats.Battery = 0;
            Stats.GiveResource( eResource.Battery, int.Parse( statField.Text ), true );
        }
    }

    /// <summary>
    /// Same rule as SetTire, applied to the muffler count and its HasMuffler flag.
    /// </summary>
    public void SetMuffler() {
        if( Stats.Muffler == 0 && int.Parse( statField.Text ) == 0 ) {
            Stats.HasMuffler = false;
        } else {
            Stats.Muffler = 0;
            Stats.GiveResource( eResource.Muffler, int.Parse( statField.Text ), true );
        }
    }

    public void SetScrap() {
        Stats.Scrap = int.Parse( statField.Text );
    }

    /// <summary>
    /// p1–p5 pick Stats.players[0] to [4]; an index past the end of the list throws, for example p5
    /// with only four players.
    /// </summary>
    public void p1() {
        targetPlayer = Stats.players[0];
        debugDisplay.Text = targetPlayer.playerName;
        // Clearing bCar sends later SetHealth and FullHeal calls to this player instead of to the
        // car.
        bCar = false;
    }

    public void p2() {
        targetPlayer = Stats.players[1];
        debugDisplay.Text = targetPlayer.playerName;
        bCar = false;
    }

    public void p3() {
        targetPlayer = Stats.players[2];
        debugDisplay.Text = targetPlayer.playerName;
        bCar = false;
    }

    public void p4() {
        targetPlayer = Stats.players[3];
        debugDisplay.Text = targetPlayer.playerName;
        bCar = false;
    }

    public void p5() {
        targetPlayer = Stats.players[4];
        debugDisplay.Text = targetPlayer.playerName;
        bCar = false;
    }

    /// <summary>
    /// targetPlayer is left unchanged, so SetRads, Incap, Kill and Infect, which ignore bCar, still
    /// act on the last chosen player.
    /// </summary>
    public void car() {
        bCar = true;
        debugDisplay.Text = CarTypeInfo.NameUp;
    }

    /// <summary>
    /// Page switches only forward the matching panel object to the panel manager's BringIn.
    /// </summary>
    public void StatPanel() {
        pm.BringIn( statsPanel );
    }
    public void PartyPanel() {
        pm.BringIn( partyPanel );
    }
    public void LevelPanel() {
        pm.BringIn( levelPanel );
    }
    public void OtherPanel() {
        pm.BringIn( otherPanel );
    }

    /// <summary>
    /// The player branch also forces the condition to Healthy, so entering 0 here gives a Healthy
    /// player with 0 health; Incap is the path that sets PassedOut.
    /// </summary>
    public void SetHealth() {
        if( bCar ) {
            Stats.CarHealth = int.Parse( partyField.Text );
        } else {
            targetPlayer.condition = eCondition.Healthy;
            targetPlayer.health = int.Parse( partyField.Text );
        }
    }
    /// <summary>
    /// Ignores bCar and always writes the chosen player's radiation.
    /// </summary>
    public void SetRads() {
        targetPlayer.radiation = int.Parse( partyField.Text );
    }

    /// <summary>
    /// Restores a fixed 100 for either target, and for a player also resets the condition to
    /// Healthy.
    /// </summary>
    public void FullHeal() {
        if( bCar ) {
            Stats.CarHealth = 100;
        } else {
            targetPlayer.condition = eCondition.Healthy;
            targetPlayer.health = 100;
        }
    }

    /// <summary>
    /// Sets the passed-out condition and zero health together, the reverse of what FullHeal does.
    /// </summary>
    public void Incap() {
        targetPlayer.condition = eCondition.PassedOut;
        targetPlayer.health = 0;
    }
    /// <summary>
    /// Kill and Infect are passed straight to the PartyMember; Infect takes true to infect and
    /// false to cure.
    /// </summary>
    public void Kill() {
        targetPlayer.Kill();
    }
    public void Infect() {
        targetPlayer.Infect( true );
    }
    public void UnInfect() {
        targetPlayer.Infect( false );
    }

    /// <summary>
    /// Scene jumps close the debug panel first and then request a transition by name; the string
    /// must be one that GameManager.Transition handles.
    /// </summary>
    public void Restart() {
        GM.CloseDebug();
        GameManager.Transition( "Restart" );
    }

    public void LoadInventory() {
        GM.CloseDebug();
        GameManager.Transition( "Inventory" );
    }

    public void LoadTitle() {
        GM.CloseDebug();
        GameManager.Transition( "Title" );
    }

    public void LoadRoad() {
        GM.CloseDebug();
        GameManager.Transition( "Road" );
    }

    public void LoadPOI() {
        GM.CloseDebug();
        GameManager.Transition( "PointOfInterest" );
    }

    public void LoadTombstone() {
        GM.CloseDebug();
        GameManager.Transition( "Tombstone" );
    }

    public void LoadCredits() {
        GM.CloseDebug();
        GameManager.Transition( "Credits" );
    }

    /// <summary>
    /// Combat launchers build a template from the named factory, with arguments in the order shown
    /// by the trailing comments (hp, minhostile, maxhostile, dur, rad, hit, hitmin, hitmax, cmod),
    /// and pass it to Stats.LaunchCombat.
    /// </summary>
    public void LoadScavenge() {
        GM.CloseDebug();
        // Scavenge: 40 hp, 4 to 6 hostiles, duration 16, rad 0.2, hit 0.05 and a hit range of 5 to
        // 35.
        Stats.LaunchCombat( Stats.CombatTemplate.ScavengeTemplate(	40,			//hp
                                                                    4,          //minhostile
                                                                    6,          //maxhostile
                                                                    16,          //dur
                                                                    .2f,        //rad
                                                                    .05f,       //hit
                                                                    5,          //hitmin
                                                                    35,         //hitmax
                                                                    1f          //cmod
                                                                   ));
    }
    
    /// <summary>
    /// Bear uses 60 hp, a shorter duration of 12, no radiation and hit 1 instead of Scavenge's
    /// 0.05.
    /// </summary>
    public void LoadBear() {
        GM.CloseDebug();
        Stats.LaunchCombat( Stats.CombatTemplate.BearTemplate(      60,			//hp
                                                                    4,          //minhostile
                                                                    6,          //maxhostile
                                                                    12,         //dur
                                                                    0f,        //rad
                                                                    1f,       //hit
                                                                    5,          //hitmin
                                                                    35,         //hitmax
                                                                    1f          //cmod
                                                                   ));
    }

    /// <summary>
    /// Factories called with no arguments supply all of their own values.
    /// </summary>
    public void LoadKill() {
        GM.CloseDebug();
        Stats.LaunchCombat( Stats.CombatTemplate.PutDownTemplate());
    }

    public void LoadHeal() {
        GM.CloseDebug();
        Stats.LaunchCombat( Stats.CombatTemplate.HealTemplate());
    }

    public void LoadShootout() {
        GM.CloseDebug();
        // Shootout passes zeros for everything except a duration of 4, the hit range of 5 to 35
        // and cmod 1.
        Stats.LaunchCombat( Stats.CombatTemplate.ShootoutTemplate(  0,			//hp
                                                                    0,          //minhostile
                                                                    0,          //maxhostile
                                                                    4,          //dur
                                                                    0f,        //rad
                                                                    0f,       //hit
                                                                    5,          //hitmin
                                                                    35,         //hitmax
                                                                    1f          //cmod
                                                                   ));
    }

    

    public void LoadCloseEncounter() {
        GM.CloseDebug();
        Stats.LaunchCombat( Stats.CombatTemplate.CloseEncounterTemplate());
    }

    public void LoadDefend() {
        GM.CloseDebug();
        // Defend and Turret share this shape: zero hostiles and no hit values, rad 0.2, with
        // durations of 15 and 12.
        Stats.LaunchCombat( Stats.CombatTemplate.DefendTemplate(    0,			//hp
                                                                    0,          //minhostile
                                                                    0,          //maxhostile
                                                                    15,          //dur
                                                                    .2f,        //rad
                                                                    0f,       //hit
                                                                    0,          //hitmin
                                                                    0,         //hitmax
                                                                    1f          //cmod
                                                                   ));
    }

    public void LoadTurret() {
        GM.CloseDebug();
        Stats.LaunchCombat( Stats.CombatTemplate.TurretTemplate( 0,			//hp
                                                                0,          //minhostile
                                                                0,          //maxhostile
                                                                12,          //dur
                                                                .2f,        //rad
                                                                0f,       //hit
                                                                0,          //hitmin
                                                                0,         //hitmax
                                                                1        //cmod
                                                               ));
    }

    

    /// <summary>
    /// The only launcher that passes a tenth argument, the location type LOC_City; its duration of
    /// 900, 8 to 20 hostiles and cmod 2.5 are well above the other launchers.
    /// </summary>
    public void LoadFinale() {
        GM.CloseDebug();
        Stats.LaunchCombat( Stats.CombatTemplate.CollectTemplate( 0,            //hp
                                                               8,          //minhostile
                                                               20,          //maxhostile
                                                               900,          //dur
                                                               0.1f,        //rad
                                                               0f,       //hit
                                                               0,          //hitmin
                                                               0,         //hitmax
                                                               2.5f,        //cmod
                                                               Stats.LocationType.LOC_City	//LT
                                                              
                                                              ));
    }

    public void LoadDeer() {
        GM.CloseDebug();
        Stats.LaunchCombat( Stats.CombatTemplate.DeerTemplate(      40,			//hp
                                                                    0,          //minhostile
                                                                    0,          //maxhostile
                                                                    20,         //dur
                                                                    0f,        //rad
                                                                    0f,       //hit
                                                                    5,          //hitmin
                                                                    35,         //hitmax
                                                                    1f          //cmod
                                                                   ));
    }

    public void LoadChase() {
        GM.CloseDebug();
        Stats.LaunchCombat( Stats.CombatTemplate.ChaseTemplate(     0,			//hp
                                                                    0,          //minhostile
                                                                    0,          //maxhostile
                                                                    20,         //dur
                                                                    0f,        //rad
                                                                    0f,       //hit
                                                                    5,          //hitmin
                                                                    25,         //hitmax
                                                                    1f          //cmod
                                                                   ));
    }

    public void LoadHitAndRun() {
        GM.CloseDebug();
        // Hit-and-run uses hp 40, minhostile 100, maxhostile 0 and a duration of 50.
        Stats.LaunchCombat( Stats.CombatTemplate.HitAndRunTemplate( 40,			//hp
                                                                    100,       //minhostile
                                                                    0,          //maxhostile
                                                                    50,         //dur
                                                                    0f,        //rad
                                                                    0f,       //hit
                                                                    5,          //hitmin
                                                                    35,         //hitmax
                                                                    1f          //cmod
                                                                   ));
    }

    public void LoadBanditBus() {
        GM.CloseDebug();
        Stats.LaunchCombat( Stats.CombatTemplate.BanditBusTemplate( 40,			//hp
                                                                    0,          //minhostile
                                                                    0,          //maxhostile
                                                                    50,         //dur
                                                                    0f,        //rad
                                                                    0f,       //hit
                                                                    5,          //hitmin
                                                                    35,         //hitmax
                                                                    1f          //cmod
                                                                   ));
    }

    public void LoadAlien() {
        GM.CloseDebug();
        Stats.LaunchCombat( Stats.CombatTemplate.AlienTemplate(     60,			//hp
                                                                    4,          //minhostile
                                                                    6,          //maxhostile
                                                                    4,          //dur
                                                                    0f,        //rad
                                                                    1f,       //hit
                                                                    5,          //hitmin
                                                                    60,         //hitmax
                                                                    1f          //cmod
                                                                   ));
    }

    public void LoadBanditKing() {
        GM.CloseDebug();
        Stats.LaunchCombat( Stats.CombatTemplate.BanditKingTemplate(60,			//hp
                                                                    0,          //minhostile
                                                                    6,          //maxhostile
                                                                    12,         //dur
                                                                    0f,        //rad
                                                                    1f,       //hit
                                                                    0,          //hitmin
                                                                    60,         //hitmax
                                                                    1f          //cmod
                                                                   ));
    }

    public void LoadLastChance() {
        // friendsLostInFinale is set to 4 before CloseDebug and the launch, so it is already in
        // place when LastChanceTemplate and LaunchCombat run.
        GameManager.friendsLostInFinale = 4;
        GM.CloseDebug();
        Stats.LaunchCombat( Stats.CombatTemplate.LastChanceTemplate());
    }

    public void LoadOcto() {
        GM.CloseDebug();
        Stats.LaunchCombat( Stats.CombatTemplate.OctoTemplate());
    }

    public void LoadHostage() {
        GM.CloseDebug();
        Stats.LaunchCombat( Stats.CombatTemplate.HostageTemplate());
    }

    public void LoadDog() {
        GM.CloseDebug();
        Stats.LaunchCombat( Stats.CombatTemplate.DogTemplate( 60,			//hp
                                                                    4,          //minhostile
                                                                    6,          //maxhostile
                                                                    12,         //dur
                                                                    0f,        //rad
                                                                    1f,       //hit
                                                                    5,          //hitmin
                                                                    35,         //hitmax
                                                                    1f          //cmod
                                                                   ));
    }

    public void LoadTravel() {
        GM.CloseDebug();
        // Travel allows up to 12 hostiles over a duration of 30 and uses the largest cmod here, 3.
        Stats.LaunchCombat( Stats.CombatTemplate.TravelTemplate(     0,			//hp
                                                            0,          //minhostile
                                                            12,          //maxhostile
                                                            30,         //dur
                                                            0.2f,        //rad
                                                            0f,       //hit
                                                            5,          //hitmin
                                                            35,         //hitmax
                                                            3f          //cmod
                                                           ));
    }

    public void LoadGrave() {
        GM.CloseDebug();
        // Graveyard passes zero for every value except cmod 1.
        Stats.LaunchCombat( Stats.CombatTemplate.GraveyardTemplate(     0,    //hp
                                                                        0,    //minhostile
                                                                        0,    //maxhostile
                                                                        0,    //dur
                                                                        0f,   //rad
                                                                        0f,   //hit
                                                                        0,    //hitmin
                                                                        0,    //hitmax
                                                                        1f    //cmod
                                                                       ) );
    }

    /// <summary>
    /// Flips the flag and saves it at once; Update shows the new value on the next frame.
    /// </summary>
    public void ToggleEndless() {
        Stats.bOwnsEndlessExpansion = !Stats.bOwnsEndlessExpansion;
        Stats.SaveOwnsEndlessExpansion();
    }

    /// <summary>
    /// Same as ToggleEndless, for the Final Cut ownership flag.
    /// </summary>
    public void ToggleFinal() {
        Stats.bOwnsFinalCut = !Stats.bOwnsFinalCut;
        Stats.SaveOwnsFinalCut();
    }

    /// <summary>
    /// Travel0–Travel9 take no arguments so each UI button can call Travel with a fixed checkpoint
    /// number.
    /// </summary>
    public void Travel0() {
        Travel( 0 );
    }
    public void Travel1() {
        Travel( 1 );
    }
    public void Travel2() {
        Travel( 2 );
    }
    public void Travel3() {
        Travel( 3 );
    }
    public void Travel4() {
        Travel( 4 );
    }
    public void Travel5() {
        Travel( 5 );
    }
    public void Travel6() {
        Travel( 6 );
    }
    public void Travel7() {
        Travel( 7 );
    }
    public void Travel8() {
        Travel( 8 );
    }
    public void Travel9() {
        Travel( 9 );
    }
    /// <summary>
    /// Moves the run to checkpoint pos by overwriting distance, visited landmarks, destination and
    /// stretch miles. For pos 1–8 the distance is TotalDistance / 10 * pos, so a TotalDistance of
    /// 4000 and pos 3 give 1200; pos 0 uses 0 and pos 9 uses a fixed 5660. For pos 0–4 the visited
    /// landmark is 2*pos and the destination 2*pos+1; for pos 5–9 they are 2*pos+1 and 2*pos+2, so
    /// landmark 10 is never the visited one. A pos outside 0–9 changes nothing.
    /// </summary>
    public void Travel( int pos ) {
        if( pos == 0 ) {
            Stats.Distance = 0;
            // The visited list is replaced by a new one-item list rather than appended to, so
            // every earlier landmark is dropped.
            List<int> visitedLM = new List<int>();
            visitedLM.Add( 0 );
            Stats.VisitedLandmarks = visitedLM;
            // The destination is set before the stretch because the next line needs its
            // landmarkID.
            Stats.CurrentDestination = Stats.GetLandmark( 1 );
            // Stretch miles are the distance from Stats.LastLandmark to the destination minus 30,
            // which the log line below calls just outside the destination.
            Stats.CurrentStretchMiles = Stats.GetLandmark( Stats.LastLandmark ).DestinationMiles( Stats.CurrentDestination.landmarkID ) - 30;
            Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name );
        } else if( pos == 1 ) {
            // The cast truncates any fraction, and the trailing "- 0" leaves the value unchanged.
            Stats.Distance = (int)( GPS.Instance.TotalDistance / 10 * 1 ) - 0;
            List<int> visitedLM = new List<int>();
            visitedLM.Add( 2 );
            Stats.VisitedLandmarks = visitedLM;
            Stats.CurrentDestination = Stats.GetLandmark( 3 );
            Stats.CurrentStretchMiles = Stats.GetLandmark( Stats.LastLandmark ).DestinationMiles( Stats.CurrentDestination.landmarkID ) - 30;
            Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name );
        } else if( pos == 2 ) {
            Stats.Distance = (int)( GPS.Instance.TotalDistance / 10 * 2 ) - 0;
            List<int> visitedLM = new List<int>();
            visitedLM.Add( 4 );
            Stats.VisitedLandmarks = visitedLM;
            Stats.CurrentDestination = Stats.GetLandmark( 5 );
            Stats.CurrentStretchMiles = Stats.GetLandmark( Stats.LastLandmark ).DestinationMiles( Stats.CurrentDestination.landmarkID ) - 30;
            Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name );
        } else if( pos == 3 ) {
            Stats.Distance = (int)( GPS.Instance.TotalDistance / 10 * 3 ) - 0;
            List<int> visitedLM = new List<int>();
            visitedLM.Add( 6 );
            Stats.VisitedLandmarks = visitedLM;

            Stats.CurrentDestination = Stats.GetLandmark( 7 );
            Stats.CurrentStretchMiles = Stats.GetLandmark( Stats.LastLandmark ).DestinationMiles( Stats.CurrentDestination.landmarkID ) - 30;
            Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name );
        } else if( pos == 4 ) {
            Stats.Distance = (int)( GPS.Instance.TotalDistance / 10 * 4 ) - 0;
            List<int> visitedLM = new List<int>();
            visitedLM.Add( 8 );
            Stats.VisitedLandmarks = visitedLM;
            Stats.CurrentDestination = Stats.GetLandmark( 9 );
            Stats.CurrentStretchMiles = Stats.GetLandmark( Stats.LastLandmark ).DestinationMiles( Stats.CurrentDestination.landmarkID ) - 30;
            Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name );
        }

        // A second if chain starts here; pos 0–4 never match it, so splitting the chains does not
        // change the result.
        if( pos == 5 ) {
            Stats.Distance = (int)( GPS.Instance.TotalDistance / 10 * 5 ) - 0;
            List<int> visitedLM = new List<int>();
            visitedLM.Add( 11 );
            Stats.VisitedLandmarks = visitedLM;
            Stats.CurrentDestination = Stats.GetLandmark( 12 );
            Stats.CurrentStretchMiles = Stats.GetLandmark( Stats.LastLandmark ).DestinationMiles( Stats.CurrentDestination.landmarkID ) - 30;
            Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name );
        } else if( pos == 6 ) {
            Stats.Distance = (int)( GPS.Instance.TotalDistance / 10 * 6 ) - 0;
            List<int> visitedLM = new List<int>();
            visitedLM.Add( 13 );
            Stats.VisitedLandmarks = visitedLM;
            Stats.CurrentDestination = Stats.GetLandmark( 14 );
            Stats.CurrentStretchMiles = Stats.GetLandmark( Stats.LastLandmark ).DestinationMiles( Stats.CurrentDestination.landmarkID ) - 30;
            Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name );
        } else if( pos == 7 ) {
            Stats.Distance = (int)( GPS.Instance.TotalDistance / 10 * 7 ) - 0;
            List<int> visitedLM = new List<int>();
            visitedLM.Add( 15 );
            Stats.VisitedLandmarks = visitedLM;
            Stats.CurrentDestination = Stats.GetLandmark( 16 );
            Stats.CurrentStretchMiles = Stats.GetLandmark( Stats.LastLandmark ).DestinationMiles( Stats.CurrentDestination.landmarkID ) - 30;
            Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name );
        } else if( pos == 8 ) {
            Stats.Distance = (int)( GPS.Instance.TotalDistance / 10 * 8 ) - 0;
            List<int> visitedLM = new List<int>();
            visitedLM.Add( 17 );
            Stats.VisitedLandmarks = visitedLM;

            Stats.CurrentDestination = Stats.GetLandmark( 18 );
            Stats.CurrentStretchMiles = Stats.GetLandmark( Stats.LastLandmark ).DestinationMiles( Stats.CurrentDestination.landmarkID ) - 30;
            Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name );
        } else if( pos == 9 ) {
            // The last checkpoint ignores the GPS total and uses a constant, 5710 - 50 = 5660.
            Stats.Distance = 5710 - 50;
            List<int> visitedLM = new List<int>();
            visitedLM.Add( 19 );
            Stats.VisitedLandmarks = visitedLM;

            Stats.CurrentDestination = Stats.GetLandmark( 20 );
            Stats.CurrentStretchMiles = Stats.GetLandmark( Stats.LastLandmark ).DestinationMiles( Stats.CurrentDestination.landmarkID ) - 30;
            Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name );
        }
    }

    /// <summary>
    /// Ends the current level as a win, but only when a LevelManager instance exists; outside a
    /// level the button does nothing.
    /// </summary>
    public void WinCombat() {
        if( LevelManager.getInstance() ) {
            LevelManager.GameOver( true );
        }
    }

}
