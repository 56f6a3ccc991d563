// Stand-in for the Facebook SDK for Unity, not its code: no Facebook service here; it logs and keeps its state.
namespace Facebook.Unity;

public static class FB
{
    public static bool IsInitialized { get; private set; }

    public static void Init()
    {
        IsInitialized = true;
        UnityEngine.Debug.Log("FB initialised");
    }

    public static void ActivateApp() => UnityEngine.Debug.Log("FB app activated");
}
