/*
 * In debug builds only, prepares a test game when the scene starts without a core object or a
 * named first player. A tutorial run counts as having a player. The component then spawns the core
 * prefab, sets expansion ownership from its inspector flags, and rebuilds a five-member party with
 * random skin and car. It also applies its inspector options for death, end distance, endless mode
 * and extra allies. Supplies, time and travel upgrades are then reset, and the resume panel is
 * hidden.
 */
using UnityEngine;

public class FakeStart : MonoBehaviour 
{
	public GameObject coreStuff;
	public bool hasEndless;
	public bool hasFinalCut;
	public bool bDead;
	public bool bEnd;
	public bool bEndless;
	public bool bCreateAllies = true;

	private void Awake()
	{
		if( UnityEngine.Debug.isDebugBuild )
		{
			GameManager.LogToPlayerPrefs( "Awake in fakestart" );

			// True when the player array is null or empty, slot 0 is null, or its name is empty.
			bool isPlayerNull = false;
			if( Stats.players != null )
			{
				if( Stats.players.Length != 0 )
				{
					if( Stats.players[ 0 ] != null )
					{
						if( string.IsNullOrEmpty( Stats.players[ 0 ].playerName ) )
						{
							isPlayerNull = true;
						}
					}
					else
					{
						isPlayerNull = true;
					}
				}
				else
				{
					isPlayerNull = true;
				}
			}
			else
			{
				isPlayerNull = true;
			}

			if( Stats.bTutorial )
			{
				isPlayerNull = false;
			}

			if( CoreStuff.Instance == null || isPlayerNull )
			{
				if( CoreStuff.Instance == null )
				{
					Debug.Log( "No core. Setting Endless: " + hasEndless + " Final Cut: " + hasFinalCut );

					// Ownership flags are set after the core prefab is created.
					Instantiate( coreStuff );
					Stats.bOwnsEndlessExpansion = hasEndless;
					Stats.bOwnsFinalCut = hasFinalCut;
				}
											
				Stats.players[ 0 ] = null;
				Stats.players[ 1 ] = null;
				Stats.Fuel = 0f;

				if( bEnd )
				{
					// A distance of 5700 is used when bEnd is set; otherwise the distance starts
					// at zero, and the time is later set to 12.
					Stats.Distance = 5700;
				}
				else
				{
					Stats.Distance = 0;
				}

				if( bEndless )
				{
					Stats.Endless = true;
				}

				if( Stats.players[ 0 ] == null )
				{
					GameManager.LogToPlayerPrefs( "Player 0 is null" );
					Debug.Log( "Player 0 is null" );
					// Random.Range with ints excludes the upper bound, so the skin is 0, 2, 4 or 6
					// and the car is 0 to 4.
					Stats.SkinType = ( eSkin ) ( Random.Range( 0, 4 ) * 2 );
					Stats.CarType = ( eCar ) Random.Range( 0, 5 );
					// The first player is named after the skin: June for either female skin, Max
					// otherwise.
					Stats.NewPlayer( Stats.SkinType == eSkin.WhiteFemale || Stats.SkinType == eSkin.BlackFemale ? "June" : "Max" );
					Stats.NewPlayer( "Nathan" );
					Stats.NewPlayer( "Jak" );
					Stats.NewPlayer( "Ellie" );
					Stats.NewPlayer(  "MAN-BAT" );
					Stats.SetDifficultyMedium();
					GameManager.friendsLostInFinale = 4;
				}

				if( bDead )
				{
					// Runs after the party is created, so slot 0 holds a player when bDead is set.
					Stats.players[ 0 ].Kill();
				}

				if( bCreateAllies )
				{
					if( Stats.players[ 1 ] == null )
					{
						GameManager.LogToPlayerPrefs( "Player 1 is null" );
						Debug.Log( "Player 1 is null" );
						Stats.NewPlayer(  "If you see" );
						Stats.NewPlayer( "this than" );
						Stats.NewPlayer( "the game" );
						Stats.NewPlayer( "broke" );
					}
				}

				if( Stats.Fuel == 0f )
				{
					Debug.Log( "supplies are empty" );
					// Default supplies: 30 fuel, 150 food, 200 ammo, 50 money and 20 scrap, plus
					// single spare parts.
					Stats.Fuel = 30f;
					Stats.Food = 150;
					Stats.Medkit = 2;
					Stats.Muffler = 1;
					Stats.Battery = 1;
					Stats.Tire = 1;
					Stats.Ammo = 200;
					Stats.Money = 50;
					Stats.Scrap = 20;
				}

				if( Stats.Distance == 0 )
				{
					Stats.Time = 12;
				}

				Stats.ClearTravelUpgrades( true );
				GameManager.resumePanel.SetActive( false );
			}
		}
	}
}
