/*
 * Both actions reset Time.timeScale to 1 and clear GameManager.LastLevel, then load the Title or
 * Fuck scene.
 */
using UnityEngine;

public class FuckingQuit : MonoBehaviour
{
	public void Quit()
	{
		Time.timeScale = 1f;
		GameManager.LastLevel = string.Empty;
		Application.LoadLevel("Title");
	}

	public void Retry()
	{
		Time.timeScale = 1f;
		GameManager.LastLevel = string.Empty;
		Application.LoadLevel("Fuck");
	}
}
