using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public interface IPlatformLeaderboardEntry
{
	string Username { get; }
	int Score { get; }
	int Rank { get; }
}

public enum LeaderboardFilterType
{
	/// <summary>
	/// Explicit values keep each filter's number fixed if members are reordered.
	/// </summary>
	All      = 0,
	Friends  = 1,
	Me       = 2,
}

public struct LeaderboardFilterInfo
{
	public LeaderboardFilterType type;
	/// <summary>
	/// Untyped, so its meaning depends on type; callers cast it themselves.
	/// </summary>
	public object data;
}

public struct LeaderboardRange
{
	public int startIndex;
	public int count;
}
public enum DLCItems
{
	EndlessExpansion,
	FinalCut
}
public interface IPlatform
{
	/// <summary>
	/// Returns an IEnumerator so it runs as a coroutine; OnInit signals completion, not the method
	/// returning.
	/// </summary>
	IEnumerator Init(Action OnInit);
	bool HasOnScreenKeyboard();
	
	// Cloud Saves
	bool HasCloudSaves();

	bool SupportsLocalMultiplayer();

	bool SupportsQuitButton();

	bool SupportsVR();

	bool HasTwitter();

	bool ShowInGameAchievementBanner();
	
	bool AimAssist();
	
	bool SupportsStoreButton();
	
	bool OverlyCautiousAboutCopywrite();
	
	bool HasNetworkLeaderboards();

	bool DisplaysNetworkLeaderboards();
	/// <summary>
	/// Should The controller ignore interaction, for when the native platform is processing command instead
	/// </summary>
	/// <returns><c>true</c> if the controller class should return nothing/idle when controller input is asked for; otherwise, <c>false</c>.</returns>
	bool IgnoreControllerInput();
	//Sometimes on specific platforms we need to know the the display ratio is correct and not a stretched value accross the platforms design rations
	float SystemDisplayRatio();
	bool ComesWithEndless();
	bool ComesWithFinalCut();

	string GetDeviceID();

	string GetTimeString();

	// Single save slot, locally
	IEnumerator Save(string saveString, Action OnSuccess, Action<string> OnFailure);
	/// <summary>
	/// Single local slot, unlike the cloud calls, which take a slot index.
	/// </summary>
	IEnumerator Load(Action<string> OnSuccess, Action<string> OnFailure);

	// Multiple save slots, cloud based
	IEnumerator PushCloudSave(string saveString, int saveSlotIndex, Action OnSuccess, Action<string> OnFailure);
	IEnumerator PullCloudSave(int saveSlotIndex, Action<string> OnSuccess, Action<string> OnFailure);

	// Leaderboards
	IEnumerator SubmitScore(string leaderboardName, int score, Action<IPlatformLeaderboardEntry> OnSuccess, Action<string> OnFailure);
	/// <summary>
	/// Results arrive through OnSuccess after the coroutine finishes, never as a return value.
	/// </summary>
	IEnumerator GetScores(string leaderboardName, LeaderboardFilterInfo filterInfo, Action<List<IPlatformLeaderboardEntry>, int> OnSuccess, Action<string> OnFailure);

	// Achievements
	bool DecoratedAchievementsAreEqual(object Achievement1, object Achievement2);
	/// <summary>
	/// Decorated achievements are typed as object, so compare them with
	/// DecoratedAchievementsAreEqual rather than ==.
	/// </summary>
	void DecorateAchievements(AchievementSystem system);
	void UpdateAchievementProgress(OrganTrailAchievement achievement, int Progress);
	void UnlockAchievement(OrganTrailAchievement achievement);
	bool IsAchievementUnlocked(OrganTrailAchievement achievement);
	string GetProperAchievementWord();

	// Keyboard
	void ShowKeyboard(string title, string initialString, UITextField textField, Action<string, UITextField> OnFinished, Action<UITextField> OnCanceled);

	// Store
	void OpenStore();

    // External Leaderboards (e.g. GameCenter, GooglePlay)
	void OpenExternalLeaderboardScreen();

    string GetExternalLeaderboardString();
	/// <summary>
	/// Asked per item, so each DLCItems member needs its own ownership check.
	/// </summary>
	bool UserOwnsDLC(DLCItems item);
}
