/*
 * Connects the game to Google Play Games. Start makes Play Games the backend for Unity's Social
 * API and signs the user in. After that, the static methods let other scripts report achievements
 * and a leaderboard score without holding a reference to this component. Every report and UI call
 * first checks sign-in, so nothing reaches the service while the user is signed out. Reports made
 * while signed out are dropped rather than queued, while the two UI methods start sign-in instead.
 */
using UnityEngine;
using GooglePlayGames;

public class GPServices : MonoBehaviour
{
    private const string _leaderboardID = "YOUR_LEADERBOARD_ID";
    private const string _knockoutAchievementID = "YOUR_KNOCKOUT_ACHIEVEMENT_ID";
    private const string _threeLivesAchievementID = "YOUR_THREE_LIVES_ACHIEVEMENT_ID";
    private const string _berserkerAchievementID = "YOUR_BERSERKER_ACHIEVEMENT_ID";
    private const string _timeAchievementID = "YOUR_TIME_ACHIEVEMENT_ID";
    private const string _goalFarmerAchievementID = "YOUR_GOAL_FARMER_ACHIEVEMENT_ID";
    private const string _shotManiacAchievementID = "YOUR_SHOT_MANIAC_ACHIEVEMENT_ID";

    // Use this for initialization
    void Start ()
    {
        // Activate must run before Authenticate so that Social.localUser and Social.Active go to
        // Play Games; the cast of Social.Active in ShowLeaderboard relies on this.
        GooglePlayGames.PlayGamesPlatform.Activate();
        LoginUser();
    }

    private void LoginUser()
    {
        // The result is ignored; the other methods ask IsAuthenticated each time to learn the
        // sign-in state.
        Social.localUser.Authenticate((bool success) => {
        });
    }

    public static void UnlockKnockoutAchievement()
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            // Report Progress
            Social.ReportProgress(_knockoutAchievementID, 100.0, (bool success) => {
                // callback
            });
        }
    }

    public static void UnlockBerserkerAchievement()
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            // Report Progress
            Social.ReportProgress(_berserkerAchievementID, 100.0, (bool success) => {
                // callback
            });
        }
    }

    public static void UnlockThreeLivesAchievement()
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            // Report Progress
            Social.ReportProgress(_threeLivesAchievementID, 100.0, (bool success) => {
                // callback
            });
        }
    }

    public static void UnlockTimeAchievement()
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            // Report Progress
            Social.ReportProgress(_timeAchievementID, 100.0, (bool success) => {
                // callback
            });
        }
    }

    public static void UnlockGoalFarmerAchievement()
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            // Report Progress
            Social.ReportProgress(_goalFarmerAchievementID, 100.0, (bool success) => {
                // callback
            });
        }
    }

    public static void UnlockShotManiacAchievement()
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            // Report Progress
            Social.ReportProgress(_shotManiacAchievementID, 100.0, (bool success) => {
                // callback
            });
        }
    }

    public static void PostScoreToLeaderboard(int goals)
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            // The score is sent as given; GameManager passes successful shots, so 20 shots with 5
            // failed posts 15.
            Social.ReportScore(goals, _leaderboardID, (bool success) => {
                // callback
            });
        }
    }

    public void ShowLeaderboard()
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(_leaderboardID);
        }
        else
        {
            // When signed out, a tap starts sign-in instead of showing anything, and the user must
            // tap again once it succeeds.
            LoginUser();
        }
    }

    public void ShowAchievements()
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            LoginUser();
        }
    }

} // Class
