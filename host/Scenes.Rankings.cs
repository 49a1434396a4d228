/*
 * Builds the main scene's rankings and cloud save: a RankingCloudAdapter with one leaderboard
 * entry for each RCLeaderboard value and one achievement entry for each RCAchievement value, then
 * the ranking and save managers, a conflict screen and the menu's cloud button. The adapter is
 * created before SaveLoadManager because that manager's Awake depends on it. The screen and the
 * button are linked only through closures: the cloud's conflict button activates the screen, and
 * the screen's back button deactivates it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// Leaderboards, achievements and cloud save.
public static partial class Scenes
{
    /// <summary>
    /// Matched by position to RCLeaderboard's values, so there must be at least one id per enum
    /// value. A shorter array throws IndexOutOfRangeException in the loop below; any extra ids are
    /// ignored.
    /// </summary>
    public static readonly string[] LeaderboardIds = { "leaderboard_cubus", "leaderboard_desertum", "leaderboard_sphaera" };

    static partial void BuildRankings(MainScene s)
    {
        // Created before SaveLoadManager: its Awake uses the adapter's saved-games instance.
        RankingCloudAdapter adapter = Obj("RankingCloudAdapter").AddComponent<RankingCloudAdapter>();
        // Enum.GetValues returns the values sorted by their underlying number, so entry i pairs
        // the i-th value with LeaderboardIds[i], and the first value gets "leaderboard_cubus".
        RCLeaderboard[] boards = (RCLeaderboard[])Enum.GetValues(typeof(RCLeaderboard));
        adapter.m_ANDROIDLeaderboardCfg = new LeaderboardCfg[boards.Length];
        for (int i = 0; i < boards.Length; i++)
        {
            // Scores are reported under the name and pulled under the id: one value for both.
            adapter.m_ANDROIDLeaderboardCfg[i] = new LeaderboardCfg { leaderboardEnum = boards[i], leaderboardName = LeaderboardIds[i], leaderboardId = LeaderboardIds[i] };
        }
        RCAchievement[] achievements = (RCAchievement[])Enum.GetValues(typeof(RCAchievement));
        adapter.m_ANDROIDAchievementsCfg = new AchievementsCfg[achievements.Length];
        for (int i = 0; i < achievements.Length; i++)
        {
            // The achievement id is the enum member's own name.
            adapter.m_ANDROIDAchievementsCfg[i] = new AchievementsCfg { achievementEnum = achievements[i], achievementId = achievements[i].ToString() };
        }
        // An empty array rather than null means no hidden achievements are configured.
        adapter.m_hiddenAchievements = new AchivementReveal[0];

        Obj("GooglePlayRankingManager").AddComponent<GooglePlayRankingManager>();
        Obj("SaveLoadManager").AddComponent<SaveLoadManager>();

        // The conflict screen: both sides' counts, and the choice between them.
        GameObject conflictScreen = Screen("CloudSaveConflictScreen", s.canvas, false);
        CloudSaveConflictManager conflict = conflictScreen.AddComponent<CloudSaveConflictManager>();
        conflict.localInfo = ConflictInfo("Local", conflictScreen);
        conflict.cloudInfo = ConflictInfo("Cloud", conflictScreen);
        Button("LocalSaveButton", conflictScreen, conflict.ChooseLocalSave);
        Button("CloudSaveButton", conflictScreen, conflict.ChooseCloudSave);
        // Back only deactivates the screen; the menu's cloud button activates it again.
        conflict.backButton = Button("ConflictBackButton", conflictScreen, () => conflictScreen.SetActive(false));

        // The cloud button on the menu: a spinner while loading, the conflict button when one waits.
        CloudButton cloud = UIObj("CloudButton", s.menuScreen).AddComponent<CloudButton>();
        cloud.holder = UIObj("CloudHolder", cloud.gameObject);
        cloud.loadingImage = Image("CloudLoading", cloud.holder);
        cloud.conflictImage = Image("CloudConflict", cloud.holder);
        cloud.conflictButton = Button("CloudConflictButton", cloud.holder, () => conflictScreen.SetActive(true));
    }

    /// <summary>
    /// Creates one side's six labels directly under the screen, named by prefix: for side "Local"
    /// these are LocalShips, LocalUpgrades, LocalWorlds, LocalCoins, LocalDate and LocalTime.
    /// </summary>
    private static CloudSaveConflictManager.SaveConflictInfo ConflictInfo(string side, GameObject screen)
    {
        return new CloudSaveConflictManager.SaveConflictInfo
        {
            shipCountText = Label(side + "Ships", screen),
            upgradeCountText = Label(side + "Upgrades", screen),
            worldCountText = Label(side + "Worlds", screen),
            coinCountText = Label(side + "Coins", screen),
            dateText = Label(side + "Date", screen),
            timeText = Label(side + "Time", screen)
        };
    }
}
