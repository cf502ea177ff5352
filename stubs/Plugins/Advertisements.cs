// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that is not rebuilt here.
// A placement is ready once initialized with a game id; a video always plays to its end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static string gameId;

        public static void Initialize(string id)
        {
            gameId = id;
            Debug.Log("Unity Ads initialized, game id " + id);
        }

        public static bool IsReady(string placementId) => !string.IsNullOrEmpty(gameId);

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad shown: " + placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }

        public static class Banner
        {
            public static void Show(string placementId) => Debug.Log("Banner shown: " + placementId);
            public static void Hide() => Debug.Log("Banner hidden");
        }

        internal static void Reset() => gameId = null;
    }
}
