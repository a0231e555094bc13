/*
 * Checks that one engine step, which runs the generator's Awake, fills NameGenerator's noun list,
 * and that the generator then gives a non-blank town name starting with a capital or a listed
 * prefix.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class PlaceNameTests : GameTest
	{
		[Fact]
		public void TheGeneratorLoadsItsNounsOnAwakeAndNamesATown()
		{
			Spawn<NameGenerator>();
			Engine.Step();

			Assert.NotEmpty(NameGenerator.NounList);
			string name = NameGenerator.GenerateNewName(true);
			Assert.False(string.IsNullOrWhiteSpace(name));
			Assert.True(char.IsUpper(name.Replace("St. ", "").Replace("New ", "")[0]) || name.StartsWith("San ") || name.StartsWith("Las ") || name.StartsWith("Los "));
			Assert.Empty(Engine.Exceptions);
		}
	}
}
