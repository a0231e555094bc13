/*
 * Leaves the demo by destroying the persistent core and gamepad objects and reloading the
 * initializer scene. The purchase path first sets BetterPanelManager's panel name to the expansion
 * panel; the menu path clears it.
 */
using UnityEngine;

public class FullGameUnlock : MonoBehaviour
{
	public void BuyExpansion()
	{
		BetterPanelManager.hackOtherActivePanelName = "3_ExpansionPanel";
		Destroy(CoreStuff.Instance.gameObject);
        Destroy(GlobalGamepadHandler.Instance.gameObject);
		Application.LoadLevel("GameIntializer");
	}

	public void ReturnToMainMenu()
    {
		BetterPanelManager.hackOtherActivePanelName = null;
		Destroy(CoreStuff.Instance.gameObject);
		Destroy(GlobalGamepadHandler.Instance.gameObject);
		Application.LoadLevel("GameIntializer");
	}
}
