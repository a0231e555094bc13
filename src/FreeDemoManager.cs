/*
 * Limits players without the endless expansion to a timed demo session that survives restarts. A
 * single persistent instance loads the session start time from PlayerPrefs. The road scene starts
 * the countdown through onRoadLoadedPostTutorial if none is running. Every frame, Update forgets a
 * start time older than numHoursBeforeCanPlayAgain. Once countdownDurationSecs have passed since
 * the start, it loads the purchase level from any scene except the title and the initializer.
 * DateTime.MinValue marks that no countdown is running.
 */
using UnityEngine;
using System;

public class FreeDemoManager : MonoBehaviour
{
	private const string PPKEY_OLD_TIMER_STARTED_TIME = "PPKEY_OLD_TIMER_STARTED_TIME";
	private static FreeDemoManager _instance;

	public bool debugClearPlayerPrefsNextFrame = false;

	public float countdownDurationSecs = 600;
	public string forceLevelLoadAfterCountdownEnd = "BuyGameLevel";
	/// <summary>
	/// 5/60 hours is five minutes.
	/// </summary>
	public double numHoursBeforeCanPlayAgain = 5.0 / 60;

	private DateTime countdownStartedTime = DateTime.MinValue;




	public static FreeDemoManager getInstance() {
		return _instance;
	}

	public static void onRoadLoadedPostTutorial() {
		if (_instance == null) { return; }
		
		_instance.attemptToStartCountdown();
	}

	private void Awake() {
		if (_instance != null) {
			Debug.LogWarning("There can be only one " + this + "! Self-destructing");
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);

		if (PlayerPrefs.HasKey(PPKEY_OLD_TIMER_STARTED_TIME)) {
			// The start time is stored as the text of a DateTime.ToBinary value and read back with
			// FromBinary.
			long binaryTime = Convert.ToInt64(PlayerPrefs.GetString(PPKEY_OLD_TIMER_STARTED_TIME));
			this.countdownStartedTime = DateTime.FromBinary(binaryTime);
		}
		checkTimerIsAncient();
	}

	private void Update() {
		if (Stats.bOwnsEndlessExpansion) { return; }
		
		checkTimerIsAncient();

		if (hasCountdownExpired()) {
			ensureGameplayIsStopped();
		}

		if (Debug.isDebugBuild && debugClearPlayerPrefsNextFrame) {
			PlayerPrefs.DeleteKey(PPKEY_OLD_TIMER_STARTED_TIME);
			debugClearPlayerPrefsNextFrame = false;
		}
	}

	private void checkTimerIsAncient() {
		// For example, a start at 12:00 with 5/60 hours is forgotten from 12:05 on.
		if (DateTime.Now >= this.countdownStartedTime.AddHours(this.numHoursBeforeCanPlayAgain)) {
			this.countdownStartedTime = DateTime.MinValue;
		}
	}

	private void ensureGameplayIsStopped() {
		if (Stats.bOwnsEndlessExpansion) { return; }

		// Comparing against the current scene name stops the load from repeating once the target
		// level is loaded.
		if (forceLevelLoadAfterCountdownEnd != null
			&& Application.loadedLevelName != forceLevelLoadAfterCountdownEnd
			&& Application.loadedLevelName != "Title"
			&& Application.loadedLevelName != "GameIntializer") {
			AudioManager.Instance.StopMusic();
			Application.LoadLevel(forceLevelLoadAfterCountdownEnd);
		}
	}

	private void attemptToStartCountdown() {
		if (hasCountdownBeenStarted()) { return; }

		this.startCountdown();
	}

	private bool hasCountdownBeenStarted() {
		return ! (this.countdownStartedTime.CompareTo(DateTime.MinValue) == 0);
	}

	private void startCountdown() {
		if (Stats.bOwnsEndlessExpansion) { return; }

		this.countdownStartedTime = DateTime.Now;

		PlayerPrefs.SetString(PPKEY_OLD_TIMER_STARTED_TIME, this.countdownStartedTime.ToBinary().ToString());
		PlayerPrefs.Save();
	}

	private bool hasCountdownExpired() {
		if (Stats.bOwnsEndlessExpansion) { return false; }

		if (! this.hasCountdownBeenStarted()) { return false; }

		// Expires only strictly after start plus duration: 600 s from 12:00 means after 12:10:00.
		var compareResult = DateTime.Now.CompareTo(this.getCountdownExpirationTime());
		return compareResult > 0;
	}

	private DateTime getCountdownExpirationTime() {
		return this.countdownStartedTime.AddSeconds(this.countdownDurationSecs);
	}
}
