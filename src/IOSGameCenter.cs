/*
 * Implements IRanking on Unity's Social API and Game Center: score reports, leaderboard and
 * achievement screens, and achievement progress. Init must run first, since it builds the
 * enum-to-ID mappings and a cache holding one null RankingData per configured leaderboard. Login
 * authenticates the local user. GameCenterAuthentication then sends SynchronizeScore,
 * SynchronizeAchievement and LoginStateChanged to this GameObject and may start a leaderboard
 * refresh. A refresh loads the configured leaderboards one after another, caches the local user's
 * score and rank, and sends PlayerScoreUpdated once, 0.8 seconds after the last update. Login
 * state and unlocked achievements persist as PlayerPrefs keys.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.SocialPlatforms.GameCenter;

/// <summary>
/// Holds the local user's score and rank from one leaderboard load; OnPlayerScoreUpdated creates it
/// only when the rank is not -1.
/// </summary>
public struct RankingData{

    public RankingData(long score, int rank)
    {
        m_score = score;
        m_rank = rank;
    }

    public long m_score;
    public int m_rank;
}

public class IOSGameCenter : MonoBehaviour, IRanking {

    private IAchievementDescription[]             m_achievementsArr;
    private IAchievement[]                        m_achievementsArrRevealed;
    /// <summary>
    /// Read by GetRankingData. Init adds a key for each configured leaderboard, and its value stays
    /// null until that leaderboard loads with a rank.
    /// </summary>
    private Dictionary<RCLeaderboard, RankingData?>   m_leaderboards;
    private List<LeaderboardCfg>                  m_leaderboardMapping;
    private List<AchievementsCfg>                 m_achievementMapping;
    private List<AchivementReveal>                m_hiddenAchievements;
    /// <summary>
    /// Time.time of the last started refresh; the starting value of -100 lets the first
    /// UpdateLeaderboardsScore call pass the two-second throttle.
    /// </summary>
    private float                                 m_timeLatchLeaderboardUpdate = -100;
    /// <summary>
    /// True at start and after a failed login, so the next successful login that is not a first
    /// login starts a leaderboard refresh.
    /// </summary>
    private bool                                  m_mustUpdateLeaderboardsAfterLogin = true;
    private bool m_isFriendScore;
    private bool m_needReconnect;
    private Coroutine loadAchievements;
    /// <summary>
    /// Replaced on each LoadLeaderboard call.
    /// </summary>
    private ILeaderboard bestScoreLeaderboard; 

    /// <summary>
    /// Gets a value indicating whether this <see cref="IOSGameCenter"/> is authenticated.
    /// </summary>
    /// <value><c>true</c> if is authenticated; otherwise, <c>false</c>.</value>
    public bool p_IsAuthenticated {
        get {
            return Social.localUser.authenticated;
            
        }
    }
    
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="IOSGameCenter"/> was logged in.
    /// </summary>
    /// <value><c>true</c> if was logged in; otherwise, <c>false</c>.</value>
    public bool p_WasLoggedIn {
        get {
            // Only the key's presence counts; the stored value is never read.
            return PlayerPrefs.HasKey("__SocialLogged");
        }
        set {
            if (value)
            {
                PlayerPrefs.SetInt("__SocialLogged", 1);
            }
            else {
                PlayerPrefs.DeleteKey("__SocialLogged");
            }
        }
    }

    /// <summary>
    /// Init the specified leaderboardsCfg and achievementsCfg.
    /// </summary>
    /// <param name="leaderboardsCfg">Leaderboards config.</param>
    /// <param name="achievementsCfg">Achievements config.</param>
    public void Init(LeaderboardCfg[] leaderboardsCfg, AchievementsCfg[] achievementsCfg, AchivementReveal[] hiddenAchievements){
        // Each array must be non-null, since ToList throws ArgumentNullException. The mappings are
        // searched later with First, which throws InvalidOperationException for an enum missing
        // here.
        m_leaderboardMapping    = leaderboardsCfg.ToList();
        m_achievementMapping    = achievementsCfg.ToList();
        m_hiddenAchievements    = hiddenAchievements.ToList();
        m_leaderboards = new Dictionary<RCLeaderboard, RankingData?>();

        foreach(LeaderboardCfg cfg in leaderboardsCfg)
        {
            // Dictionary.Add throws ArgumentException on a duplicate leaderboardEnum, so each
            // leaderboard may appear only once in leaderboardsCfg.
            m_leaderboards.Add(cfg.leaderboardEnum, null);
        }
    }

    /// <summary>
    /// Raises the application pause event.
    /// </summary>
    /// <param name="paused">If set to <c>true</c> paused.</param>
    private void Bridge_OnApplicationPause(bool paused)
    {
    }

    /// <summary>
    /// Login this instance.
    /// </summary>
    public void Login()
    {
        Social.localUser.Authenticate((bool success) => {
            GameCenterAuthentication(success);
        });
    }


    /// <summary>
    /// Gets the ranking data.
    /// </summary>
    /// <returns>The ranking data.</returns>
    /// <param name="leaderboard">Leaderboard.</param>
    public RankingData? GetRankingData(RCLeaderboard leaderboard){
        // Throws KeyNotFoundException for a leaderboard not passed to Init, and returns null until
        // a load has stored data for it.
        return m_leaderboards[leaderboard];
    }

    public void ShowAchievements(){
        Social.ShowAchievementsUI();
    }

    /// <summary>
    /// Reports the leaderboard score.
    /// </summary>
    /// <param name="leaderboard">Leaderboard.</param>
    /// <param name="score">Score.</param>
    public void ReportScore(RCLeaderboard leaderboard, long score)
    {
        // Without authentication the score is dropped without notice. Scores go under the
        // mapping's leaderboardName, while refreshes load by leaderboardId. A successful report
        // makes OnScoreSubmitted schedule a refresh one second later.
        if (p_IsAuthenticated) {
            Social.ReportScore(score, m_leaderboardMapping.First(v => v.leaderboardEnum == leaderboard).leaderboardName, (bool success) => {
                OnScoreSubmitted(success);
            });
        }
    }

    public void ShowLeaderboards(){
        Social.ShowLeaderboardUI();
    }

    public void ShowLeaderboards(RCLeaderboard leaderboard){
        GameCenterPlatform.ShowLeaderboardUI(m_leaderboardMapping.First(v => v.leaderboardEnum == leaderboard).leaderboardName, TimeScope.AllTime);
    }
  
    /// <summary>
    /// Updates the rankings.
    /// </summary>
	public void UpdateRankings() {
        UpdateLeaderboardsScore();
	}    

    
    /// <summary>
    /// Achievements the increment.
    /// </summary>
    /// <param name="achievement">Achievement.</param>
    /// <param name="numsteps">Numsteps.</param>
    public void AchievementIncrement(RCAchievement achievement, int numsteps)
    {
        // IsAchievementHidden and IsAchievementEarned both return false, so only authentication
        // and a positive numsteps gate this method.
        if (p_IsAuthenticated && !IsAchievementHidden(achievement) && !IsAchievementEarned( achievement ) && numsteps > 0) {
            
            string achievementId = m_achievementMapping.First(v => v.achievementEnum == achievement).achievementId;
            // Steps accumulate in PlayerPrefs under the achievement enum's name, and the total
            // keeps growing even after unlock. InverseLerp clamps to 0..1 over 0 to 10000 steps: a
            // total of 2500 gives 0.25 and a report of 25 percent, while 12000 gives 1 and reports
            // 100.
            PlayerPrefs.SetInt("_AchProgress__" + achievement, PlayerPrefs.GetInt("_AchProgress__" + achievement, 0) + numsteps);
            float finalProgress = Mathf.InverseLerp(0f, 10000f, PlayerPrefs.GetInt("_AchProgress__" + achievement, 0));
            // Once a full report succeeds, the unlocked key is set, and after that no further
            // progress for this achievement is ever sent.
            if(!PlayerPrefs.HasKey( "__UNLOCKED_" + achievementId))
            { 
                Social.ReportProgress(achievementId, finalProgress * 100f, (bool success) => {
                    // handle success or failure
                    Debug.Log("Achievement incremented status: " + success);
                    if (success && finalProgress >= 1f)
                    {
                        PlayerPrefs.SetInt("__UNLOCKED_" + achievementId, 1);
                    }
                });
            }

            
        }
    }
    
    /// <summary>
    /// Achievements the unlock.
    /// </summary>
    /// <param name="achievement">Achievement.</param>
    public void AchievementUnlock(RCAchievement achievement)
    {
        // An ID whose unlocked key is already set, by a successful report here or in
        // AchievementIncrement, is not sent again, but achievements are reloaded on every
        // authenticated call.
        if (p_IsAuthenticated) {
            string achievementId = m_achievementMapping.First(v => v.achievementEnum == achievement).achievementId;

            if (!PlayerPrefs.HasKey("__UNLOCKED_" + achievementId)) 
            {
                Social.ReportProgress(achievementId, 100, (bool success) => {
                    if (success) {
                        PlayerPrefs.SetInt("__UNLOCKED_" + achievementId, 1);
                    }
                    Debug.Log("Achievement unlocked status: " + success);
                });
            }
            LoadAchievements();
        }
    }

    /// <summary>
    /// Achievements the reveal.
    /// </summary>
    /// <param name="achievement">Achievement.</param>
    public void AchievementReveal(RCAchievement achievement)
    {
        if (p_IsAuthenticated && IsAchievementHidden(achievement)) {
            string achievementId = m_achievementMapping.First(v => v.achievementEnum == achievement).achievementId;
            if (IsAchievementHidden(achievement))
            {
                Social.ReportProgress(achievementId, 0, (bool success) => {
                    Debug.Log("Achievement unlocked status: " + success);
                });
                LoadAchievements();
            }
            else {
                LoadAchievements();
            }
        }
    }

    /// <summary>
    /// Determines whether this instance is achievement earned.
    /// </summary>
    /// <returns><c>true</c> if this instance is achievement earned; otherwise, <c>false</c>.</returns>
    /// <param name="achievement">Achievement.</param>
    private bool IsAchievementEarned( RCAchievement achievement )
    {
        return false;
    }

    /// <summary>
    /// Determines whether this instance is achievement hidden the specified achievement.
    /// </summary>
    /// <returns><c>true</c> if this instance is achievement hidden the specified achievement; otherwise, <c>false</c>.</returns>
    /// <param name="achievement">Achievement.</param>
    private bool IsAchievementHidden( RCAchievement achievement )
    {
        return false;
    }

    /// <summary>
    /// Loads the achievements.
    /// </summary>
    private void LoadAchievements()
    {
        // The coroutine handle allows one loader at a time; calls made during its one-second wait
        // are ignored.
        if (loadAchievements == null)
            loadAchievements = StartCoroutine(AchievementsLoader());
    }

    private IEnumerator AchievementsLoader()
    {
        // Both Social requests go out after a one-second delay. loadAchievements is cleared right
        // after they are issued, not when their callbacks arrive.
        yield return new WaitForSeconds(1f);
        Debug.Log("LOADING ACHIEVEMENTS ______________________________");
        Social.LoadAchievementDescriptions((IAchievementDescription[] descriptions) => {
            // An empty description array clears m_achievementsArr and sends no
            // OnAchievementsUpdated. An empty achievement list keeps the previous
            // m_achievementsArrRevealed.
            if (descriptions.Length > 0) {
                Debug.Log("Description loaded + " + descriptions.Length);
                m_achievementsArr = descriptions;
                this.SendMessage("OnAchievementsUpdated", SendMessageOptions.DontRequireReceiver);
                
            } else {
                Debug.Log("Failed to load achievement descriptions");
                m_achievementsArr = null;
            }
        });
    
        Social.LoadAchievements((IAchievement[] achievements) => {
        if (achievements.Length > 0)
            {
                m_achievementsArrRevealed = achievements;
                Debug.Log("Load achievements achieved " + achievements.Length );
            } else
            {
                Debug.Log("No achievements returned");
            }
        });
        loadAchievements = null;
    }

    #region Private functions

    
    /// <summary>
    /// Gameses the center authentication.
    /// </summary>
    /// <param name="status">If set to <c>true</c> status.</param>
    private void GameCenterAuthentication(bool status)
    {
        // On the first success since the login key was cleared, this sets the key, sends the sync
        // messages, clears the refresh flag and resets the throttle, so that call starts no
        // leaderboard load. Later successes load leaderboards only while the flag is still true.
        if (status)
        {
            Debug.Log("AUTHENTICATION SUCCESS");
            if (!p_WasLoggedIn)
            {
                p_WasLoggedIn = true;
                this.SendMessage("SynchronizeScore", true, SendMessageOptions.DontRequireReceiver);
                this.SendMessage("SynchronizeAchievement", true, SendMessageOptions.DontRequireReceiver);

                m_mustUpdateLeaderboardsAfterLogin = false;
                m_timeLatchLeaderboardUpdate = -100f;
            }
            this.SendMessage("LoginStateChanged", true, SendMessageOptions.DontRequireReceiver);

            if (m_mustUpdateLeaderboardsAfterLogin) {
                UpdateLeaderboardsScore();
            }
            m_mustUpdateLeaderboardsAfterLogin = false;
            LoadAchievements();
        }
        else {
            // Clearing the login key makes the next success count as a first login, which sends
            // the sync messages again; the refresh flag is also set again.
            m_mustUpdateLeaderboardsAfterLogin = true;
            p_WasLoggedIn = false;
            this.SendMessage("PlayerScoreUpdated", SendMessageOptions.DontRequireReceiver);
            Debug.Log("AUTHENTICATION FAILED");

            this.SendMessage("LoginStateChanged", false, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    /// <summary>
    /// Updates the local scores.
    /// </summary>
    private void UpdateLeaderboardsScore()
    {
         // With a two-second throttle and the last refresh at 10.0, a call at 11.5 is skipped and
         // a call at 12.1 starts a new chain. The chain always starts at mapping index 0, so an
         // empty mapping list throws ArgumentOutOfRangeException.
         if (Time.time > m_timeLatchLeaderboardUpdate + 2.0f)
         {
            m_timeLatchLeaderboardUpdate = Time.time;
            LoadLeaderboard(m_leaderboardMapping[0].leaderboardId);         
         }
    }
    

    private void LoadLeaderboard(string leaderboardId){
        Debug.Log("A11");
        bestScoreLeaderboard = Social.CreateLeaderboard();
        bestScoreLeaderboard.id = leaderboardId;
        // The callback captures this local, so it handles the leaderboard it loaded even after the
        // field has been replaced.
        ILeaderboard leaderboard = bestScoreLeaderboard;
        bestScoreLeaderboard.LoadScores((bool success) =>
        {
            OnPlayerScoreUpdated(success, leaderboard);
        });
    }

    /// <summary>
    /// localUserScore is read whatever success holds. A rank of -1 leaves the cached entry
    /// unchanged. Each stored entry cancels and reschedules ScoreUpdatedNotify, so several quick
    /// updates produce a single PlayerScoreUpdated 0.8 seconds after the last one.
    /// </summary>
    private void OnPlayerScoreUpdated(bool success, ILeaderboard leaderboard){
        Debug.Log("A33");
        
        for (int i = 0; i < m_leaderboardMapping.Count; i++)
        {   
            Debug.Log("A22" + leaderboard.id + " ::" + m_leaderboardMapping[i].leaderboardId);
            if (leaderboard.id.Equals(m_leaderboardMapping[i].leaderboardId))
            {                
                if(leaderboard.localUserScore.rank != -1)
                {
                    m_leaderboards[m_leaderboardMapping[i].leaderboardEnum] = new RankingData(leaderboard.localUserScore.value, leaderboard.localUserScore.rank);
                    if (IsInvoking("ScoreUpdatedNotify"))
                    {
                        CancelInvoke("ScoreUpdatedNotify");
                    }
                    Debug.Log("Updated " + leaderboard.localUserScore.value + " :: " + leaderboard.localUserScore.rank);
                    Invoke("ScoreUpdatedNotify", 0.8f);
                }

                // Starting the next load from inside this callback keeps only one load running at
                // a time. The break ends the scan once that load has started, and the last mapping
                // entry ends the chain.
                if (i+1 < m_leaderboardMapping.Count)
                {
                    LoadLeaderboard(m_leaderboardMapping[i+1].leaderboardId);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// A failed report schedules no refresh. A successful one refreshes after one second, still
    /// subject to the two-second throttle.
    /// </summary>
    private void OnScoreSubmitted(bool success){
        if(success)
        {
            Invoke("UpdateLeaderboardsScore", 1.0f);
        }
        
        Debug.Log("OnScoreSubmited:" + success);
    } 
    
    private void ScoreUpdatedNotify(){
        Debug.Log("OnScoreNotify");
        this.SendMessage("PlayerScoreUpdated", SendMessageOptions.DontRequireReceiver);
    }
    #endregion

    #region Not in use
    public void CheckAchievementNeedReveal(){

    }
    #endregion
}
