/*
 * Drives a TriggerController over a real parameters manager loaded with the ScopeDataPM model. It
 * checks that added and removed trigger parameters land in three places: the conditions of the
 * active trigger's first trigger, the model, and the calls made on the scope services. The
 * constructor registers RealProxy objects that answer from preset return values in a
 * ServiceManager, builds the slow ScopeInformation on it, and only then creates the controller.
 * Tests read results through the Conditions property and the call names recorded by scopeServices.
 * xUnit builds a new instance for each test, so each test starts with empty conditions and a fresh
 * kernel, which Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using DriveDtm.Tests.HelpManager;
using ScopeCommon;
using ScopeGUI;
using ScopeGUI.Architecture;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.Controller;
using ScopeGUI.Services;
using Xunit;

namespace DriveDtm.Tests.ScopeGUI
{
    /// <summary>
    /// The trigger rules of the scope, through the trigger controller on a slow scope loaded from a scope model
    /// ("ScopeDataPM") in the real parameters manager: the scope configuration, the device tree and the scope
    /// services (which reconfigure the device) are stand-ins recording what they are asked.
    /// </summary>
    public class ScopeTriggerTests : IDisposable
    {
        /// <summary>
        /// Attribute references shared by the four condition parameters, so Condition1 to
        /// Condition4 each get the same ten attributes declared in the model below.
        /// </summary>
        private const string Condition =
            "<Attribute attributeId='ParameterDeviceName'/><Attribute attributeId='ParameterPath'/><Attribute attributeId='Selected'/>" +
            "<Attribute attributeId='Type'/><Attribute attributeId='LinkWithNextCondition'/><Attribute attributeId='Value1'/>" +
            "<Attribute attributeId='Value2'/><Attribute attributeId='Value3'/><Attribute attributeId='Value4'/><Attribute attributeId='Value5'/>";

        /// <summary>
        /// SlowStandardTrigger1 holds two condition parameters (Condition1, Condition2),
        /// SlowStandardTrigger2 one, SlowExpertTrigger1 one and SlowExpertTrigger2 none. The tests
        /// expect the first trigger's conditions to be those of SlowStandardTrigger1, so two
        /// additions fill it.
        /// </summary>
        private const string ScopeModel =
            "<Model id='ScopeDataPM' isPersistent='false'><Attributes>" +
            "<Attribute id='SelectedDuration' dataTypeId='Double' defaultValue='-1'/><Attribute id='SelectedRate' dataTypeId='Double' defaultValue='1000'/>" +
            "<Attribute id='SelectedPresetRate' dataTypeId='String' defaultValue=''/><Attribute id='CaptureDataEnable' dataTypeId='Boolean' defaultValue='False'/>" +
            "<Attribute id='ParameterDeviceNamesList' dataTypeId='List&lt;String&gt;' defaultValue=''/>" +
            "<Attribute id='ParametersList' dataTypeId='List&lt;String&gt;' defaultValue=''/>" +
            "<Attribute id='ParametersValues' dataTypeId='List&lt;String&gt;' defaultValue=''/>" +
            "<Attribute id='SelectedDisplay' dataTypeId='String' defaultValue='Standard'/><Attribute id='SelectedMode' dataTypeId='String' defaultValue='Single'/>" +
            "<Attribute id='SelectedDelay' dataTypeId='Double' defaultValue='0'/><Attribute id='SelectedFilter' dataTypeId='Double' defaultValue='0'/>" +
            "<Attribute id='ParameterDeviceName' dataTypeId='String' defaultValue=''/><Attribute id='ParameterPath' dataTypeId='String' defaultValue=''/>" +
            "<Attribute id='Selected' dataTypeId='Boolean' defaultValue='False'/><Attribute id='Type' dataTypeId='String' defaultValue=''/>" +
            "<Attribute id='LinkWithNextCondition' dataTypeId='String' defaultValue=''/><Attribute id='Value1' dataTypeId='String' defaultValue=''/>" +
            "<Attribute id='Value2' dataTypeId='String' defaultValue=''/><Attribute id='Value3' dataTypeId='String' defaultValue=''/>" +
            "<Attribute id='Value4' dataTypeId='String' defaultValue=''/><Attribute id='Value5' dataTypeId='String' defaultValue=''/>" +
            "</Attributes><Parameters>" +
            "<Parameter id='Condition1'>" + Condition + "</Parameter><Parameter id='Condition2'>" + Condition + "</Parameter>" +
            "<Parameter id='Condition3'>" + Condition + "</Parameter><Parameter id='Condition4'>" + Condition + "</Parameter>" +
            "</Parameters><Configurations>" +
            "<Configuration id='Sampling'><Attribute attributeId='SelectedDuration'/><Attribute attributeId='SelectedRate'/><Attribute attributeId='SelectedPresetRate'/></Configuration>" +
            "<Configuration id='CaptureData'><Attribute attributeId='CaptureDataEnable'/><Attribute attributeId='ParameterDeviceNamesList'/>" +
            "<Attribute attributeId='ParametersList'/><Attribute attributeId='ParametersValues'/></Configuration>" +
            "<Configuration id='ParametersSetting'><Attribute attributeId='ParameterDeviceNamesList'/><Attribute attributeId='ParametersList'/><Attribute attributeId='ParametersValues'/></Configuration>" +
            "<Configuration id='SlowChannels'/><Configuration id='ScopeConfig'/>" +
            "<Configuration id='SlowStandardTrigger1'><Attribute attributeId='SelectedDelay'/><Attribute attributeId='SelectedFilter'/>" +
            "<Parameter parameterId='Condition1'/><Parameter parameterId='Condition2'/></Configuration>" +
            "<Configuration id='SlowStandardTrigger2'><Attribute attributeId='SelectedDelay'/><Attribute attributeId='SelectedFilter'/>" +
            "<Parameter parameterId='Condition3'/></Configuration>" +
            "<Configuration id='SlowExpertTrigger1'><Attribute attributeId='SelectedDelay'/><Attribute attributeId='SelectedFilter'/>" +
            "<Parameter parameterId='Condition4'/></Configuration>" +
            "<Configuration id='SlowExpertTrigger2'><Attribute attributeId='SelectedDelay'/><Attribute attributeId='SelectedFilter'/></Configuration>" +
            "<Configuration id='SlowStandardTriggers'><Attribute attributeId='SelectedMode'/>" +
            "<SubConfiguration configurationId='SlowStandardTrigger1'/><SubConfiguration configurationId='SlowStandardTrigger2'/></Configuration>" +
            "<Configuration id='SlowExpertTriggers'><Attribute attributeId='SelectedMode'/>" +
            "<SubConfiguration configurationId='SlowExpertTrigger1'/><SubConfiguration configurationId='SlowExpertTrigger2'/></Configuration>" +
            "<Configuration id='SlowTriggers'><Attribute attributeId='SelectedDisplay'/>" +
            "<SubConfiguration configurationId='SlowStandardTriggers'/><SubConfiguration configurationId='SlowExpertTriggers'/></Configuration>" +
            "<Configuration id='Slow'><SubConfiguration configurationId='Sampling'/><SubConfiguration configurationId='CaptureData'/>" +
            "<SubConfiguration configurationId='ParametersSetting'/><SubConfiguration configurationId='SlowChannels'/><SubConfiguration configurationId='SlowTriggers'/></Configuration>" +
            "</Configurations></Model>";

        /// <summary>
        /// The same objects are offered in the configuration's lists and placed in every info built
        /// by Parameter, so the stored condition type and link can be checked by Id.
        /// </summary>
        private static readonly EnumDataObject Rising = new EnumDataObject("Rising", "Rising edge");
        private static readonly EnumDataObject And = new EnumDataObject("And", "And");

        /// <summary>
        /// Real parameters manager: the model is loaded into it in the constructor, and it is
        /// disposed in Dispose.
        /// </summary>
        private readonly PmTestKernel kernel = new PmTestKernel(null, null, null);
        /// <summary>
        /// Kept as a field so tests can count the calls made on the scope services, such as
        /// ConfigureScope.
        /// </summary>
        private readonly Stand<IScopeServices> scopeServices = new Stand<IScopeServices>();
        private readonly TriggerController controller;
        private readonly ScopeInformation scope;

        public ScopeTriggerTests()
        {
            // The model has to be in the parameters manager before the ScopeInformation below is
            // built on it.
            kernel.ParametersManager.LoadModelFromResource(ScopeModel, null);
            var services = new ServiceManager();
            // Root device named differently from the DEV#Drive that the test parameters name, and
            // with an empty list of child device models.
            var root = new Stand<IDeviceModel>();
            root.Returns["get_DeviceName"] = "DEV#Other";
            root.Returns["get_DeviceModels"] = new List<IDeviceModel>();
            var devices = new Stand<IDeviceParameterService>();
            devices.Returns["get_RootDeviceModel"] = root.Instance;
            var configuration = new Stand<IScopeConfiguration>();
            // Keys are member names as the proxy receives them, so reading a property arrives as
            // get_ followed by the property name.
            configuration.Returns["get_FmkTriggerModeList"] = new List<EnumDataObject> { new EnumDataObject("Single", "Single") };
            configuration.Returns["get_FmkTriggerConditionTypeList"] = new List<EnumDataObject> { Rising, new EnumDataObject("Falling", "Falling edge") };
            configuration.Returns["get_FmkTriggerMultiConditionLinksList"] = new List<EnumDataObject> { And, new EnumDataObject("Or", "Or") };
            configuration.Returns["get_ActiveScopeType"] = ScopeType.Slow;
            services.RegisterService<IDeviceParameterService>(devices.Instance);
            services.RegisterService<IScopeConfiguration>(configuration.Instance);
            services.RegisterService<IScopeServices>(scopeServices.Instance);

            scope = new ScopeInformation(ScopeType.Slow, kernel.ParametersManager, services);
            // Can only be set once the scope exists, and it is set before the controller and its
            // TriggerData are created from the same services.
            configuration.Returns["get_ActiveScope"] = scope;
            controller = new TriggerController(new global::ScopeGUI.ScopeData.TriggerData(services), services);
        }

        /// <summary>
        /// Builds the info for one drive parameter: for example, Parameter("Current", "12") gives
        /// path MDL#Drive|CFG#Settings|PRM#Current, code Current, a Rising condition with high
        /// level 12 and low level 0, and an And link with the next condition.
        /// </summary>
        private static TriggerParamControlInfo Parameter(string name, string high)
        {
            return new TriggerParamControlInfo { DeviceName = "DEV#Drive", Path = "MDL#Drive|CFG#Settings|PRM#" + name, Code = name, Type = Rising, HighLevel = high, LowLevel = "0", ConditionLinkWithNext = And };
        }

        /// <summary>
        /// Read anew on each access, so an assertion sees the conditions as they stand after the
        /// last controller call.
        /// </summary>
        private List<TriggerCondition> Conditions
        {
            get { return scope.Triggers.ActiveTrigger.TriggerList[0].Conditions; }
        }

        /// <summary>
        /// Each addition takes the first free condition, so MotorSpeed goes to index 0 and Current
        /// to index 1, each with its high level as Value1. Both infos carry And, but only index 0
        /// is expected to be Linked.
        /// </summary>
        [Fact]
        public void AddedParametersFillTheFreeConditionsInOrderAndReconfigureTheScope()
        {
            Assert.True(controller.AddParameter(Parameter("MotorSpeed", "1500")));
            Assert.True(controller.AddParameter(Parameter("Current", "12")));

            Assert.Equal("MDL#Drive|CFG#Settings|PRM#MotorSpeed", Conditions[0].ParameterPath);
            Assert.Equal("1500", Conditions[0].Value1);
            Assert.Equal("Rising", Conditions[0].Type.Id);
            Assert.True(Conditions[0].Enabled);
            Assert.True(Conditions[0].Linked);   // linked with the condition added after it
            Assert.Equal("MDL#Drive|CFG#Settings|PRM#Current", Conditions[1].ParameterPath);
            Assert.False(Conditions[1].Linked);
            // One ConfigureScope call per successful addition: two additions, two calls.
            Assert.Equal(2, scopeServices.Calls.FindAll(c => c == "ConfigureScope").Count);
            // The addition reaches the model too: index 0 of the conditions is Condition1 of
            // SlowStandardTrigger1.
            Assert.Equal("MDL#Drive|CFG#Settings|PRM#MotorSpeed",
                kernel.ParametersManager.GetModel("ScopeDataPM").GetConfiguration("SlowStandardTrigger1").GetParameter("Condition1").GetAttribute("ParameterPath").AsString());
        }

        /// <summary>
        /// With both conditions of the first trigger in use, a third AddParameter returns false and
        /// no condition takes the Torque path.
        /// </summary>
        [Fact]
        public void NoParameterIsAddedWhenAllConditionsAreUsed()
        {
            controller.AddParameter(Parameter("MotorSpeed", "1500"));
            controller.AddParameter(Parameter("Current", "12"));

            Assert.False(controller.AddParameter(Parameter("Torque", "80")));
            Assert.DoesNotContain(Conditions, c => c.ParameterPath.EndsWith("Torque", StringComparison.Ordinal));
        }

        /// <summary>
        /// Removing index 0 moves Current from index 1 to 0 with its value; the freed last
        /// condition gets an empty path and is disabled.
        /// </summary>
        [Fact]
        public void RemovingAParameterMovesTheNextConditionsUpAndFreesTheLast()
        {
            controller.AddParameter(Parameter("MotorSpeed", "1500"));
            controller.AddParameter(Parameter("Current", "12"));

            // The parameter to remove is given as a new info with equal values, not as the
            // instance that was added.
            controller.RemoveParameter(Parameter("MotorSpeed", "1500"), TriggersList.First);

            Assert.Equal("MDL#Drive|CFG#Settings|PRM#Current", Conditions[0].ParameterPath);
            Assert.Equal("12", Conditions[0].Value1);
            Assert.Equal(string.Empty, Conditions[1].ParameterPath);
            Assert.False(Conditions[1].Enabled);
        }

        /// <summary>
        /// Current is linked with Or. After MotorSpeed is removed, the condition moved to index 0
        /// keeps Or, both in the controller's conditions and in Condition1's LinkWithNextCondition
        /// attribute, instead of taking the removed condition's And.
        /// </summary>
        [Fact]
        public void TheConditionsMovedUpByARemovalKeepTheirOwnLinkOperator()
        {
            TriggerParamControlInfo current = Parameter("Current", "12");
            current.ConditionLinkWithNext = new EnumDataObject("Or", "Or");
            controller.AddParameter(Parameter("MotorSpeed", "1500"));
            controller.AddParameter(current);

            controller.RemoveParameter(Parameter("MotorSpeed", "1500"), TriggersList.First);

            Assert.Equal("Or", Conditions[0].LinkType.Id);
            Assert.Equal("Or",
                kernel.ParametersManager.GetModel("ScopeDataPM").GetConfiguration("SlowStandardTrigger1").GetParameter("Condition1").GetAttribute("LinkWithNextCondition").AsString());
        }

        /// <summary>
        /// Called by xUnit after each test; releases the kernel built for that test's instance.
        /// </summary>
        public void Dispose()
        {
            kernel.Dispose();
        }

        /// <summary>Stand-in for an interface: returns the values set for its members (else their default) and records the calls.</summary>
        private sealed class Stand<T> : RealProxy
        {
            /// <summary>
            /// Return values by member name; one entry serves every overload of that name.
            /// </summary>
            public readonly Dictionary<string, object> Returns = new Dictionary<string, object>();
            /// <summary>
            /// Names of the members called, in call order, with one entry per call, property reads
            /// included.
            /// </summary>
            public readonly List<string> Calls = new List<string>();

            /// <summary>
            /// RealProxy needs T to be an interface or a MarshalByRefObject type; every use in this
            /// file passes an interface.
            /// </summary>
            public Stand() : base(typeof(T))
            {
            }

            public T Instance
            {
                // Every call on the returned object goes through Invoke.
                get { return (T)GetTransparentProxy(); }
            }

            /// <summary>
            /// Records the member name, then answers with its preset value, or else with the return
            /// type's default: a zero instance for value types (false for bool, the zero value of
            /// an enum) and null for reference types and void.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add(call.MethodName);
                object value;
                if (!Returns.TryGetValue(call.MethodName, out value))
                {
                    Type type = ((MethodInfo)call.MethodBase).ReturnType;
                    value = type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
                }

                // Only a return value is sent back, with no out or ref arguments.
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
