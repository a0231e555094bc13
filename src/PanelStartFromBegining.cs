/*
 * On Start, brings in the initial panel of the UIPanelManager on the same object.
 */
using UnityEngine;

public class PanelStartFromBegining : MonoBehaviour
{
	private void Start()
	{
		base.GetComponent<UIPanelManager>().initialPanel.BringIn();
	}
}
