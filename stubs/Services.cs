// Stand-in for Unity Ads and Unity IAP. There is no ad service here: no ad is ever ready and a shown one fails. Nothing in the game calls into Purchasing: the namespace alone.
using System;

namespace UnityEngine.Advertisements
{
    /// <summary>
    /// Unity Ads also has Skipped; this stub lacks it.
    /// </summary>
    public enum ShowResult { Finished, Failed }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) => false;

        public static void Show(string placementId, ShowOptions options)
        {
            if (options != null && options.resultCallback != null)
                options.resultCallback(ShowResult.Failed);
        }
    }
}

namespace UnityEngine.Purchasing
{
}
