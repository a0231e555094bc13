/*
 * Names each persisted save key as a public string constant and tags it with a ReconcileAction
 * attribute and, for some keys, a KeyVariantRange attribute. MapKeys reads these tags by
 * reflection. For each constant it picks the behaviour, expands the key through DecorateKey when a
 * variant range is present, and records every resulting name against that behaviour. The finished
 * table replaces saveKeyCloudBehaviors in a single assignment, so readers of the field see either
 * the previous table or the complete new one.
 */
using System.Collections.Generic;
using System.Reflection;

public class SaveKeys
{
	/// <summary>
	/// Never is also what MapKeys assigns when a key carries no ReconcileAction attribute, so
	/// tagging the key here states the behaviour explicitly without changing the result.
	/// </summary>
	[ReconcileAction(ReconcileBehaviour.Never)]
	public const string VERSION = "Version";

	[ReconcileAction(ReconcileBehaviour.Never)]
	public const string NOT_CLEARED = "NotCleared";

	/// <summary>
	/// Attribute order differs between keys but does not matter, because MapKeys looks up each
	/// attribute by its type. With KeyVariantRange present, MapKeys registers only the names
	/// returned by DecorateKey, not the bare key, unless DecorateKey itself returns it.
	/// </summary>
	[KeyVariantRange(4)]
	[ReconcileAction(ReconcileBehaviour.Prompt)]
	public const string STATS_STRING = "StatsString";

	[ReconcileAction(ReconcileBehaviour.Prompt)]
	[KeyVariantRange(4)]
	public const string TRAVEL_UPGRADES = "TravelUpgrades";

	[ReconcileAction(ReconcileBehaviour.Prompt)]
	[KeyVariantRange(4)]
	public const string TRAVEL_ENDLESS = "TravelEndless";

	[ReconcileAction(ReconcileBehaviour.Prompt)]
	[KeyVariantRange(4)]
	public const string MARKET = "MarketSupplyAndValue";

	[ReconcileAction(ReconcileBehaviour.BitwiseOR)]
	public const string SKULLS = "SkullInfo";

	[ReconcileAction(ReconcileBehaviour.BitwiseOR)]
	public const string TOMBSTONE = "Tombstone";

	[ReconcileAction(ReconcileBehaviour.BitwiseOR)]
	public const string POIS = "POIs";

	[ReconcileAction(ReconcileBehaviour.BitwiseOR)]
	public const string SKINS = "Skins";

	[ReconcileAction(ReconcileBehaviour.BitwiseOR)]
	public const string CARS = "Cars";

	[ReconcileAction(ReconcileBehaviour.BitwiseOR)]
	public const string FISH_CAUGHT = "FishCaught";

	[ReconcileAction(ReconcileBehaviour.StringMerge)]
	public const string CAMPAIGN_EASY_SCORES = "EasyScores";

	[ReconcileAction(ReconcileBehaviour.StringMerge)]
	public const string CAMPAIGN_EASY_NAMES = "EasyNames";

	[ReconcileAction(ReconcileBehaviour.StringMerge)]
	public const string CAMPAIGN_NORMAL_SCORES = "NormalScores";

	[ReconcileAction(ReconcileBehaviour.StringMerge)]
	public const string CAMPAIGN_NORMAL_NAMES = "NormalNames";

	[ReconcileAction(ReconcileBehaviour.StringMerge)]
	public const string CAMPAIGN_HARD_SCORES = "HardScores";

	[ReconcileAction(ReconcileBehaviour.StringMerge)]
	public const string CAMPAIGN_HARD_NAMES = "HardNames";

	[ReconcileAction(ReconcileBehaviour.StringMerge)]
	public const string CAMPAIGN_SUICIDE_SCORES = "SuicideScores";

	[ReconcileAction(ReconcileBehaviour.StringMerge)]
	public const string CAMPAIGN_SUICIDE_NAMES = "SuicideNames";

	[ReconcileAction(ReconcileBehaviour.StringMerge)]
	public const string ENDLESS_HIGHSCORE_NAMES = "EndlessHighNames";

	[ReconcileAction(ReconcileBehaviour.StringMerge)]
	public const string ENDLESS_HIGHSCORES = "EndlessHighScores";

	[ReconcileAction(ReconcileBehaviour.StringMerge)]
	public const string GRAVE_INFO = "GraveInfo";

	[KeyVariantRange(4)]
	[ReconcileAction(ReconcileBehaviour.Prompt)]
	public const string ENDLESS_PROGRESS = "EndlessProgress";

	[ReconcileAction(ReconcileBehaviour.Never)]
	public const string TWITTER = "Twitter";

