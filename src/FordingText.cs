/*
 * Writes the crossing intro at Start, naming the horde's size and disposition from FordingState in
 * lower case.
 */
using UnityEngine;

public class FordingText : MonoBehaviour {
    public FordingState fordingState;
    public SpriteText text;

    void OnDestroy()
    {
        fordingState = null;
        text = null;
    }
	// Use this for initialization
	void Start () 
    {
        text.Text = "You must cross a horde of zombies in order to continue on the road. The horde in front of you is currently " + fordingState.hordeSize.ToString().ToLower() + " in size, and appears to be " +fordingState.hordeDisposition.ToString().ToLower() + ".";
	}
}
