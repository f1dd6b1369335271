using System.Collections.Generic;
using System.Xml;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Architecture.Serialization;
using ArchitectureLayer.Services;
using KernelInterfaces.Architecture;

namespace DriveDtm.Tests.ArchitectureLayer
{
    /// <summary>Port a provider brick publishes: a counter.</summary>
    public class CounterPort : FunctionalPort
    {
        public int Value;

        public CounterPort(IArchitectureElement owner) : base(owner)
        {
        }

        protected override void DoRelease()
        {
        }
    }

    /// <summary>Base of the test bricks: nothing to do on the calls the tests do not look at.</summary>
    public abstract class TestBrick : Brick
    {
        protected override void Loading(XmlDocument architectureElementConfiguration) { }
        protected override void Initializing() { }
        protected override void LoadingData(XmlElement dataElement) { }
        protected override void Releasing() { }
        protected override void Saving(XmlElement savedDataElement) { }
        protected override void PortReleasing(string consumedPortId, IFunctionalPort releasingFunctionalPort) { }
        protected override void PortInitialized(string consumedPortId, IFunctionalPort initializedFunctionalPort) { }
        protected override void DomainInformationsListChanged(string domainId, List<string> addedInformations, List<string> removedInformations) { }
        protected override void RemoteDomainAdded(string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList) { }
        protected override void RemoteDomainRemoved(string removedRemoteDomainId) { }
        protected override void OnLoadContext(XmlElement elementContext) { }
        public override void BeforeRelease() { }
        public override void Start() { }
        public override void Stop() { }
    }

    /// <summary>Publishes the counter port, the "Count" service and the "CheckOperationAllowed" service; saves the counter.</summary>
    public class ProviderTestBrick : TestBrick
    {
        [ProvidedPort("Counter")]
        public CounterPort counterPort;

        public string LoadedDataVersion;

        [ProvidedService]
        private CountService countService;

        [ProvidedService]
        private AllowService allowService;

        [ProvidedService]
        private NameService nameService;

        protected override void Loading(XmlDocument architectureElementConfiguration)
        {
            counterPort = new CounterPort(this);
            countService = new CountService(this);
            allowService = new AllowService(this);
            nameService = new NameService(this);
        }

        /// <summary>Default "Name" service, which another brick may override.</summary>
        [DefaultService(true)]
        private class NameService : SynchronousService
        {
            public NameService(IServiceOwner owner) : base("Name", owner)
            {
            }

            protected override object[] DoExecute(params object[] arguments)
            {
                return new object[] { "default" };
            }
        }

        protected override void Saving(XmlElement savedDataElement)
        {
            savedDataElement.SetAttribute("counter", counterPort.Value.ToString());
        }

        protected override void LoadingData(XmlElement dataElement)
        {
            counterPort.Value = int.Parse(dataElement.GetAttribute("counter"));
            LoadedDataVersion = dataElement.GetAttribute("version");
        }

        private class CountService : SynchronousService
        {
            private readonly ProviderTestBrick brick;

            public CountService(ProviderTestBrick owner) : base("Count", owner)
            {
                brick = owner;
            }

            protected override object[] DoExecute(params object[] arguments)
            {
                brick.counterPort.Value += (int)arguments[0];
                return new object[] { brick.counterPort.Value };
            }
        }

        private class AllowService : SynchronousService
        {
            public AllowService(IServiceOwner owner) : base("CheckOperationAllowed", owner)
            {
            }

            protected override object[] DoExecute(params object[] arguments)
            {
                return new object[] { true };
            }
        }
    }

    /// <summary>Converts the provider's saved data of an older format: keeps the counter.</summary>
    public class CounterConverter : ISerializationConverter
    {
        public bool Convert(XmlElement sourceData, XmlElement targetData)
        {
            targetData.SetAttribute("counter", sourceData.GetAttribute("counter"));
            return true;
        }
    }

    /// <summary>Consumes the counter port, which must be initialized before it.</summary>
    public class ConsumerTestBrick : TestBrick
    {
        [ConsumedPort("Counter", InitializationRequired.YES)]
        public CounterPort counter;

        public CounterPort InitializedPort;

        [ProvidedService]
        private NameService nameService;

        protected override void Loading(XmlDocument architectureElementConfiguration)
        {
            nameService = new NameService(this);
        }

        private class NameService : SynchronousService
        {
            public NameService(IServiceOwner owner) : base("Name", owner)
            {
            }

            protected override object[] DoExecute(params object[] arguments)
            {
                return new object[] { "consumer" };
            }
        }

        protected override void PortInitialized(string consumedPortId, IFunctionalPort initializedFunctionalPort)
        {
            InitializedPort = (CounterPort)initializedFunctionalPort;
        }
    }

    /// <summary>The techno layer as the kernel sees it: keeps the errors it is told.</summary>
    public class RecordingTechnoLayer : ITechnoLayer, IRemoteInformationProvider
    {
        public readonly List<ErrorLevel> Errors = new List<ErrorLevel>();
        public readonly List<string> Messages = new List<string>();

        public void NotifyError(ErrorLevel errorLevel, string errorMessage) { Errors.Add(errorLevel); Messages.Add(errorMessage); }
        public void OnEvent(string eventId, string eventsArgs) { }
        public string ExecuteExternalService(string serviceId, string arguments) { return null; }
        public object[] ExecuteExternalService(string serviceId, object[] arguments) { return null; }

        public void NotifyInformationChanged(string infoId, string value) { }
        public void NotifyInformationListChanged(string informationList) { }
        public string GetRemoteInformationList(string domainId) { return "<Informations/>"; }
        public string GetRemoteInformation(string domainId, string infoId) { return null; }
        public bool SubscribeToRemoteInformationChange(string domainId, string infoId) { return false; }
        public bool UnsubscribeToRemoteInformationChange(string domainId, string infoId) { return false; }
        public string GetDtmID() { return "TestDtm"; }
    }
}
