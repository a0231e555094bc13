/*
 * Runs a sync each time the panel is enabled, unless one is already running. It freezes game time,
 * waits for the global data sync, then tests the current save slot for a cloud conflict, or skips
 * the test when shouldSkip is set. A conflict stores both tables on CoreStuff and loads the
 * CloudConflict scene; otherwise time resumes and the panel hides. Disabling clears the busy
 * flags, so the next enable starts over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResumePanel : MonoBehaviour {
	
	private void OnEnable() {
		if(!this.syncingGlobalProgress && !this.syncingCloudSave) {
			base.StartCoroutine(this.ResumeLogic());
		}
	}
	
	private void OnDisable() {
		this.syncingGlobalProgress = false;
		this.syncingCloudSave = false;
	}
	
	private IEnumerator ResumeLogic() {
		Debug.Log("DoGlobalDataSync");
		Time.timeScale = 0f;
		this.syncingGlobalProgress = true;
		// Waiting on the nested coroutine keeps the slot test from starting until the global sync
		// finishes.
		yield return base.StartCoroutine(CoreStuff.Instance.DoGlobalDataSync());
		this.syncingGlobalProgress = false;
		this.syncingCloudSave = true;
		Debug.Log("Complete, syncing cloud save");
		if(!this.shouldSkip) {
			Debug.Log("Test Slot Conflict");
			CoreStuff.Instance.TestSlotConflict(Stats.CurrentSaveSlot, new Action<bool, Hashtable, Hashtable>(this.OnSyncTestComplete));
		}
		else {
			Debug.Log("Do Skip!");
			this.OnSyncTestComplete(false, null, null);
		}
		yield break;
	}
	
	private void OnSyncTestComplete(bool conflictFound, Hashtable local, Hashtable cloud) {
		Debug.Log("Resume Panel OnSyncTestComplete");
		this.syncingCloudSave = false;
		int currentSaveSlot = Stats.CurrentSaveSlot;
		if(conflictFound) {
			Debug.Log("Load CloudConflict scene");
			RadiationDripManager.RecycleAll();
			GameManager.pauseMenu.GetComponent<PauseMenu>().BackButton();
			CoreStuff.Instance.LatestSyncLocal = local;
			CoreStuff.Instance.LatestSyncCloud = cloud;
			GameManager.LastLevel = string.Empty;
			Application.LoadLevel("CloudConflict");
		}
		else {
			Debug.Log("Disable resume panel!");
			Time.timeScale = 1f;
			GameManager.resumePanel.SetActive(false);
		}
	}
	
	private bool syncingGlobalProgress;
	
	private bool syncingCloudSave;
	
	private bool shouldSkip;
}
