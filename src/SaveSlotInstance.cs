/*
 * Rebuilds one saved run from two tilde-delimited strings so it can be inspected and summarised.
 * The constructor walks the stats string token by token and uses each token's position to choose
 * which field, party member or car part receives it. It then sets car parts that got no name to
 * null and parses the optional endless string the same way. GetPreviewString later reads the
 * parsed name, mode, difficulty and distance to build a four-line summary. All state lives in
 * public fields set by the constructor.
 */
using UnityEngine;

public class SaveSlotInstance
{
	public int TutorialState;

	public bool bTutorial;

	public string StoredTutorialPlayerName;

	/// <summary>
	/// Holds five members after construction, each a fresh PartyMember even if the stats string
	/// describes fewer.
	/// </summary>
	public PartyMember[] players;

	public float fuel;

	public int scrap;

	public int food;

	public int medkit;

	public bool hasMuffler;

	public int muffler;

	public bool hasBattery;

	public int battery;

	public bool hasTire;

	public int tire;

	public int ammo;

	public int money;

	public ePace pace;

	public eRation rations;

	public int distance;

	public int time;

	public int difficulty;

	public int carHealth;

	public eWeather weather;

	public int weatherTime;

	public eLocationState LocationState;

	public bool Baby;

	public bool NoTrade;

	public bool NoMoney;

	public bool NoFood;

	public bool DeerBossWin;

	public bool DogBossWin;

	public bool BearBossWin;

	public string CurrentCombat;

	public CarUp frontCarPart;

	public CarUp topCarPart;

	public CarUp bottomCarPart;

	public CarUp backCarPart;

	public CarUp miscCarPart;

	public int timeTaken;

	public int currentStretchMiles;

	public int currentDestination;

	public eCar carType;

	public eSkin skinType;

	public bool AlienBossWin;

	public bool BanditBossWin;

	public bool OctoBossWin;

	public string LostPartyMember;

	public string combatTechnique;

	public bool Endless;

	public bool EndlessCity;

	public int EndlessDistanceToLandmark;

	public string EndlessGrave;

	public int EndlessGraveDistance;

	/// <summary>
	/// Holds five entries, each -1 unless the endless string supplies a value.
	/// </summary>
	public int[] EndlessDeaths;

	public int EndlessEnvTime;

	public int EndlessEnvironment;

	public int EndlessBackground;

	public int EndlessMusic;

	public bool EndlessRadiated;

