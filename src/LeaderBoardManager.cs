using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;

public class LeaderBoardManager : MonoBehaviour
{
    string iOSLeaderBoardId = "YOUR_IOS_LEADERBOARD_ID";
    string AndroidLeaderboard = "YOUR_ANDROID_LEADERBOARD_ID";

    public static LeaderBoardManager Instance;
    bool initializationSuccessFull;

    /// <summary>
    /// Keeps the first instance across scene loads; later copies destroy their own GameObject.
    /// </summary>
    void Awake() {
        if (Instance == null)
        {
            //if not, set instance to this
            Instance = this;
        }
        //If instance already exists and it's not this:
        else if (Instance != this)
        {
            //Then destroy this object. This enforces our singleton pattern, meaning there can only ever be one instance of this object.
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// A failed login leaves the flag false, so the next showLeaderBoard call tries to authenticate
    /// again.
    /// </summary>
    private void ProcessAuthentication(bool success) {
        if (success) {
            initializationSuccessFull = true;
            showLeaderBoard();
        }
    }

    public void ReportScore(long score)
    {
        if (initializationSuccessFull)
        {
            string leaderboardId = AndroidLeaderboard;

            Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardId);

            // The result is ignored, so a failed report is not retried.
            Social.ReportScore(score, leaderboardId, success =>
            {
                return;
            });
        }
    }

    public void showLeaderBoard() {
        if (initializationSuccessFull) {
            // CurrentLevel minus one is reported, and values of 0 or below are not sent.
            long currentLevel = PlayerPrefs.GetInt("CurrentLevel") - 1;

            if (currentLevel > 0) {
                ReportScore(currentLevel);
            }

            Social.ShowLeaderboardUI();
        } else {
            Social.localUser.Authenticate(ProcessAuthentication);
        }
    }

}
