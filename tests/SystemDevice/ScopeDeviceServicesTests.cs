/*
 * Runs the scope's device-side services against a kernel that holds the scope model, read from the
 * source tree, and a one-parameter device model. The device's protocols manager is replaced by a
 * RealProxy that answers reads from a register dictionary shared with the tests. Tests configure
 * channels and triggers by writing ScopeDataPM attributes, drive the services through Run, and
 * observe the new-state attribute and the traces through ScopeInterfaceAttributes. The last test
 * reaches ScopeSynchroService's private field and method by reflection. xUnit creates a new
 * instance per test, so each test gets its own kernel and register table, disposed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using DriveDtm.Tests.HelpManager;
using ParametersManager.Valorizations.Attributes;
using RENLAVO.ProtMgr.Architecture;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Scope;
using RENLAVO.SysDev.Scope.ScopeInterface;
using Xunit;

namespace DriveDtm.Tests.SystemDevice
{
    /// <summary>
    /// The device side of the scope, on the shipped scope model (ScopeDataPM) and a device parameter with its register:
    /// the device services arm the trigger, sample the channel's register into its trace once the trigger holds, and
    /// refuse to start without a channel of the device. The device's communication is a stand-in answering READ_PARAMETER
    /// from a register table.
    /// </summary>
    public class ScopeDeviceServicesTests : IDisposable
    {
        /// <summary>
        /// The brick type the kernel builds for the "Drive" element; no behaviour is added.
        /// </summary>
        public class ScopeTestDevice : DeviceBrick
        {
        }

        private const string Speed = "MDL#DeviceParameters|CFG#Monitoring|PRM#MotorSpeed";

        /// <summary>
        /// MotorSpeed's mbAddress defaults to 3202, which is the key the tests fill in the register
        /// table and the address the proxy reads.
        /// </summary>
        private const string DeviceModel =
            "<Model id='DeviceParameters' isPersistent='false'><Attributes><Attribute id='Value' dataTypeId='UInt16' defaultValue='0'/>" +
            "<Attribute id='mbAddress' dataTypeId='UInt16' defaultValue='0'/></Attributes><Parameters><Parameter id='MotorSpeed'>" +
            "<Attribute attributeId='Value'/><Attribute attributeId='mbAddress' defaultValue='3202'/></Parameter></Parameters>" +
            "<Configurations><Configuration id='Monitoring'><Parameter parameterId='MotorSpeed'/></Configuration></Configurations></Model>";

        private readonly PmTestKernel kernel = new PmTestKernel("Drive", typeof(ScopeTestDevice), "ParametersManager");
        /// <summary>
        /// Shared by reference with the proxy, so changing an entry between service runs changes
        /// what the next read returns.
        /// </summary>
        private readonly Dictionary<ushort, ushort> registers = new Dictionary<ushort, ushort>();
        private readonly ScopeTestDevice device;
        private readonly ScopeInterfaceAttributes scope;

        public ScopeDeviceServicesTests()
        {
            // The model path climbs four directories from the test assembly's folder, so it
            // depends on the build output layout.
            string testBin = Path.GetDirectoryName(typeof(ScopeDeviceServicesTests).Assembly.Location);
            kernel.ParametersManager.LoadModelFromResource(File.ReadAllText(Path.Combine(testBin, "../../../../src/ArchitectureLayer/data/Data/SystemDeviceModule/ScopeDataPM.PM.xml")), null);
            kernel.ParametersManager.LoadModelFromResource(DeviceModel, null);
            device = kernel.Brick<ScopeTestDevice>("Drive");
            // Every interface call on the transparent proxy is routed to Communication.Invoke.
            device.protocolsManager = (IProtocolsManagerPort)new Communication(registers).GetTransparentProxy();
            scope = new ScopeInterfaceAttributes(kernel.ParametersManager);
            // Called once here, before any test reads the scope's attribute groups.
            scope.GetAttributes();
        }

        /// <summary>
        /// Builds a service for the test device, attaches the kernel and executes it on the scope
        /// attributes; in the results seen, element 0 is a bool success flag and element 1 is the
        /// refusal message.
        /// </summary>
        private object[] Run(Func<IDeviceBrick, SynchronousService> create)
        {
            SynchronousService service = create(device);
            service.Kernel = (IKernel)kernel.Kernel;
            return service.Execute(scope);
        }

        private void Set(string path, string value)
        {
            // The path is relative to the scope model, and the write must be accepted for the
            // test's setup to hold.
            Assert.True(kernel.ParametersManager.GetAttribute("MDL#ScopeDataPM|" + path).ChangeFromString(this, value, true));
        }

        private string NewState
        {
            get { return scope.ScopeAcquisition.ScopeStateNewAttr.AsString(); }
        }

        [Fact]
        public void StartWithoutAChannelOfTheDeviceIsRefused()
        {
            // No channel has been configured, so the start is refused and the state is left at
            // NONE.
            object[] result = Run(d => new DeviceStartAcquisition(d));

            Assert.False((bool)result[0]);
            Assert.Contains("choose a channel", (string)result[1]);
            Assert.Equal("NONE", NewState);
        }

        [Fact]
        public void OnceTheTriggerRisesThroughItsLevelTheChannelRegisterIsSampledIntoItsTrace()
        {
            // Channel 1 and trigger condition 1 both watch MotorSpeed, with the trigger level at
            // 1000.
            Set("CFG#SlowChannels|PRM#SlowChannel1|ATB#ParameterPath", Speed);
            Set("CFG#SlowStandardTrigger1|PRM#SlowStandardTrigger1Condition1|ATB#Selected", "True");
            Set("CFG#SlowStandardTrigger1|PRM#SlowStandardTrigger1Condition1|ATB#ParameterPath", Speed);
            Set("CFG#SlowStandardTrigger1|PRM#SlowStandardTrigger1Condition1|ATB#Value1", "1000");
            // The register starts below the level, so the first sampling must leave the scope
            // waiting.
            registers[3202] = 500;

            Assert.True((bool)Run(d => new DeviceStartAcquisition(d))[0]);
            Assert.Equal("WAITING", NewState);
            Run(d => new DeviceGetScopeData(d));
            Assert.Equal("WAITING", NewState);   // below the level: no trigger

            // At 1500 the value has risen past 1000, so the next sampling reports the trigger.
            registers[3202] = 1500;
            Run(d => new DeviceGetScopeData(d));
            Assert.Equal("TRIGGERING", NewState);
            // The sampling after the trigger writes the register value into Trace1; points are
            // stored as (x;value), hence the ";1500)" check.
            Run(d => new DeviceGetScopeData(d));

            string trace = scope.ScopeTraces.TracesDic["Trace1"].TraceAttr.AsString();
            Assert.Contains(";1500)", trace);
            // Only the type of the stop result is checked; the state shows the stop took effect.
            Assert.True(Run(d => new DeviceStopAcquisition(d))[0] is bool);
            Assert.Equal("STOPPED", NewState);
        }

        [Fact]
        public void ANewTriggerOfTheSlowScopeClearsTheChannelsTraceOfTheRunBefore()
        {
            // Links channel 1 to trace 1, so the trace cleared on trigger is Trace1.
            Set("CFG#ScopeTraceChannelLinks|PRM#Channel1|ATB#ActiveTrace", "1");
            IExtendedAttribute trace = scope.ScopeTraces.TracesDic["Trace1"].TraceAttr;
            trace.ChangeFromString(this, "+{(0;200)§(10;300)}");   // the run before
            var synchro = new ScopeSynchroService(device);
            // Injects the test's attributes into the service's private field, so the service works
            // on the same attributes the test reads.
            typeof(ScopeSynchroService).GetField("scopeInterfaceAttrs", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(synchro, scope);

            // The scope selected as the model names it ("Slow"), the state the device reports once triggered.
            typeof(ScopeSynchroService).GetMethod("ChangeState", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(synchro, new object[] { "TRIGGERING" });

            // The state change has selected the scope under the model's name.
            Assert.Equal("Slow", scope.ScopeConfig.SelectedScopeAttr.AsString());
            // A point of the previous run is gone after the new trigger.
            Assert.DoesNotContain(";200)", trace.AsString());
        }

        public void Dispose()
        {
            kernel.Dispose();
        }

        /// <summary>The device's communication: one connection, READ_PARAMETER answered from the register table.</summary>
        private sealed class Communication : RealProxy
        {
            private readonly Dictionary<ushort, ushort> registers;

            public Communication(Dictionary<ushort, ushort> registers) : base(typeof(IProtocolsManagerPort))
            {
                this.registers = registers;
            }

            /// <summary>
            /// Answers by method name alone; any other call returns null.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object value = null;
                switch (call.MethodName)
                {
                    case "GetActiveProtocol":
                        value = "ModbusSL";
                        break;
                    case "GetUserConnectionInfoAsObjects":
                        value = new object[] { "device", 0 };
                        break;
                    case "Connect":
                        value = new object[] { "connection1" };
                        break;
                    case "IsInTimeout":
                        value = false;
                        break;
                    case "ExecuteCommunicationService":
                        // Args[1] holds the request: item 0 is echoed back, and item 1 is the
                        // register address as a ushort; for example, 1500 is answered as "05DC",
                        // and an unknown address throws KeyNotFoundException.
                        object[] arguments = (object[])call.Args[1];
                        value = new object[] { arguments[0], registers[(ushort)arguments[1]].ToString("X4", CultureInfo.InvariantCulture) };
                        break;
                }
                // The reply has no out arguments and carries the call's context back to the
                // caller.
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
