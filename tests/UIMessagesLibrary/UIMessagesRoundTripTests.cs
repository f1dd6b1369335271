/*
 * Each message goes through a BinaryFormatter round trip. The test then checks three things: the
 * runtime type, the fields inherited from the base message (PanelId, RequestForMonoProcPanel), and
 * the fields the subclass adds.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;
using Xunit;

namespace DriveDtm.Tests.UIMessagesLibrary
{
    /// <summary>
    /// A panel's request and its presenter's response cross the process boundary serialized (UiComRequestMessage,
    /// UiComResponseMessage): each message must come back with the base data and its own data.
    /// </summary>
    public class UIMessagesRoundTripTests
    {
        /// <summary>
        /// Serializes into a memory stream and deserializes from it. The formatter restores the
        /// runtime type, so the cast back to T yields the derived message even when T is the base
        /// type.
        /// </summary>
        private static T RoundTrip<T>(T message)
        {
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, message);
                // After Serialize the stream sits at its end, so it must be rewound before
                // Deserialize.
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        [Fact]
        public void PerformActionRequestComesBackWithPanelActionAndArguments()
        {
            // The variable is typed as the base message, so the derived type that IsType checks
            // must come back from the stream, not from the static type.
            UiRequestMessage sent = new PerformActionRqst("DeviceView.ActionArea")
            {
                ActionId = "ExecuteGlobalAction",
                Arguments = new object[] { "ApplyAction", 3 },
                RequestForMonoProcPanel = true
            };

            var received = Assert.IsType<PerformActionRqst>(RoundTrip(sent));

            Assert.Equal("DeviceView.ActionArea", received.PanelId);
            Assert.True(received.RequestForMonoProcPanel);
            Assert.Equal("ExecuteGlobalAction", received.ActionId);
            // The arguments mix a string and a boxed int. Equality is element by element, so the 3
            // must come back as an int to match.
            Assert.Equal(new object[] { "ApplyAction", 3 }, (object[])received.Arguments);
        }

        [Fact]
        public void ExtendedResponseKeepsTheDataOfTheResponseItExtends()
        {
            UiResponseMessage sent = new PerformActionRspExt("DeviceView.ActionArea")
            {
                ActionId = "GetSupportedActions",
                Success = true,
                Result = new[] { "OKAction", "CancelAction" }
            };

            var received = Assert.IsType<PerformActionRspExt>(RoundTrip(sent));

            Assert.Equal("DeviceView.ActionArea", received.PanelId);
            // RequestForMonoProcPanel is never set on this response, so the default false must
            // survive the round trip.
            Assert.False(received.RequestForMonoProcPanel);
            Assert.Equal("GetSupportedActions", received.ActionId);
            Assert.True(received.Success);
            Assert.Equal(new[] { "OKAction", "CancelAction" }, (string[])received.Result);
        }
    }
}
