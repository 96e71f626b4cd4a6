// Stand-in for Facebook.Unity.FB: initialises at once and calls back; app activation and log-out only log.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp() => Debug.Log("FB: ActivateApp");

        public static void LogOut() => Debug.Log("FB: LogOut");
    }
}
