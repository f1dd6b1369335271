/*
 * String constants naming the error request and response messages and UI events for suspend,
 * resume, culture change, screen collection removal and async responses. Being const, their values
 * compile into each referencing assembly.
 */
namespace UIMessagesLibrary
{
    /// <summary>
    /// This class encapsulates Constants.
    /// </summary>
    public class Constants
    {
        public const string RQST_ERROR = "errorRqst";
        public const string RSP_ERROR = "errorRsp";
        public const string EVNT_SUSPEND_UI = "suspendUIEvent";
        public const string EVNT_RESUME_UI = "resumeUIEvent";
        public const string EVNT_CHANGE_CULTURE_UI = "changeUICultureEvent";
        public const string EVNT_REMOVE_SCREEN_COLLECTION = "RemoveScreenCollectionFromUIOwner";
        public const string EVNT_ASYNC_RESP = "UIDtmAsyncResponseEvent";
    }
}
