/*
 * Chooses which animation clip the scrolling background sprites play, and checks again every frame
 * after the base class's update. A layer marked bRadiation never changes clips; it only shows or
 * hides its sprites. Any other layer plays the clip named for the current destination's
 * background. In endless mode it uses a stored endless index instead: the background index if
 * bBackground is set, otherwise the environment index. SetAnim sends one clip name to every sprite
 * in spritePrefabs.
 */
using UnityEngine;

public class ApocoBackground : ScrollingBackground {

	public bool bBackground = false;
	public bool bRadiation = false;
	
	
	// Use this for initialization
	public override void Start () {
		base.Start();
		
		CheckSetting();
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
		
		// Running every frame means a change to Stats shows up on the next frame without any other
		// call.
		CheckSetting();
	}

	public void CheckSetting() {
		
		// Radiation layers show their sprites only while Stats.RadiatedRoad is true and hide them
		// otherwise.
		if (bRadiation) {
			foreach (GameObject sprite in spritePrefabs) {
				sprite.GetComponent<PackedSprite>().Hide(!Stats.RadiatedRoad);
			}
		} else if (!Stats.Endless) {
			// A background value matching none of these cases leaves the clip that is already
			// playing.
			switch ((int)Stats.CurrentDestination.background) {
				case ( (int)eBackground.CITY_ONE ) :
					SetAnim("city 1");
				break;
				case ( (int)eBackground.CITY_TWO ) :
					SetAnim("city 2");
				break;
				case ( (int)eBackground.GRASS ) :
					SetAnim("grass");
				break;
				case ( (int)eBackground.MOUNTAIN ):
					SetAnim("mountain");
				break;
				case ( (int)eBackground.DESERT ):
					SetAnim("desert");
				break;
				case ( (int)eBackground.SUBURBS ):
					SetAnim("suburbs");
				break;
				case ( (int)eBackground.FOREST ):
					SetAnim("forest");
				break;
				case ( (int)eBackground.RIVER ):
					SetAnim("river");
				break;
				case ( (int)eBackground.SHORE ):
					SetAnim("shore");
				break;
				case ( (int)eBackground.RADIATED ):
					SetAnim("radiated");
				break;
			}
		} else {
			int psyche;
			// Both stored endless settings hold eBackground values cast to int, so one switch
			// serves either.
			if (bBackground) {
				psyche = Stats.EndlessBackground;
			} else {
				psyche = Stats.EndlessEnvironment;
			}
			
			switch (psyche) {
				case ( (int)eBackground.CITY_ONE ) :
					SetAnim("city 1");
				break;
				case ( (int)eBackground.CITY_TWO ) :
					SetAnim("city 2");
				break;
				case ( (int)eBackground.GRASS ) :
					SetAnim("grass");
				break;
				case ( (int)eBackground.MOUNTAIN ):
					SetAnim("mountain");
				break;
				case ( (int)eBackground.DESERT ):
					SetAnim("desert");
				break;
				case ( (int)eBackground.SUBURBS ):
					SetAnim("suburbs");
				break;
				case ( (int)eBackground.FOREST ):
					SetAnim("forest");
				break;
				case ( (int)eBackground.RIVER ):
					SetAnim("river");
				break;
				case ( (int)eBackground.SHORE ):
					SetAnim("shore");
				break;
				case ( (int)eBackground.RADIATED ):
					SetAnim("radiated");
				break;
			}
		}
	}
	
	public void SetAnim(string clip) {
		// Each clip name must exist on the PackedSprite of every sprite in the list.
		foreach (GameObject sprite in spritePrefabs) {
			sprite.GetComponent<PackedSprite>().PlayAnim(clip);
		}
	}
	
}
