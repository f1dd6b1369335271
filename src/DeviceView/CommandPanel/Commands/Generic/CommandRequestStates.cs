namespace DeviceView.CommandPanel.Commands.Generic
{
    /// <summary>
    /// Values of <c>CommandBase.CommandRequestState</c> (an integer data component): no request, a request sent
    /// and waiting for its answer, the request accepted (new request) or refused (cancel request).
    /// </summary>
    public static class CommandRequestStates
    {
        public const int NewCancelRequest = -1;

        public const int NoRequest = 0;

        public const int WaitingForRequest = 1;

        public const int NewRequest = 2;
    }
}
