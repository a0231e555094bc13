using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Steamworks;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Each test starts from an empty engine, an empty data folder and no save data in memory, as a new process
	/// would. The folder is one per test run, since the game keeps its save file names in static fields.
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		/// <summary>The Final Cut DLC's Steam app ID.</summary>
		protected const uint FinalCutAppId = 408300;
		protected static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

		protected GameTest()
		{
			Engine.Reset();
			SteamAPI.StandInReset();
			if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
			Application.persistentDataPath = DataPath;
			WelmeRa.SaveSystem.WipeSaveData();
			Stats.bTutorial = false;
		}

		public void Dispose()
		{
			Engine.Reset();
			if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
		}

		protected static T Spawn<T>(string name = null) where T : Component
		{
			return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
		}

		/// <summary>The program's own start, with the licence owned as the test sets it, up to the title.</summary>
		protected static void StartOwned()
		{
			SteamApps.StandInOwned = true;
			Program.LoadFirstScene();
			for (int i = 0; i < 600 && !(CoreStuff.Instance.GameReady && Application.loadedLevelName == "Title"); i++) Engine.Step();
			Assert.Equal("Title", Application.loadedLevelName);
		}

		/// <summary>
		/// The persistent objects a run's scenes hold beside the first scene's: the GameManager with its transition prefab,
		/// Stats, and the combat techs and endless modifiers named; and the time-passes popup prefab, where a job shows it.
		/// </summary>
		protected static GameManager RunObjects(string[] techs, string[] modifiers, GameObject timePopupPrefab = null)
		{
			var managers = new GameObject("GameManager");
			managers.SetActive(false);
			GameManager manager = managers.AddComponent<GameManager>();
			manager.timePopupPrefab = timePopupPrefab;
			manager.transitionPrefab = Engine.Prefab("Transition");
			GameObject bar = Engine.Prefab("Bar");
			bar.AddComponent<SimpleSprite>();
			manager.transitionPrefab.AddComponent<Transition>().bar = bar;
			Wire(manager)._mainCamera.orthographicSize = Screen.height / 2f;
			managers.AddComponent<Stats>();
			managers.AddComponent<CombatTraining>().List = techs.Select(n => new CombatTech { name = n }).ToArray();
			managers.AddComponent<EndlessModifiers>().List = modifiers.Select(n => new Modifier { name = n }).ToArray();
			managers.SetActive(true);
			return manager;
		}

		/// <summary>The lines a loss screen lists, in order: for each good now below what was held, the amount taken and its name.</summary>
		protected static string[] Taken(IDictionary<eResource, int> held)
		{
			return held.Keys.Where(g => Stats.GetResource(g) < held[g])
				.Select(g => (held[g] - Stats.GetResource(g)) + " " + Stats.GetResourceString(g, held[g] - Stats.GetResource(g))).OrderBy(t => t).ToArray();
		}

		/// <summary>A button under parent (by default the target's own object) that calls the target's method, as its scene wired it.</summary>
		protected static UIButton Button(MonoBehaviour target, string method, GameObject parent = null)
		{
			UIButton button = new GameObject(method).AddComponent<UIButton>();
			button.transform.parent = (parent ?? target.gameObject).transform;
			button.scriptWithMethodToInvoke = target;
			button.methodToInvoke = method;
			return button;
		}

		/// <summary>A component on its own object with its object fields wired (see Wire) before its Awake runs.</summary>
		protected static T SpawnWired<T>(string name = null) where T : Component
		{
			var go = new GameObject(name ?? typeof(T).Name);
			go.SetActive(false);
			T component = Wire(go.AddComponent<T>());
			go.SetActive(true);
			return component;
		}

		/// <summary>Gives a component's null serialized object fields new objects of their type, under its own object, as its scene wired them.</summary>
		protected static T Wire<T>(T component) where T : Component
		{
			for (Type t = component.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(component) as UnityEngine.Object) continue;
					Type type = f.FieldType;
					object value = null;
					if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
					{
						var child = new GameObject(f.Name);
						child.transform.parent = component.transform;
						value = type == typeof(GameObject) ? (object)child : child.GetComponent(type) ?? child.AddComponent(type);
					}
					else if (typeof(UnityEngine.Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
						value = Activator.CreateInstance(type);
					if (value != null) f.SetValue(component, value);
				}
			return component;
		}
	}
}
