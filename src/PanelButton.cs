/*
 * Lets a UIButton drive a panel change: Awake points the button at InitTransition on this
 * component unless a target or method is already set. InitTransition dismisses the parent panel
 * when dismissThis is set, brings in nextPanel, dismisses extra panels and toggles the listed
 * objects on or off.
 */
using UnityEngine;

public class PanelButton : MonoBehaviour
{
	public UIPanel nextPanel;

	public UIPanel[] OptionalDismissPanels;

	public GameObject[] OptionalEnableObjects;

	public GameObject[] OptionalDisableObjects;

	public bool dismissThis = true;

	private void OnDestroy()
	{
		this.nextPanel = null;
		this.OptionalDismissPanels = null;
		this.OptionalEnableObjects = null;
		this.OptionalDisableObjects = null;
	}

	private void Awake()
	{
		UIButton button = base.GetComponent<UIButton>();
		if (button != null)
		{
			if (button.scriptWithMethodToInvoke == null)
			{
				button.scriptWithMethodToInvoke = this;
			}
			// Only an exactly empty string counts as unset; a null method name is left as it is.
			if (button.methodToInvoke == string.Empty)
			{
				button.methodToInvoke = "InitTransition";
			}
		}
	}

	public void InitTransition()
	{
		if (this.dismissThis)
		{
			base.transform.parent.GetComponent<UIPanel>().Dismiss();
		}
		if (this.nextPanel != null)
		{
			this.nextPanel.BringIn();
		}
		// These three arrays are read without null checks, so each must be assigned, even if
		// empty.
		foreach (UIPanel uipanel in this.OptionalDismissPanels)
		{
			uipanel.Dismiss();
		}
		GameObject[] optionalEnableObjects = this.OptionalEnableObjects;
		for (int i = 0; i < optionalEnableObjects.Length; i++)
		{
			optionalEnableObjects[i].SetActive(true);
		}
		GameObject[] optionalDisableObjects = this.OptionalDisableObjects;
		for (int i = 0; i < optionalDisableObjects.Length; i++)
		{
			optionalDisableObjects[i].SetActive(false);
		}
	}

	public void DismissThis()
	{
		base.transform.parent.GetComponent<UIPanel>().Dismiss();
	}
}
