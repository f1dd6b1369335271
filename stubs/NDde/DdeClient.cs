// Stands in for NDde.Client.DdeClient (NDde, Windows DDE for .NET), which is not served. There is no DDE under Mono:
// no server ever answers, so the client never connects and a command fails as it does when the server is not running.
namespace NDde.Client
{
    public class DdeClient
    {
        private readonly string service;
        private readonly string topic;

        public DdeClient(string service, string topic)
        {
            this.service = service;
            this.topic = topic;
        }

        public bool IsConnected { get; private set; }

        public void Connect()
        {
            throw new DdeException("The client failed to connect to \"" + service + "|" + topic + "\": no DDE server answers.");
        }

        public void Execute(string command, int timeout)
        {
            throw new DdeException("The client is not connected.");
        }
    }
}
