// Stand-in for Unity Ads (UnityEngine.Advertisements), not its code: no ad network here. Show logs what it shows and
// answers Finished once initialised, Failed before.
using System;

namespace UnityEngine.Advertisements;

public static class Advertisement
{
    public static bool isSupported = true;
    static bool initialized;

    public static void Initialize(string gameId, bool testMode) => initialized = true;

    public static void Show(string placementId, ShowOptions options)
    {
        Debug.Log("Ads: showing " + placementId);
        // Calls back at once, unlike Unity Ads.
        options.resultCallback(initialized ? ShowResult.Finished : ShowResult.Failed);
    }
}

public class ShowOptions
{
    public Action<ShowResult> resultCallback;
}

public enum ShowResult
{
    Failed, Skipped, Finished
}