	[ReconcileAction(ReconcileBehaviour.Never)]
	public const string IGNORECLOUDSAVES = "IgnoreCloudSaves";

	[ReconcileAction(ReconcileBehaviour.Never)]
	public const string MOUSE_ONLY = "MouseOnly";

	[ReconcileAction(ReconcileBehaviour.Never)]
	public const string STICK_MODE = "StickMode";

	[ReconcileAction(ReconcileBehaviour.Never)]
	public const string STICK_MODE_2 = "StickMode2";

	[ReconcileAction(ReconcileBehaviour.Never)]
	public const string HALLOWEEN = "Halloween";

	[ReconcileAction(ReconcileBehaviour.Never)]
	public const string OWNS_FULL_GAME = "OwnsFullGame";

	[ReconcileAction(ReconcileBehaviour.Never)]
	public const string OWNS_FINAL_CUT = "OwnsFinalCut";

	[ReconcileAction(ReconcileBehaviour.Never)]
	public const string PLAYED_ONCE = "PlayedOnce";

	[ReconcileAction(ReconcileBehaviour.Never)]
	public const string MUSIC_VOLUME = "MusicVolume";

	[ReconcileAction(ReconcileBehaviour.Never)]
	public const string SFX_VOLUME = "SFXVolume";

	[ReconcileAction(ReconcileBehaviour.Never)]
	public const string CLICK_VOLUME = "ClickVolume";

	[ReconcileAction(ReconcileBehaviour.StringMerge)]
	public const string ACHIEVEMENT_STRING_KEY = "AchievementsOffline";

	/// <summary>
	/// This key and TIMESTAMP have no ReconcileAction attribute, so MapKeys logs a warning for each
	/// and maps their decorated names to Never.
	/// </summary>
	[KeyVariantRange(4)]
	public const string CLOUD_SAVE_UDID = "CloudSaveUDID";

	[KeyVariantRange(4)]
	public const string TIMESTAMP = "TimeStamp";

	/// <summary>
	/// With neither attribute, MapKeys warns about this key and registers the plain name
	/// "Modifiers" with Never.
	/// </summary>
	public const string MODIFIERS = "Modifiers";

	/// <summary>
	/// Maps every registered key name to its behaviour. It stays empty until MapKeys runs.
	/// </summary>
	private static Dictionary<string, ReconcileBehaviour> saveKeyCloudBehaviors = new Dictionary<string, ReconcileBehaviour>();

	private static void MapKeys()
	{
		// The table is filled locally and assigned at the end, so if Add throws partway the
		// previous table is left in place.
		Dictionary<string, ReconcileBehaviour> behaviours = new Dictionary<string, ReconcileBehaviour>();
		// Returns the public static fields of SaveKeys. FlattenHierarchy would also include public
		// static fields of base classes, and the private dictionary field is not returned.
		FieldInfo[] fields = typeof(SaveKeys).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
		for (int i = 0; i < fields.Length; i++)
		{
			FieldInfo fieldInfo = fields[i];
			// IsLiteral is true only for const fields and IsInitOnly only for readonly ones, so
			// only constants continue. The cast below relies on every public constant being a
			// string.
			if (!fieldInfo.IsLiteral || fieldInfo.IsInitOnly)
			{
				continue;
			}
			string key = (string)fieldInfo.GetValue(null);
			ReconcileBehaviour behaviour = ReconcileBehaviour.Never;
			// Only the first attribute found is used.
			object[] reconcileAttributes = fieldInfo.GetCustomAttributes(typeof(ReconcileActionAttribute), inherit: false);
			if (reconcileAttributes != null && reconcileAttributes.Length > 0)
			{
				behaviour = ((ReconcileActionAttribute)reconcileAttributes[0]).Behaviour;
			}
			else
			{
				UnityEngine.Debug.LogWarning("Key " + key + " does not have a ReconcileActionAttribute applied, defaulting to 'Never'");
			}
			object[] variantAttributes = fieldInfo.GetCustomAttributes(typeof(KeyVariantRangeAttribute), inherit: false);
			List<string> keys;
			if (variantAttributes != null && variantAttributes.Length > 0)
			{
				keys = new List<string>(((KeyVariantRangeAttribute)variantAttributes[0]).DecorateKey(key));
			}
			else
			{
				keys = new List<string>();
				keys.Add(key);
			}
			for (int j = 0; j < keys.Count; j++)
			{
				// Dictionary.Add throws ArgumentException on a repeated name, so two constants
				// with equal values or overlapping decorated names abort the whole mapping.
				behaviours.Add(keys[j], behaviour);
			}
		}
		saveKeyCloudBehaviors = behaviours;
	}
}
