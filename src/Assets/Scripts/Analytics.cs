/*
 * Starts GameAnalytics on Awake, then initializes the Facebook SDK, or logs an app activation if
 * it is already initialized.
 */
using GameAnalyticsSDK;
using UnityEngine;

using Facebook;
using Facebook.Unity;

public class Analytics : MonoBehaviour
{

    private void Awake()
    {
        GameAnalytics.Initialize();

        if (!FB.IsInitialized)
        {
            FB.Init();
        }
        else
        {
            FB.ActivateApp();
        }
    }
}
