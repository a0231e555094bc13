/*
 * With SteamApps.StandInOwned set, the first scene runs up to the title and leaves a remote save
 * that holds the Skins entry and ends with the end marker. Without it, the engine is asked to quit
 * before the title loads.
 */
using System.IO;
using Steamworks;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class StartTests : GameTest
	{
		[Fact]
		public void OwnedTheFirstSceneStartsUpAndLoadsTheTitle()
		{
			SteamApps.StandInOwned = true;
			Program.LoadFirstScene();

			Engine.Run(600);

			Assert.False(Engine.QuitRequested);
			Assert.True(CoreStuff.Instance.GameReady);
			Assert.Equal("Title", Application.loadedLevelName);
			Assert.Empty(Engine.Exceptions);
			string save = File.ReadAllText(Path.Combine(DataPath, "SteamRemoteStorage", "organtrailcloud.txt"));
			Assert.Contains("Skins : 00000000000000000 : System.String", save);
			Assert.EndsWith("SAVEFILEEND1234", save.Trim());
		}

		[Fact]
		public void UnownedTheGameQuitsAtStart()
		{
			Program.LoadFirstScene();

			Engine.Run(600);

			Assert.True(Engine.QuitRequested);
			Assert.NotEqual("Title", Application.loadedLevelName);
		}
	}
}
