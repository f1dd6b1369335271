/*
 * Exercises a FunctionsManagerBrick built directly, with no kernel: functions are registered under
 * a category, their state is changed by a status key, and the list, the id lookup and the start
 * calls are read back. Each test builds its own brick, and the asserts show that ids follow the
 * order of registration, starting at 1.
 */
using ArchitectureLayer.Services;
using RENLAVO.FM.Architecture;
using Xunit;

namespace DriveDtm.Tests.SystemDevice
{
    /// <summary>
    /// The functions the bricks register with the functions manager, as the frame lists them (GetFunctions) and as
    /// their states change.
    /// </summary>
    public class FunctionsManagerTests
    {
        [Fact]
        public void RegisteredFunctionsAreListedAndAHiddenOneIsNot()
        {
            FunctionsManagerBrick functions = new FunctionsManagerBrick();
            functions.RegisterFunctionService("SystemFunctions", "Connect", "Connect");
            functions.RegisterFunctionService("SystemFunctions", "Disconnect", "Disconnect");

            // Hiding only leaves the function out of the list; the lookup by id below still finds
            // it.
            functions.ChangeFunctionState("SystemFunctions", "Disconnect", "Status.hidden", "true");
            string list = functions.GetFunctionsList("Engineering");

            Assert.Contains("name=\"Connect\"", list);
            Assert.DoesNotContain("Disconnect", list);
            // Id 2 is the second function registered.
            Assert.Equal("<GetServiceIdRet serviceId=\"Disconnect\"/>", functions.GetFunctionService(2));
        }

        [Fact]
        public void ADisabledFunctionIsNotStarted()
        {
            FunctionsManagerBrick functions = new FunctionsManagerBrick();
            functions.RegisterFunctionService("SystemFunctions", "Connect", "Connect");

            functions.DisableFunctions("Connect");

            // The state comes back as an object, so it is compared with a boxed false.
            Assert.Equal(false, functions.GetFunctionState("SystemFunctions", "Connect", "Status.enabled"));
            Assert.Contains("enabled=\"false\"", functions.GetFunctionsList(null));
            // Id 1 is Connect, the only function registered here.
            Assert.Equal("<InvokeFunctionRequestRet started=\"false\"/>", functions.RequestFunctionExecution(1, null));
        }

        [Fact]
        public void ADisabledFunctionIsNotLaunchedWhenAServiceAsksForIt()
        {
            FunctionsManagerBrick functions = new FunctionsManagerBrick();
            functions.RegisterFunctionService("SystemFunctions", "Connect", "Connect");
            functions.DisableFunctions("Connect");
            ServiceResult result;

            // GoOnlineService waits for the end of "Connect" only when it was launched.
            Assert.False(functions.ExecuteFunctionId("Connect", null, out result));
            // This result tells the caller the function never started, so it has no end to wait
            // for.
            Assert.Equal(ServiceResult.DONE_NOT_LAUNCHED, result);
        }
    }
}
