/*
 * Wires a UI button so that pressing it can fade out the music. It then loads the named level or,
 * when no name is set and scavenge is on, launches a scavenge combat from a fixed template.
 */
using UnityEngine;

public class LevelChange : MonoBehaviour 
{
	public string LevelToLoad;
	public bool		scavenge 	= false;
	public bool		fadeMusic 	= false;
	public float	fadeOutTime = 0.0f;
	
	private void Awake( )
	{
		UIButton button = GetComponent<UIButton>();
		if(button.scriptWithMethodToInvoke == null)
		{
			button.scriptWithMethodToInvoke = this;
		}
		
		// Defaults are filled only where the inspector left them unset, so a button already wired
		// elsewhere keeps its target.
		if(button.methodToInvoke == string.Empty)
		{
			button.methodToInvoke = "ChangeLevel";	
		}
			
	}
	
	public void ChangeLevel() 
	{
		if( fadeMusic == true )
		{
			AudioManager.Instance.FadeOutMusic( fadeOutTime, 0 );	
		}
		
		if( !string.IsNullOrEmpty( LevelToLoad ))
		{
			GameManager.Transition( LevelToLoad );
		}
		else if( scavenge == true )
		{
			Stats.LaunchCombat(Stats.CombatTemplate.ScavengeTemplate( 40.0f, 4, 6, 16, 0.2f, 0.05f, 5.0f, 35.0f, 1.0f, Stats.LocationType.LOC_NoOverride, "ScavengeTemplate" ));
		}
	}
	
}
