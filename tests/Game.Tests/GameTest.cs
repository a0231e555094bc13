using System;
using System.IO;
using System.Reflection;
using Steamworks;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Each test starts from an empty engine and an empty data folder. The folder is one per test run, since the
	/// game keeps its save file names in static fields from the first use on.
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		protected static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

		protected GameTest()
		{
			Engine.Reset();
			SteamAPI.StandInReset();
			if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
			Application.persistentDataPath = DataPath;
		}

		public void Dispose()
		{
			Engine.Reset();
		}

		protected static T Spawn<T>(string name = null) where T : Component
		{
			return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
		}
	}
}
