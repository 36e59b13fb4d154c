// Stand-in for the ads service: UnityEngine.Advertisements; every shown ad finishes, answered a frame later.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported => true;
        /// Prints `[Ads] placement` and answers ShowResult.Finished through the callback a frame later.
        public static void Show(string placementId = null, ShowOptions showOptions = null)
        {
            Console.WriteLine("[Ads] " + (placementId ?? "video"));
            ServiceStandIn.Later(() => showOptions?.resultCallback?.Invoke(ShowResult.Finished));
        }
    }
}
