/*
 * Tracks the selected tab among tabs and swaps targetOnEnableImportance values when the selection
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadTabs : MonoBehaviour
{
	public List<AutoSpriteControlBase> tabs;
	AutoSpriteControlBase currentTab;
	
	public void ChangedControl(AutoSpriteControlBase newControl)
	{
		if(newControl != null && newControl != currentTab && tabs.Contains(newControl))
		{
			if(currentTab == null)
			{
				currentTab = newControl;
			}
			else
			{
				// With A at 5 and B at 1, moving from A to B leaves B at 5 and A at 1.
				int temp = newControl.targetOnEnableImportance;
				newControl.targetOnEnableImportance = currentTab.targetOnEnableImportance;
				currentTab.targetOnEnableImportance = temp;
				currentTab = newControl;
			}
		}
	}
}
