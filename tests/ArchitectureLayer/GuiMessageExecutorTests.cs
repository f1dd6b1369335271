using System;
using System.Threading.Tasks;
using ArchitectureLayer.Messages;
using Xunit;

namespace DriveDtm.Tests.ArchitectureLayer
{
    /// <summary>The GUI manager's executor of UI messages, as its business UI messaging uses it.</summary>
    public class GuiMessageExecutorTests
    {
        [Fact]
        public void AResultAskedOnceTheExecutorIsStoppedDoesNotWaitForever()
        {
            GuiMessageExecutor executor = new GuiMessageExecutor();
            executor.Stop();
            IAsyncResult asyncResult = executor.ExecuteAsync(new Func<int>(() => 1), null, null);

            Task<object> end = Task.Run(() => executor.EndExecute(asyncResult));

            Assert.True(end.Wait(5000));
            Assert.Null(end.Result);
        }
    }
}
