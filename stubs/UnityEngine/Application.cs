// Stand-in for UnityEngine.Application: levels (empty: scenes are engine assets), quitting, the data folder and platform facts.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		private static readonly List<string> levels = new List<string>();
		private static string dataPath = Path.Combine(Path.GetTempPath(), "standin-data");

		public static int targetFrameRate = -1;
		public static string loadedLevelName { get; private set; } = "";
		public static int loadedLevel { get; private set; }
		/// <summary>
		/// Always LinuxPlayer, whatever the host. Unity reports the real platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }

		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			// Unity's is read-only.
			set { dataPath = value; }
		}

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { Engine.pendingLevel = index < levels.Count ? levels[index] : "Level" + index; }
		public static void LoadLevelAdditive(string name) { Debug.Log("LoadLevelAdditive " + name + ": the stand-in has no scene content to add."); }
		public static void Quit() { Engine.quitRequested = true; }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		internal static void SetLevel(string name)
		{
			if (!levels.Contains(name)) levels.Add(name);
			loadedLevelName = name;
			loadedLevel = levels.IndexOf(name);
		}
		internal static void Reset()
		{
			levels.Clear();
			loadedLevelName = "";
			loadedLevel = 0;
		}
	}
}
