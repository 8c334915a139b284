/*
 * Contract for analytics tracking of pages, categorized events and exception messages; each method
 * returns void, so callers cannot await completion.
 */
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Constant.App;

namespace ZALLAFEN.Intranet.App.BL.Service.GoogleAnalytics
{
    public interface IGoogleAnalyticsService
    {
        void TrackPage(Page page);

        void TrackEvent(GoogleAnalyticsEventCategory eventCategory, GoogleAnalyticsEvent eventName);

        void TrackException(string exceptionMessage, bool isFatalException);
    }
}
