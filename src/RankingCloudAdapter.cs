/*
 * A singleton hub for game services. Awake reads the GooglePlayConnection singleton instance and
 * adds IOSGameCenter as the ranking implementation and GoogleSaveGame as the save implementation.
 * Start initializes ranking with the Android leaderboard and achievement arrays. Private methods
 * rebroadcast service callbacks through static events, and DetermineNetworkReachability checks
 * connectivity on a background thread that writes a volatile flag.
 */
using System;
using System.IO;                 
using System.Threading;          
using System.Net;      
using UnityEngine;

public class RankingCloudAdapter : Singleton<RankingCloudAdapter>
{
	/// <summary>
	/// These static events stay null until something subscribes, which is why each raiser checks
	/// for null first.
	/// </summary>
	public static System.Action OnPlayerScoreUpdated;
	public static System.Action OnGCActivityWillShow;
	public static System.Action<bool> OnAuthenticationChanged;
	public static System.Action<bool> OnScoreNeedSync;
	public static System.Action<bool> OnAchievementNeedSync;
	public static System.Action<bool> OnSaveGameInitized;
	public static System.Action OnSaveSuccessfullyLoaded;
	public static System.Action OnSaveLoadFailed;

	public LeaderboardCfg[] m_ANDROIDLeaderboardCfg;
	public LeaderboardCfg[] m_IOSLeaderboardCfg;

	public AchievementsCfg[] m_ANDROIDAchievementsCfg;
	public AchievementsCfg[] m_IOSAchievementsCfg;

	public AchivementReveal[] m_hiddenAchievements;

	[HideInInspector]
	public IRanking p_rankingInstance { get; set; }

	[HideInInspector]
	public ISavedGames p_saveGameInstance { get; set; }

	public bool p_isConnectedToInternet { get { return m_isConnectedToInternet; } }
	
	/// <summary>
	/// Written by the worker thread and read on the main thread, and volatile makes the latest
	/// write visible.
	/// </summary>
	private volatile bool m_isConnectedToInternet = false;
	/// <summary>
	/// Set on the main thread before a worker starts and cleared in the worker's finally block, so
	/// at most one check runs at a time.
	/// </summary>
	private volatile bool m_workerRunning;
	private int m_adActionCunter = 0;

	private void Awake()
	{
		// Calls the base Singleton Awake first, since this Awake hides it.
		base.Awake();

		GooglePlayConnection instance = SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance;

		p_rankingInstance = this.gameObject.AddComponent<IOSGameCenter>();
		p_saveGameInstance = this.gameObject.AddComponent<GoogleSaveGame>();
	}

	private void Start()
	{
		// Passes the Android configuration arrays to the ranking instance; the iOS arrays are not
		// used here.
		p_rankingInstance.Init(m_ANDROIDLeaderboardCfg, m_ANDROIDAchievementsCfg, m_hiddenAchievements);
	}

	private void NetworkReachabilityWorker()
	{
		WebClient webClient = null;
		Stream stream = null;

		try
		{
			webClient = new WebClient();
			// Success means only that OpenRead returned without throwing, and the response body is
			// never read.
			stream = webClient.OpenRead("http://www.google.com");
			m_isConnectedToInternet = true;
		}
		catch (WebException webEx)
		{
			Debug.LogError(webEx.Message);
			// Only WebException is caught; other exceptions leave the flag unchanged, although the
			// finally block still runs.
			m_isConnectedToInternet = false;
		}
		finally
		{
			if (webClient != null)
			{
				webClient.Dispose();
			}
			if (stream != null)
			{
				stream.Dispose();
			}
			// Runs on every path, so a later DetermineNetworkReachability call can start a new
			// check.
			m_workerRunning = false;
		}
	}

	private void DetermineNetworkReachability()
	{
		if (m_workerRunning)
		{
			return;
		}

		m_workerRunning = true;
		// The flag is set before the thread starts, so a second call made in the meantime returns
		// early.
		Thread t = new Thread(NetworkReachabilityWorker);
		t.Start();
	}

	private void Login()
	{
		p_rankingInstance.Login();
	}

	/// <summary>
	/// Each raiser like this one forwards to its static event only when it has subscribers.
	/// </summary>
	private void LoginStateChanged(bool isLoggedIn)
	{
		if (OnAuthenticationChanged != null)
		{
			OnAuthenticationChanged(isLoggedIn);
		}
	}

	private void LoginShow()
	{
		if (OnGCActivityWillShow != null)
		{
			OnGCActivityWillShow();
		}
	}

	private void SaveGameInitized(bool success)
	{
		if (OnSaveGameInitized != null)
		{
			OnSaveGameInitized(success);
		}
	}

	private void LeaderboardShown()
	{
		if (OnGCActivityWillShow != null)
		{
			OnGCActivityWillShow();
		}
	}

	private void PlayerScoreUpdated()
	{
		if (OnPlayerScoreUpdated != null)
		{
			OnPlayerScoreUpdated();
		}
	}


	private void OnAchievementsUpdated()
	{
		// After achievements update, asks the ranking instance to reveal any hidden achievements
		// that qualify.
		p_rankingInstance.CheckAchievementNeedReveal();
	}

	private void SynchronizeScore(bool forceUpdate)
	{
		if (OnScoreNeedSync != null)
		{
			OnScoreNeedSync(forceUpdate);
		}
	}

	private void SaveLoadFailed()
	{
		if (OnSaveLoadFailed != null) {
			OnSaveLoadFailed ();
		}
	}

	private void SaveSuccessfullyLoaded()
	{
		if (OnSaveSuccessfullyLoaded != null) {
			OnSaveSuccessfullyLoaded ();
		}
	}

	private void SynchronizeAchievement(bool forceUpdate)
	{
		if (OnAchievementNeedSync != null)
		{
			OnAchievementNeedSync(forceUpdate);
		}
	}
}
