/*
 * Holds static app settings shared across the game: the store and service identifiers read by the
 * ad, billing and leaderboard code, plus two pieces of runtime state.
 */
using UnityEngine;

public class GD {
    public static string APPNAME = "Mommy Long Hands";
    public static string APPITUNESURL = "http://links.example/app-ios";
    public static string GAMECENTER_HIGHSCORE_ID = "distance.mommylong";

    //Swarm
    public static int SwarmAppId = 0;
    public static string SwarmAppKey = "YOUR_SWARM_APP_KEY";
    public static int SwarmAppLeaderboardId = 0;
    public static string APPGOOGLEURL = "http://links.example/app-android";
    public static string APPFBIMAGEURL = "http://links.example/app-image";

    public static string HashKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

    //Play game services
    public static string PlayGameLeaderBoardId = "YOUR_PLAY_GAMES_LEADERBOARD_ID";

	//Admob
	public static string AdmobADId = "YOUR_ADMOB_INTERSTITIAL_ID";

    /// <summary>
    /// Reads PlayerPrefs on every access. Any nonzero stored value counts as muted, and a missing
    /// key reads as 0, which is not muted.
    /// </summary>
    public static bool IsMute { get { return !(PlayerPrefs.GetInt("IsMute") == 0); } }
    public static bool IsPurchaseInProgress = false;
}
