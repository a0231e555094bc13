/*
 * Loads the Title scene once CoreStuff reports GameReady, but no sooner than the fourth Update.
 */
using UnityEngine;

public class GameInitilizer : MonoBehaviour
{
	private int stupidDelay;
	public FirstCloudSync firstCloudSync;

	private void Update()
	{
		if (this.stupidDelay > 2 && CoreStuff.Instance.GameReady)
		{
			Application.LoadLevel("Title");
		}
		else
		{
			this.stupidDelay++;
		}
	}
}
