using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using AladdinSystemServices.Common;
using ArchitectureLayer.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Scope.ScopeInterface;

namespace RENLAVO.SysDev.Scope
{
    /// <summary>
    /// The scope's capture on a device, sampled by the DTM: the channel parameters of the selected scope that are the
    /// device's (their register, attribute "mbAddress") are read through the device's communication at each step of the
    /// scope's synchronization once the trigger holds, for the sampling duration; each sample (milliseconds since the
    /// trigger; register value) goes to the active trace of its channel, at most once a sampling rate. The trigger is the first selected condition of
    /// the first trigger on a parameter of the device (Rising, Falling, Above or Below its level); without one the
    /// capture starts at once.
    /// </summary>
    public class DeviceScopeCapture
    {
        private const string RegisterAttributeId = "mbAddress";
        private const double DefaultDurationMs = 1000;

        private static readonly Dictionary<IDeviceBrick, DeviceScopeCapture> Captures = new Dictionary<IDeviceBrick, DeviceScopeCapture>();

        private readonly IDeviceBrick device;
        private readonly List<KeyValuePair<ushort, ScopeTraceAttributes>> channels = new List<KeyValuePair<ushort, ScopeTraceAttributes>>();
        private readonly Stopwatch clock = new Stopwatch();
        private CommunicationProvider communication;
        private ushort? triggerRegister;
        private string triggerType;
        private double triggerLevel;
        private double? lastTriggerValue;
        private double duration = DefaultDurationMs;
        private double rate;
        private double nextSample;
        private bool waiting;
        private bool triggering;

        private DeviceScopeCapture(IDeviceBrick device)
        {
            this.device = device;
        }

        /// <summary>The capture of the device (one a device, shared by its scope services).</summary>
        public static DeviceScopeCapture Of(IDeviceBrick device)
        {
            lock (Captures)
            {
                DeviceScopeCapture capture;
                if (!Captures.TryGetValue(device, out capture))
                {
                    capture = new DeviceScopeCapture(device);
                    Captures.Add(device, capture);
                }
                return capture;
            }
        }

        public int ChannelCount
        {
            get { return this.channels.Count; }
        }

        /// <summary>Reads which parameters of the device the selected scope records and triggers on.</summary>
        public void Configure(IKernel kernel, ScopeInterfaceAttributes scope)
        {
            this.communication = new CommunicationProvider(kernel, this.device.ProtocolsManager);
            this.channels.Clear();
            this.triggerRegister = null;
            ScopeSubConfigAttributes config;
            if (!scope.ScopeConfig.ScopeSubConfigDic.TryGetValue(scope.ScopeConfig.SelectedScopeAttr.AsString(), out config))
            {
                return;
            }

            double selected;
            this.duration = double.TryParse(config.SelectedDurationAttr.AsString(), NumberStyles.Float, CultureInfo.InvariantCulture, out selected) && selected > 0 ? selected : DefaultDurationMs;
            this.rate = double.TryParse(config.SelectedRateAttr.AsString(), NumberStyles.Float, CultureInfo.InvariantCulture, out selected) && selected > 0 ? selected / 1000 : 0;
            ScopeChannelAttributes[] channelsConfig = config.ChannelsConfig.ChannelsArray;
            for (int i = 0; i < channelsConfig.Length && i < scope.ScopeTraceChannelLinks.ChannelsLinksArray.Length; i++)
            {
                ushort register;
                if (!this.Register(channelsConfig[i].ParameterPathAttr.Value, out register))
                {
                    continue;
                }
                ScopeTraceChannelLinkAttributes link = scope.ScopeTraceChannelLinks.ChannelsLinksArray[i];
                IExtendedAttribute traceId;
                ScopeTraceAttributes trace;
                if (link.TracesAttrsDic.TryGetValue(Math.Max(1, link.ActiveTraceAttr.Value), out traceId) && scope.ScopeTraces.TracesDic.TryGetValue(traceId.AsString(), out trace))
                {
                    this.channels.Add(new KeyValuePair<ushort, ScopeTraceAttributes>(register, trace));
                }
            }

            foreach (IParameter condition in config.FirstTriggerConditions)
            {
                ushort register;
                if (condition.GetAttribute("Selected").AsBoolean() && this.Register(condition.GetAttribute("ParameterPath").AsString(), out register))
                {
                    this.triggerRegister = register;
                    this.triggerType = condition.GetAttribute("Type").AsString();
                    double.TryParse(condition.GetAttribute("Value1").AsString(), NumberStyles.Float, CultureInfo.InvariantCulture, out this.triggerLevel);
                    break;
                }
            }
        }

        private bool Register(string path, out ushort register)
        {
            register = 0;
            IParameter parameter = string.IsNullOrEmpty(path) ? null : this.device.ParametersManager.GetElement(path) as IParameter;
            IAttribute address = parameter != null ? parameter.GetAttribute(RegisterAttributeId) : null;
            return address != null && ushort.TryParse(address.AsString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out register);
        }

        /// <summary>Arms the trigger: the next steps wait for it. The new state of the scope.</summary>
        public string Start()
        {
            this.waiting = true;
            this.triggering = false;
            this.lastTriggerValue = null;
            return "WAITING";
        }

        /// <summary>Starts the capture now, whatever the trigger. The new state, or null when nothing waits.</summary>
        public string ForceTrigger()
        {
            return this.waiting ? this.Trigger() : null;
        }

        /// <summary>Ends the capture and its connection to the device.</summary>
        public string Stop()
        {
            this.waiting = false;
            this.triggering = false;
            if (this.communication != null)
            {
                this.communication.DisconnectAll();
            }
            return "STOPPED";
        }

        private string Trigger()
        {
            this.waiting = false;
            this.triggering = true;
            this.nextSample = 0;
            this.clock.Restart();
            return "TRIGGERING";
        }

        /// <summary>One step: the trigger checked, or the channels sampled. The new state, or null when it stays.</summary>
        public string Step()
        {
            if (this.waiting)
            {
                return this.TriggerHolds() ? this.Trigger() : null;
            }
            if (!this.triggering)
            {
                return null;
            }

            double time = this.clock.Elapsed.TotalMilliseconds;
            if (time >= this.nextSample)
            {
                this.nextSample += this.rate;
                foreach (KeyValuePair<ushort, ScopeTraceAttributes> channel in this.channels)
                {
                    ushort value;
                    if (this.communication.ReadParameter(channel.Key, out value))
                    {
                        channel.Value.TraceAttr.ChangeFromString(this, string.Format(CultureInfo.InvariantCulture, "+{{({0};{1})}}", Math.Round(time), value));
                    }
                }
            }
            return time >= this.duration ? this.Stop() : null;
        }

        private bool TriggerHolds()
        {
            ushort raw;
            if (this.triggerRegister == null)
            {
                return true;
            }
            if (!this.communication.ReadParameter(this.triggerRegister.Value, out raw))
            {
                return false;
            }

            double? previous = this.lastTriggerValue;
            this.lastTriggerValue = raw;
            switch (this.triggerType)
            {
                case "Above":
                    return raw > this.triggerLevel;
                case "Below":
                    return raw < this.triggerLevel;
                case "Falling":
                    return previous.HasValue && previous.Value > this.triggerLevel && raw <= this.triggerLevel;
                default:
                    return previous.HasValue && previous.Value < this.triggerLevel && raw >= this.triggerLevel;
            }
        }
    }
}
