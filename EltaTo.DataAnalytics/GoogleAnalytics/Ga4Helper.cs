// Stand-in for the analytics service the add-ins report to: it is not rebuilt, nothing is sent.
namespace EltaTo.DataAnalytics.GoogleAnalytics
{
    /// <summary>
    /// Reports usage events to the analytics service.
    /// </summary>
    public static class Ga4Helper
    {
        /// <summary>
        /// Reports that the named action succeeded. No analytics service is configured in this
        /// build, so the event is not sent anywhere.
        /// </summary>
        /// <summary>
        /// Starts tracking for the user, measurement and product of this session. No analytics
        /// service is configured in this build, so nothing is tracked.
        /// </summary>
        public static void InitializeGA4Tracking(string userId, string measurementId, string apiSecret, string appVersion,
                                                 string packageName, string versionMinor)
        {
        }

        public static void SendSuccessEventToGa(string eventName, string value)
        {
        }
    }
}
