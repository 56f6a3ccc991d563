// Stand-in for the GameAnalytics SDK, not its code: no analytics service here, so Initialize only logs.
namespace GameAnalyticsSDK;

public static class GameAnalytics
{
    public static void Initialize() => UnityEngine.Debug.Log("GameAnalytics initialised");
}
