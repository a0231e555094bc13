using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;

// The start: does the engine's part for the first scene, "GameIntializer", then runs the frame loop until the game quits.
public static class Program
{
	public static void Main()
	{
		Application.persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".roadtrip-zombies");
		LoadFirstScene();
		Engine.Run(int.MaxValue);
	}

	/// <summary>
	/// The objects the first scene holds: CoreStuff with its VR root and the info prefabs it spawns, the combat techs and
	/// endless modifiers that the boot's save path reads (kept with CoreStuff across levels; their lists are scene data), and GameInitilizer.
	/// </summary>
	public static void LoadFirstScene()
	{
		Engine.StartLevel("GameIntializer");
		var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		var core = new GameObject("CoreStuff");
		core.SetActive(false);
		var vrRoot = new GameObject("VRRoot");
		vrRoot.transform.parent = core.transform;
		var coreStuff = core.AddComponent<CoreStuff>();
		Set(coreStuff, "VRRoot", vrRoot);
		coreStuff.infoObjects = new[] { Info<POIinfo>(), Info<SkullInfo>(), Info<Epitaphs>(), Info<AudioManager>() };
		core.AddComponent<CombatTraining>();
		core.AddComponent<EndlessModifiers>();
		core.SetActive(true);
		new GameObject("GameInitilizer").AddComponent<GameInitilizer>();
	}

	private static GameObject Info<T>() where T : Component
	{
		GameObject prefab = Engine.Prefab(typeof(T).Name);
		prefab.AddComponent<T>();
		return prefab;
	}

	private static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
	}
}
