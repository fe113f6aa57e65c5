// Stand-in for the ad service (UnityEngine.Advertisements): always ready; Show logs and calls back with the result the host set.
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
        // Host/test hook: the result every Show reports.
        public static ShowResult HostResult = ShowResult.Finished;

        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Advertisement.Show " + placementId + ": " + HostResult);
            showOptions.resultCallback?.Invoke(HostResult);
        }
    }
}
