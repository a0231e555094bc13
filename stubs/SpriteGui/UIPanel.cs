// Stand-in for the 2D sprite/GUI asset's UIPanel and UIPanelManager: bringing a panel in shows it (and dismisses its manager's current panel), dismissing hides it.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public void BringIn()
	{
		UIPanelManager manager = transform.parent != null ? transform.parent.GetComponent<UIPanelManager>() : null;
		if (manager != null)
		{
			if (manager.current != null && manager.current != this) manager.current.Dismiss();
			manager.current = this;
		}
		gameObject.SetActive(true);
	}

	public void Dismiss()
	{
		gameObject.SetActive(false);
		UIPanelManager manager = transform.parent != null ? transform.parent.GetComponent<UIPanelManager>() : null;
		if (manager != null && manager.current == this) manager.current = null;
	}
}

public class UIPanelManager : MonoBehaviour
{
	public UIPanel initialPanel;
	internal UIPanel current;
}
