/*
 * Counts scene starts in a static counter and, on every second start while the saved noads flag is
 * 0, shows a Unity Ads placement. Start bumps the counter and initializes the SDK, Update checks
 * for the count of 2, and the show result is only logged.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using GameAnalyticsSDK;
using UnityEngine.SceneManagement;

public class AdsInGame : MonoBehaviour
{
    private string gameId = "YOUR_GAME_ID";
    public string placementId = "rewardedVideo";
    public static int GameCount;
    public static int noads;
    public static bool checkAds;


    void Start()
    {
        // Static, so the count survives scene reloads; each Start of any instance adds one.
        GameCount = GameCount + 1;
        noads = PlayerPrefs.GetInt("noads");
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(gameId, true);
        }
    }

    void Update()
    {
        // Resetting to 0 repeats the ad every two starts; with noads nonzero the count is never
        // reset.
        if (GameCount == 2 && noads == 0)
        {
            ShowAd();
            GameCount = 0;
        }
    }

    public void ShowAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(placementId, options);
    }
    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");

        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }
}
