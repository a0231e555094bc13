using UnityEngine;

/// <summary>
/// Named steps of Stats.TutorialState, which the code otherwise tests as plain numbers. MapEvents
/// sets 12 when it hands out the last scripted road event (the zombie bite); GPS then shows the
/// messages and, once they are done, moves to 13 and returns to the Title scene, where
/// SplashPanel and SaveSlotPanel open the third tutorial panel for 13.
/// </summary>
public enum TutorialState
{
	DontPanicMessages = 12,
}
