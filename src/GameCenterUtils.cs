/*
 * Signs the player into the social platform through Google Play Games and sends leaderboard scores
 * and achievements. Calls made while not authenticated are dropped, except ShowScores, which
 * starts sign-in instead. A successful sign-in immediately reports the current score.
 */
using UnityEngine;

public class GameCenterUtils : MonoBehaviour {

    /// <summary>
    /// Static, so sign-in is requested only once per run even when scenes create new instances.
    /// </summary>
    static bool yaHePreguntadoNoMolestar = false;

    void Awake() {
        // Keeps this object alive across scene loads.
        DontDestroyOnLoad(transform.gameObject);
        GooglePlayGames.PlayGamesPlatform.Activate();
    }

    void Start() {
        if (!yaHePreguntadoNoMolestar) {
            Social.localUser.Authenticate(AuthenticateSuccess);
            yaHePreguntadoNoMolestar = true;
        }
    }

    public static void ReportScore() {
        string id_s = "score";
        string id_se = "score_easy";
        // These reassignments replace the literals above, so only these two ids are used.
        id_s = "LEADERBOARD_ID_NORMAL";
        id_se = "LEADERBOARD_ID_EASY";
        if (Social.localUser.authenticated) {
            int score = GameData.GetTotalStars();
            // Score is the star total for the active difficulty; NORMAL posts to one board, any
            // other difficulty to the easy one.
            string id = LevelConfig.GetDifficulty().Equals(Difficulty.NORMAL) ? id_s : id_se;
            Social.ReportScore( score
                ,id
                , ReportSuccess);
        }
    }

    public static void ReportAchievement(string id) {
        if (Social.localUser.authenticated) {
            // 100 marks the achievement as fully complete.
            Social.ReportProgress(id, 100, ReportSuccess);
        }
    }

    public static void ShowScores() {
        Debug.Log("autenticated?" + Social.localUser.authenticated);
        if (Social.localUser.authenticated) {
            Social.ShowLeaderboardUI();
        }
        else {
            Debug.Log("Not autenticated, autenticate");Social.localUser.Authenticate(AuthenticateSuccess);
        }
    }

    static void AuthenticateSuccess(bool isTrue) {
        if (isTrue) {
            Debug.Log("Game center autenticate");
            ReportScore();
        }
        else {
            Debug.Log("Game center autenticate fail");
        }
    }

    static void ReportSuccess(bool isTrue) {
        if (isTrue) {
            Debug.Log("Game center score sent");
        }
        else {
            Debug.Log("Game center score fail");
        }
    }

}
