/*
 * A WinForms DTM panel that lets the user pick a fieldbus protocol and reports both the protocol
 * and a matching commercial reference to the HMI presenter. Once the base layout is built,
 * BuildLayout fills a table of automation environments and reads the current environment,
 * reference and protocol from the presenter. SetReference then chooses which protocol list goes
 * into the fieldbus combo box and which protocol is selected. Parameter updates (D11, D529) and
 * user choices in the combo box keep the shared selectedReference and selectedProtocol fields and
 * the presenter's "FIELDBUS" and "REFERENCE" values in step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonShared.Common;
using GUILibraryInterfaces.UIPresenter;
using Newtonsoft.Json;
using DtmCommonPanels;
using System.Linq;
using AladdinDrivePanels.Properties;
using UIMessagesLibrary;
using GUILibraryInterfaces.Common.PropertyModel;

namespace AladdinDrivePanels
{
    public partial class SystemAvatarDescription : DtmCommonPanel
    {
        /// <summary>
        /// Environment name that disables the fieldbus combo box and its label in BuildLayout; it
        /// also names the first entry built in BuildAutomationEnvConfig.
        /// </summary>
        private const string SO_MACHINE_ENV = "SOMA";
        /// <summary>
        /// Maps a protocol name to a reference code, and "EtherNet/IP" and "Modbus TCP" share one
        /// code. The same instance is also the CommericalReference of every config entry, so a
        /// reference only matches a config if it is one of these values.
        /// </summary>
        private Dictionary<string, string> deviceReferences = new Dictionary<string, string>
        {
            { "EtherNet/IP", "TPRBCEIP" },
            { "Modbus TCP", "TPRBCEIP" },
            { "PROFINET", "TPRBCPFN" },
            { "PROFIBUS-DP", "TPRBCPFB" },
            { "EtherCat", "TPRBCETC" }
        };
        /// <summary>
        /// Written by SetReference and by parameter D11, so whichever runs last decides the value.
        /// </summary>
        private string selectedReference;
        /// <summary>
        /// Written by SetReference and by parameter D529, and read by UpdateFieldBusProtocols when
        /// it picks the combo box selection.
        /// </summary>
        private string selectedProtocol;
        /// <summary>
        /// Stays null until BuildLayout runs BuildAutomationEnvConfig, which replaces the whole
        /// list each time.
        /// </summary>
        public List<AutomationEnvConfig> automationEnvConfigs;

        #region constructors

        public SystemAvatarDescription()
        {
            this.InitializeComponent();
        }
        #endregion

        #region Common Functions

        public override void BuildLayout(string context)
        {
            // The base call sets layoutBuilt, and nothing below runs until it is true.
            base.BuildLayout(context);

            if (layoutBuilt)
            {
                BuildAutomationEnvConfig();

                // The presenter is expected to return four items: a bool, then the environment,
                // the reference and the protocol. Item 3 is passed on without a type check and may
                // be null.
                var info = this.hmiPresenter.GetInfo("GetAutomationEnvironmentInfo") as object[];
                if (info != null && info.Length == 4 && info[0] is bool && info[1] is string && info[2] is string)
                {
                    var env = info[1] as string;
                    var reference = info[2] as string;
                    var protocol = info[3] as string;

                    // env cannot be null here because the guard above checked that info[1] is a
                    // string.
                    if(env.Equals(SO_MACHINE_ENV))
                    {
                        this.cbFieldbus.Enabled = false;
                        this.lblFieldbus.Enabled = false;
                    }
                    SetReference(env, reference, protocol);
                }
            }
        }

        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            // Both overrides recompute the same rule, so the panel is editable only while offline
            // and modification is allowed, whichever of the two inputs changed last.
            this.Enabled = (!isOnline && this.AllowModification);
        }
        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            this.Enabled = (!isOnline && this.AllowModification);
        }

        public override void SetControlValue(ParameterControlInfo controlInfo)
        {
            base.SetControlValue(controlInfo);

            // Ignores updates that arrive before the handle exists or the layout is built, and
            // updates with no raw value.
            if (this.IsHandleCreated && layoutBuilt && controlInfo != null && controlInfo.RawValue != null)
            {
                switch (controlInfo.ParameterCode)
                {
                    case "D11":
                        this.selectedReference = controlInfo.Value.ToString();
                        // The value is shown through this panel's own controls, so the generic
                        // value control is hidden.
                        controlInfo.ValueControlVisible = false;
                        break;
                    case "D529":
                        selectedProtocol = controlInfo.Value.ToString();
                        EnableFieldBusProtocolIcon(selectedProtocol);
                        // Moves the combo box to the new protocol only if it already shows a
                        // selection, so an empty combo is left for UpdateFieldBusProtocols to
                        // fill.
                        if (this.cbFieldbus.SelectedItem != null)
                        {
                            this.cbFieldbus.SelectedItem = selectedProtocol;
                        }
                        controlInfo.ValueControlVisible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// A null list leaves the combo box and the presenter unchanged.
        /// </summary>
        private void UpdateFieldBusProtocols(List<string> fieldbusProtocols)
        {
            if (fieldbusProtocols != null)
            {
                this.cbFieldbus.Items.Clear();
                this.cbFieldbus.Items.AddRange(fieldbusProtocols.ToArray());
                // The items were just cleared, so if selectedProtocol is null or not in the new
                // list, no item is selected.
                this.cbFieldbus.SelectedItem = this.selectedProtocol;
                if (this.cbFieldbus.Items.Count > 0)
                {
                    // Sends the presenter the stored selectedProtocol, not the combo box's
                    // selection, so a value missing from the list is still sent.
                    this.hmiPresenter.SetInfo("FIELDBUS", this.selectedProtocol);
                }
            }
        }

        /// <summary>
        /// Runs when the user commits a choice in the combo box. It reports the protocol and, for a
        /// name found in deviceReferences, its reference. For example, "PROFINET" sends "TPRBCPFN".
        /// </summary>
        private void cbFieldbus_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.hmiPresenter.SetInfo("FIELDBUS", this.cbFieldbus.SelectedItem);
            if (deviceReferences.ContainsKey(this.cbFieldbus.SelectedItem.ToString()))
            {
                this.hmiPresenter.SetInfo("REFERENCE", deviceReferences[this.cbFieldbus.SelectedItem.ToString()]);
            }
            
        }

        /// <summary>
        /// Chooses the protocol list for the combo box and the selected protocol from the
        /// environment, reference and protocol read in BuildLayout, and reports the reference to
        /// the presenter. The first branch handles a named environment and the second handles a
        /// null or empty one.
        /// </summary>
        private void SetReference(string automationEnv, string reference, string protocol)
        {
            // Fallback protocol list, used when no config entry matches the environment and
            // reference.
            var availableGenericProtocols = new List<string>() { "EtherNet/IP", "Modbus TCP", "PROFINET", "PROFIBUS-DP" };
            selectedProtocol = protocol;

            if (!string.IsNullOrEmpty(automationEnv))
            {
                if (automationEnvConfigs != null)
                {
                    // An empty reference falls back to "TPRBCEIP", so the check below always
                    // passes in this branch.
                    selectedReference = string.IsNullOrEmpty(reference) ? "TPRBCEIP" : reference;

                    if (!string.IsNullOrEmpty(selectedReference))
                    {
                        this.hmiPresenter.SetInfo("REFERENCE", selectedReference);
                    }
                    // A bool orders true first, so among the entries for this environment, one
                    // whose list contains the protocol wins. For example, "UNITY" with "TPRBCPFN"
                    // and "PROFINET" matches three entries and picks the one listing only
                    // "PROFINET". With "SIEMENS" and "EtherNet/IP", neither entry contains the
                    // protocol, so the first one, listing "PROFINET", is kept.
                    var arEnv = automationEnvConfigs.Where(x => x.AutomationEnvironment == automationEnv && x.CommericalReference.ContainsValue(selectedReference)).OrderByDescending(x => x.FieldbusProtocols.Contains(selectedProtocol)).FirstOrDefault();
                    if (arEnv != null)
                    {
                        if (!string.IsNullOrEmpty(selectedProtocol))
                        {
                            // When the protocol is valid for the chosen entry, the presenter's
                            // current "FIELDBUS" value is used instead of the one passed in.
                            if (arEnv.FieldbusProtocols.Any(a => a == selectedProtocol))
                            {
                                selectedProtocol = this.hmiPresenter.GetInfo("FIELDBUS") as string;
                            }
                            else if (!arEnv.FieldbusProtocols.Any(a => a == selectedProtocol))
                            {
                                // A protocol the entry does not support is replaced by the entry's
                                // first protocol. In the "SIEMENS" example above that gives
                                // "PROFINET".
                                selectedProtocol = arEnv.FieldbusProtocols.First();
                            }
                        }
                        else
                        {
                            selectedProtocol = this.hmiPresenter.GetInfo("FIELDBUS") as string;
                        }
                        UpdateFieldBusProtocols(arEnv.FieldbusProtocols);
                    }
                    else
                    {
                        // No entry matched, for example when the reference is not a value in
                        // deviceReferences. The generic list is shown instead, keeping the
                        // presenter's protocol if it appears in that list, or else using
                        // "EtherNet/IP".
                        if (availableGenericProtocols.Any(a => a == selectedProtocol))
                        {
                            selectedProtocol = this.hmiPresenter.GetInfo("FIELDBUS") as string;
                        }
                        else
                        {
                            selectedProtocol = availableGenericProtocols.First();
                        }

                        UpdateFieldBusProtocols(availableGenericProtocols);
                    }
                }
            }
            else
            {
                if (String.IsNullOrEmpty(reference))
                {
                    this.selectedReference = "TPRBCEIP";
                }
                else
                {
                    this.selectedReference = reference;
                }

                if (!string.IsNullOrEmpty(selectedReference))
                {
                    this.hmiPresenter.SetInfo("REFERENCE", selectedReference);
                }
                // Unlike the first branch, this one does not check automationEnvConfigs for null
                // and picks the first match without ordering by protocol.
                var arEnv = this.automationEnvConfigs.FirstOrDefault(x => x.AutomationEnvironment == automationEnv && x.CommericalReference.ContainsValue(selectedReference));
                if (arEnv != null)
                {
                    if (!string.IsNullOrEmpty(selectedProtocol))
                    {
                        if (arEnv.FieldbusProtocols.Any(a => a == selectedProtocol))
                        {
                            selectedProtocol = this.hmiPresenter.GetInfo("FIELDBUS") as string;
                        }
                        else if(!arEnv.FieldbusProtocols.Any(a => a == selectedProtocol))
                        {
                            selectedProtocol = arEnv.FieldbusProtocols.First();
                        }
                    }
                    else
                    {
                        selectedProtocol = this.hmiPresenter.GetInfo("FIELDBUS") as string;
                    }
                    UpdateFieldBusProtocols(arEnv.FieldbusProtocols);
                    
                }
                else
                {
                    if (availableGenericProtocols.Any(a => a == selectedProtocol))
                    {
                        selectedProtocol = this.hmiPresenter.GetInfo("FIELDBUS") as string;
                    }
                    else {
                        // Works the protocol back from the reference passed in, not from
                        // selectedReference. For example, "TPRBCETC" gives "EtherCat". If no value
                        // matches, the protocol passed in is kept.
                        foreach (KeyValuePair<string, string> item in this.deviceReferences)
                        {
                            if (item.Value == reference)
                            {
                                selectedProtocol = item.Key;
                                break;
                            }
                        }
                    }

                    UpdateFieldBusProtocols(availableGenericProtocols);
                }
            }
        }

        /// <summary>
        /// Builds the environment table that SetReference searches. An environment can have several
        /// entries with separate protocol groups, and since every entry shares deviceReferences,
        /// only the protocol ordering in SetReference chooses between them.
        /// </summary>
        private void BuildAutomationEnvConfig()
        {
            this.automationEnvConfigs = new List<AutomationEnvConfig>();
            this.automationEnvConfigs.Add(new AutomationEnvConfig()
            {
                AutomationEnvironment = SO_MACHINE_ENV,
                CommericalReference = this.deviceReferences,
                FieldbusProtocols = new List<string>() { "EtherNet/IP", "Modbus TCP", "PROFINET", "PROFIBUS-DP" }
            });

            this.automationEnvConfigs.Add(new AutomationEnvConfig()
                {
                    AutomationEnvironment = "UNITY",
                    CommericalReference = this.deviceReferences,
                    FieldbusProtocols = new List<string>() { "EtherNet/IP", "Modbus TCP" }
                });
            this.automationEnvConfigs.Add(new AutomationEnvConfig()
                {
                    AutomationEnvironment = "UNITY",
                    CommericalReference = this.deviceReferences,
                    FieldbusProtocols = new List<string>() { "PROFINET" }
                });
            this.automationEnvConfigs.Add(new AutomationEnvConfig()
                {
                    AutomationEnvironment = "UNITY",
                    CommericalReference = this.deviceReferences,
                    FieldbusProtocols = new List<string>() { "PROFIBUS-DP" }
                });

            this.automationEnvConfigs.Add(new AutomationEnvConfig()
            {
                AutomationEnvironment = "SIEMENS",
                CommericalReference = this.deviceReferences,
                FieldbusProtocols = new List<string>() { "PROFINET" }
            });
            this.automationEnvConfigs.Add(new AutomationEnvConfig()
            {
                AutomationEnvironment = "SIEMENS",
                CommericalReference = this.deviceReferences,
                FieldbusProtocols = new List<string>() { "PROFIBUS-DP" }
            });

            this.automationEnvConfigs.Add(new AutomationEnvConfig()
            {
                AutomationEnvironment = "ROCKWELL",
                CommericalReference = this.deviceReferences,
                FieldbusProtocols = new List<string>() { "EtherNet/IP", "PROFINET" }
            });
            this.automationEnvConfigs.Add(new AutomationEnvConfig()
            {
                AutomationEnvironment = "OTHERS",
                CommericalReference = this.deviceReferences,
                FieldbusProtocols = new List<string>() { "EtherNet/IP", "Modbus TCP" }
            });
            this.automationEnvConfigs.Add(new AutomationEnvConfig()
            {
                AutomationEnvironment = "OTHERS",
                CommericalReference = this.deviceReferences,
                FieldbusProtocols = new List<string>() { "PROFINET" }
            });
            this.automationEnvConfigs.Add(new AutomationEnvConfig()
            {
                AutomationEnvironment = "OTHERS",
                CommericalReference = this.deviceReferences,
                FieldbusProtocols = new List<string>() { "EtherCat" }
            });

            this.automationEnvConfigs.Add(new AutomationEnvConfig()
            {
                AutomationEnvironment = "OTHERS",
                CommericalReference = this.deviceReferences,
                FieldbusProtocols = new List<string>() { "PROFIBUS-DP" }
            });
        }

        /// <summary>
        /// Highlights the image for the given protocol and shows the "_b" resource for the other
        /// three. "EtherCat" or any other unlisted name shows all four "_b" resources, and a null
        /// or empty protocol leaves the images as they are.
        /// </summary>
        private void EnableFieldBusProtocolIcon(string protocol)
        {
            if (!string.IsNullOrEmpty(protocol))
            {
                switch (protocol)
                {
                    case "Modbus TCP":
                        this.ethernetIPImg.Image = global::AladdinDrivePanels.Properties.Resources.ethernet_b;
                        this.ModbusTCPImg.Image = global::AladdinDrivePanels.Properties.Resources.modbus;
                        this.ProfinetImg.Image = global::AladdinDrivePanels.Properties.Resources.profinet_b;
                        this.ProfibusImg.Image = global::AladdinDrivePanels.Properties.Resources.profibus_b;
                        break;
                    case "EtherNet/IP":
                        this.ethernetIPImg.Image = global::AladdinDrivePanels.Properties.Resources.ethernet;
                        this.ModbusTCPImg.Image = global::AladdinDrivePanels.Properties.Resources.modbus_b;
                        this.ProfinetImg.Image = global::AladdinDrivePanels.Properties.Resources.profinet_b;
                        this.ProfibusImg.Image = global::AladdinDrivePanels.Properties.Resources.profibus_b;
                        break;
                    case "PROFINET":
                        this.ethernetIPImg.Image = global::AladdinDrivePanels.Properties.Resources.ethernet_b;
                        this.ModbusTCPImg.Image = global::AladdinDrivePanels.Properties.Resources.modbus_b;
                        this.ProfinetImg.Image = global::AladdinDrivePanels.Properties.Resources.profinet;
                        this.ProfibusImg.Image = global::AladdinDrivePanels.Properties.Resources.profibus_b;
                        break;
                    case "PROFIBUS-DP":
                        this.ethernetIPImg.Image = global::AladdinDrivePanels.Properties.Resources.ethernet_b;
                        this.ModbusTCPImg.Image = global::AladdinDrivePanels.Properties.Resources.modbus_b;
                        this.ProfinetImg.Image = global::AladdinDrivePanels.Properties.Resources.profinet_b;
                        this.ProfibusImg.Image = global::AladdinDrivePanels.Properties.Resources.profibus;
                        break;
                    default:
                        this.ethernetIPImg.Image = global::AladdinDrivePanels.Properties.Resources.ethernet_b;
                        this.ModbusTCPImg.Image = global::AladdinDrivePanels.Properties.Resources.modbus_b;
                        this.ProfinetImg.Image = global::AladdinDrivePanels.Properties.Resources.profinet_b;
                        this.ProfibusImg.Image = global::AladdinDrivePanels.Properties.Resources.profibus_b;
                        break;
                }
            }

        }

        #endregion

    }
}