	/// <summary>
	/// statsString must be non-null, while endlessString may be null or empty for a campaign save.
	/// A malformed number or boolean makes int.Parse, float.Parse or bool.Parse throw, so
	/// construction fails instead of yielding a partial slot.
	/// </summary>
	public SaveSlotInstance(string statsString, string endlessString)
	{
		// Members and car parts are allocated before parsing because the switch writes directly
		// into their fields.
		players = new PartyMember[5];
		for (int i = 0; i < players.Length; i++)
		{
			players[i] = new PartyMember();
		}
		frontCarPart = new CarUp();
		topCarPart = new CarUp();
		bottomCarPart = new CarUp();
		backCarPart = new CarUp();
		miscCarPart = new CarUp();
		string landmarkString = string.Empty;
		int field = 0;
		// Each pass consumes one token. Text after the last tilde is never read, a short string
		// leaves later fields at their defaults, and tokens past 101 are consumed but stored
		// nowhere. For example, "2~True~Ann~" sets TutorialState to 2, bTutorial to true and
		// StoredTutorialPlayerName to "Ann", then stops.
		while (statsString.Contains("~"))
		{
			// This is the position of the tilde ending the current token. The token always starts
			// at index 0 because earlier tokens have already been cut off.
			int fieldEnd = statsString.IndexOf("~");
			switch (field)
			{
			case 0:
				TutorialState = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 1:
				bTutorial = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 2:
				StoredTutorialPlayerName = statsString.Substring(0, fieldEnd);
				break;
			// Each party member takes six consecutive tokens: name, health, condition, sickness,
			// sickness term, infected. Member n starts at token 3 + 6n, so players[2] begins at 15
			// and players[4] ends at 32.
			case 3:
				players[0].playerName = statsString.Substring(0, fieldEnd);
				break;
			case 4:
				players[0].health = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 5:
				// The integer is cast straight to the enum, so a value with no named member is
				// kept as is.
				players[0].condition = (eCondition)int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 6:
				players[0].sickness = statsString.Substring(0, fieldEnd);
				break;
			case 7:
				players[0].sicknessTerm = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 8:
				players[0].infected = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 9:
				players[1].playerName = statsString.Substring(0, fieldEnd);
				break;
			case 10:
				players[1].health = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 11:
				players[1].condition = (eCondition)int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 12:
				players[1].sickness = statsString.Substring(0, fieldEnd);
				break;
			case 13:
				players[1].sicknessTerm = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 14:
				players[1].infected = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 15:
				players[2].playerName = statsString.Substring(0, fieldEnd);
				break;
			case 16:
				players[2].health = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 17:
				players[2].condition = (eCondition)int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 18:
				players[2].sickness = statsString.Substring(0, fieldEnd);
				break;
			case 19:
				players[2].sicknessTerm = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 20:
				players[2].infected = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 21:
				players[3].playerName = statsString.Substring(0, fieldEnd);
				break;
			case 22:
				players[3].health = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 23:
				players[3].condition = (eCondition)int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 24:
				players[3].sickness = statsString.Substring(0, fieldEnd);
				break;
			case 25:
				players[3].sicknessTerm = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 26:
				players[3].infected = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 27:
				players[4].playerName = statsString.Substring(0, fieldEnd);
				break;
			case 28:
				players[4].health = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 29:
				players[4].condition = (eCondition)int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 30:
				players[4].sickness = statsString.Substring(0, fieldEnd);
				break;
			case 31:
				players[4].sicknessTerm = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 32:
				players[4].infected = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 33:
				// Fuel is the only fractional token in the stats string.
				fuel = float.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 34:
				scrap = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 35:
				food = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 36:
				medkit = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 37:
				hasMuffler = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 38:
				muffler = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 39:
				hasBattery = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 40:
				battery = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 41:
				hasTire = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 42:
				tire = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 43:
				ammo = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 44:
				money = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 45:
				pace = (ePace)int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 46:
				rations = (eRation)int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 47:
				distance = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 48:
				time = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 49:
				difficulty = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 50:
				carHealth = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 51:
				weather = (eWeather)int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 52:
				weatherTime = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 53:
				LocationState = (eLocationState)int.Parse(statsString.Substring(0, fieldEnd));
				break;
			// Tokens 54 to 56 are read past without storing anything. They still advance field so
			// every later position lines up.
			case 54:
				break;
			case 55:
				break;
			case 56:
				break;
			case 57:
				Baby = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 58:
				NoTrade = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 59:
				NoMoney = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 60:
				NoFood = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 61:
				DeerBossWin = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 62:
				DogBossWin = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 63:
				BearBossWin = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 64:
				CurrentCombat = statsString.Substring(0, fieldEnd);
				break;
			// Each car part takes four tokens: slot, name, description, frame. Front starts at 65,
			// then top at 69, bottom at 73, back at 77 and misc at 81.
			case 65:
				frontCarPart.slot = (eCarSlot)int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 66:
				frontCarPart.name = statsString.Substring(0, fieldEnd);
				break;
			case 67:
				frontCarPart.description = statsString.Substring(0, fieldEnd);
				break;
			case 68:
				frontCarPart.frame = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 69:
				topCarPart.slot = (eCarSlot)int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 70:
				topCarPart.name = statsString.Substring(0, fieldEnd);
				break;
			case 71:
				topCarPart.description = statsString.Substring(0, fieldEnd);
				break;
			case 72:
				topCarPart.frame = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 73:
				bottomCarPart.slot = (eCarSlot)int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 74:
				bottomCarPart.name = statsString.Substring(0, fieldEnd);
				break;
			case 75:
				bottomCarPart.description = statsString.Substring(0, fieldEnd);
				break;
			case 76:
				bottomCarPart.frame = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 77:
				backCarPart.slot = (eCarSlot)int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 78:
				backCarPart.name = statsString.Substring(0, fieldEnd);
				break;
			case 79:
				backCarPart.description = statsString.Substring(0, fieldEnd);
				break;
			case 80:
				backCarPart.frame = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 81:
				miscCarPart.slot = (eCarSlot)int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 82:
				miscCarPart.name = statsString.Substring(0, fieldEnd);
				break;
			case 83:
				miscCarPart.description = statsString.Substring(0, fieldEnd);
				break;
			case 84:
				miscCarPart.frame = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 85:
				timeTaken = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			// Token 86 is skipped in the same way as tokens 54 to 56.
			case 86:
				break;
			// Radiation for the five members sits in its own block, tokens 87 to 91, apart from
			// each member's other six tokens.
			case 87:
				players[0].radiation = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 88:
				players[1].radiation = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 89:
				players[2].radiation = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 90:
				players[3].radiation = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 91:
				players[4].radiation = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 92:
				currentStretchMiles = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 93:
				currentDestination = int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 94:
				landmarkString = statsString.Substring(0, fieldEnd);
				break;
			case 95:
				carType = (eCar)int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 96:
				skinType = (eSkin)int.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 97:
				AlienBossWin = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 98:
				BanditBossWin = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 99:
				OctoBossWin = bool.Parse(statsString.Substring(0, fieldEnd));
				break;
			case 100:
				LostPartyMember = statsString.Substring(0, fieldEnd);
				break;
			case 101:
				combatTechnique = statsString.Substring(0, fieldEnd);
				break;
			}
			// Drops the token and its tilde. For "7~x~" the tilde is at index 1, leaving "x~". An
			// empty token, such as a leading "~", yields an empty string for text fields but makes
			// the numeric and boolean parses throw.
			statsString = statsString.Substring(fieldEnd + 1, statsString.Length - fieldEnd - 1);
			field++;
		}
		// A part whose name token was empty, or never reached, is replaced by null, so callers
		// must check each slot before use.
		if (string.IsNullOrEmpty(frontCarPart.name))
		{
			frontCarPart = null;
		}
		if (string.IsNullOrEmpty(topCarPart.name))
		{
			topCarPart = null;
		}
		if (string.IsNullOrEmpty(bottomCarPart.name))
		{
			bottomCarPart = null;
		}
		if (string.IsNullOrEmpty(backCarPart.name))
		{
			backCarPart = null;
		}
		if (string.IsNullOrEmpty(miscCarPart.name))
		{
			miscCarPart = null;
		}
		// Set before the early return so that campaign saves also carry five entries of -1.
		EndlessDeaths = new int[5] { -1, -1, -1, -1, -1 };
		// Without endless data, the endless flags stay false and the other endless numbers stay 0.
		if (string.IsNullOrEmpty(endlessString))
		{
			return;
		}
		field = 0;
		while (endlessString.Contains("~"))
		{
			int fieldEnd = endlessString.IndexOf("~");
			switch (field)
			{
			case 0:
				Endless = bool.Parse(endlessString.Substring(0, fieldEnd));
				break;
			case 1:
				EndlessCity = bool.Parse(endlessString.Substring(0, fieldEnd));
				break;
			case 2:
				EndlessDistanceToLandmark = int.Parse(endlessString.Substring(0, fieldEnd));
				break;
			// Tokens 3 and 4 are consumed without storing anything, which keeps the death entries
			// at positions 5 to 9.
			case 3:
				break;
			case 4:
				break;
			case 5:
				EndlessDeaths[0] = int.Parse(endlessString.Substring(0, fieldEnd));
				break;
			case 6:
				EndlessDeaths[1] = int.Parse(endlessString.Substring(0, fieldEnd));
				break;
			case 7:
				EndlessDeaths[2] = int.Parse(endlessString.Substring(0, fieldEnd));
				break;
			case 8:
				EndlessDeaths[3] = int.Parse(endlessString.Substring(0, fieldEnd));
				break;
			case 9:
				EndlessDeaths[4] = int.Parse(endlessString.Substring(0, fieldEnd));
				break;
			case 10:
				EndlessEnvTime = int.Parse(endlessString.Substring(0, fieldEnd));
				break;
			case 11:
				EndlessEnvironment = int.Parse(endlessString.Substring(0, fieldEnd));
				break;
			case 12:
				EndlessBackground = int.Parse(endlessString.Substring(0, fieldEnd));
				break;
			case 13:
				EndlessMusic = int.Parse(endlessString.Substring(0, fieldEnd));
				break;
			case 14:
				EndlessRadiated = bool.Parse(endlessString.Substring(0, fieldEnd));
				break;
			}
			endlessString = endlessString.Substring(fieldEnd + 1, endlessString.Length - fieldEnd - 1);
			field++;
		}
	}

	/// <summary>
	/// Builds four newline-separated lines: the first member's name, the mode, the difficulty label
	/// and the distance. A difficulty outside 1 to 4 leaves the third line empty, and a negative
	/// distance shows as 0. For difficulty 2, Endless false and distance -5, the last three lines
	/// are "Campaign Mode", "Normal" and "0 miles".
	/// </summary>
	public string GetPreviewString()
	{
		string difficultyName = string.Empty;
		switch (difficulty)
		{
		case 1:
			difficultyName = "Easy";
			break;
		case 2:
			difficultyName = "Normal";
			break;
		case 3:
			difficultyName = "Difficult";
			break;
		case 4:
			difficultyName = "Suicide";
			break;
		}
		return players[0].playerName + "\n" + ((!Endless) ? "Campaign Mode" : "Endless Mode") + "\n" + difficultyName + "\n" + Mathf.Max(0f, distance) + " miles";
	}
}
