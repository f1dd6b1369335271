/*
 * Saves an avatar's configuration as an XML file in a per-user application data folder and reads
 * such files back. SaveAvatar finds the avatar's parameter brick by slot and writes a CustomAvatar
 * root with its identity attributes. It then splices in the parameter and setting XML taken from
 * the brick's model, and calls WritePortData to emit a DeviceList that maps each device's physical
 * ports to avatar port names. GetCustomAvatarData parses one saved file into an AvatarInfoEx,
 * while GetCustomAvatarsList scans every .xml file in the folder for a lighter Avatar summary. The
 * element and attribute names written on the save side must stay in step with the names both
 * readers switch on.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Text;
using ArchitectureLayer;
using ArchitectureLayer.Architecture;
using DtmCommonShared.Common;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Model;

namespace DtmCommonShared
{
    /// <summary>
    /// Stateless static helper: every member is static and the only fields are constants, so the
    /// methods can be called in any order. The save path and the two read paths meet only through
    /// the files in the folder returned by GetCustomAvatarsFilePath.
    /// </summary>
    public class CustomAvatarHelper
    {
        /// <summary>
        /// Composite-format element path of a slot's parameter brick. The {0} placeholder takes a
        /// slot id: SaveAvatar passes the avatar's own slot, and WritePortData passes each device's
        /// slot in turn.
        /// </summary>
        private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";
        /// <summary>
        /// Fixed element path of the system device brick; unlike PARAMETER_BRICK_PATH it takes no
        /// placeholder.
        /// </summary>
        private const string SYSTEM_DEVICE_BRICK = "ALADDIN#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice";
        /// <summary>
        /// Attribute path inside a device model. WritePortData writes its string value as the
        /// Device element's comRef and compares it against the TPRDG4X2 and TPRAN2X1 literals to
        /// choose a port layout.
        /// </summary>
        private const string D11AttrPath = "CFG#INFORMATION|PRM#D11|ATB#Value";
        /// <summary>
        /// The single format argument fills all three {0} placeholders, so an argument of 2 yields
        /// MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot2_Temp|PRM#Slot2_Identification|ATB#Slot2_ID.
        /// </summary>
        private const string SLOT_ID_PATH = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_ID";

        /// <summary>
        /// Writes the custom avatar to &lt;folder&gt;\&lt;customAvatarID&gt;.xml and returns true
        /// once the file is written. It returns false when avatarInfo is null, when the parameter
        /// brick or its DeviceParameters model cannot be found, or when any exception is raised.
        /// That includes exceptions thrown inside WritePortData, which the catch block below
        /// swallows.
        /// </summary>
        public static bool SaveAvatar(AvatarInfo avatarInfo, string customAvatarID, IKernel kernel)
        {
            try
            {
                // A null avatarInfo skips everything and falls through to the final return false.
                if (avatarInfo != null)
                {
                    // The avatar's own slot id selects the brick. WritePortData repeats this
                    // lookup for the same slot, then does it again for each device.
                    string brickPath = string.Format(PARAMETER_BRICK_PATH, avatarInfo.SlotId);
                    ParametersManagerBrick paramManagBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(brickPath);
                    // The null-conditional makes a missing brick behave like a missing model; both
                    // end in return false without raising an exception.
                    IModel model = paramManagBrick?.GetModel("DeviceParameters");
                    if (model != null)
                    {
                        // The whole document is built in this stream before any disk access, so a
                        // failure while building it leaves no file behind.
                        using (MemoryStream ms = new MemoryStream())
                        {
                            byte[] settingFileData;
                            // UTF8Encoding(false) suppresses the byte order mark, so the file
                            // starts directly with the XML declaration. The writer is disposed
                            // before the bytes are taken, so everything it buffered reaches the
                            // stream.
                            using (XmlTextWriter xmlWriter = new XmlTextWriter
                                   (
                                       ms, new UTF8Encoding(false)
                                   ))
                            {
                                // The same version string is passed to both GetFileContentAsObject
                                // calls below, so the parameters and the settings are fetched for
                                // one version of the avatar's files.
                                string fileVersion = CreateAvatarHelper.GetFileVersion
                                                     (
                                                         "AvatarParameters", avatarInfo.ID
                                                     );
                                // Emits the XML declaration. The WriteEndDocument call at the end
                                // of this block closes every element still open.
                                xmlWriter.WriteStartDocument();
                                // CustomAvatar
                                xmlWriter.WriteStartElement("CustomAvatar");
                                // Format marker written as a fixed literal; neither reader in this
                                // class looks at it.
                                xmlWriter.WriteAttributeString("version", "0.1");
                                // custom_avatar_id and id are the two root attributes both readers
                                // take; custom_avatar_id is also the file name used below.
                                xmlWriter.WriteAttributeString("custom_avatar_id", customAvatarID);
                                xmlWriter.WriteAttributeString("id", avatarInfo.ID);
                                // The type is written as text. GetCustomAvatarData maps back only
                                // Avatar, SIM and VIM; any other text leaves AvatarInfoEx.Type at
                                // whatever value it already had.
                                xmlWriter.WriteAttributeString("type", avatarInfo.Type.ToString());
                                // CustomAvatar  - Parameters
                                string parameterXml = model.GetFileContentAsObject
                                                      (
                                                          "AvatarParameters", fileVersion,
                                                          "AvatarParameters"
                                                      ) as string;
                                // WriteRaw inserts the fragment verbatim without escaping, so the
                                // model must return well-formed XML. GetCustomAvatarData fills
                                // ParametersXml only from an element named Parameters, and nothing
                                // in this class writes such an element directly.
                                xmlWriter.WriteRaw(parameterXml);
                                // CustomAvatar  - Settings
                                string settingXml = model.GetFileContentAsObject
                                                    (
                                                        "AvatarSettings", fileVersion,
                                                        "AvatarSettings"
                                                    ) as string;
                                // The settings fragment is spliced in the same raw way. It sits
                                // after the parameters and before the DeviceList, as direct
                                // content of CustomAvatar.
                                xmlWriter.WriteRaw(settingXml);
                                // CustomAvatar  - Ports
                                WritePortData(xmlWriter, avatarInfo, kernel);

                                // Closes DeviceList, which WritePortData leaves open, and then the
                                // CustomAvatar root; without this call the document would end with
                                // unclosed elements.
                                xmlWriter.WriteEndDocument();
                            }
                            // Taken after the writer's using block has ended. Disposing the writer
                            // flushes it and closes the stream, and MemoryStream.ToArray still
                            // returns the contents of a closed stream.
                            settingFileData = ms.ToArray();
                            // GetCustomAvatarsFilePath creates the folder when needed.
                            // File.WriteAllBytes replaces any existing file of the same name, so
                            // saving twice with one customAvatarID keeps only the latest content.
                            File.WriteAllBytes(Path.Combine(GetCustomAvatarsFilePath(), customAvatarID + ".xml"), settingFileData);
                            // Reached only after the file write has returned without an exception.
                            return true;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // ignored
            }

            // Reached for a null avatarInfo, a missing brick or model, or any exception raised on
            // the way.
            return false;
        }

        /// <summary>
        /// Writes the DeviceList element and one Device element for each device whose model can be
        /// resolved. Each Device gets Port children that pair a physical port name with an avatar
        /// port name and, for PV ports, a label read from the avatar model. The layout depends on
        /// the avatar id, the device's comRef and its optional and PV flags. The counters declared
        /// here carry across loop iterations, so the mapping depends on the order of
        /// avatarInfo.Devices.
        /// </summary>
        private static void WritePortData(XmlTextWriter xmlWriter, AvatarInfo avatarInfo, IKernel kernel)
        {
            // Compared below against fixed ids to pick a port layout. Ids that match none of them
            // give optional devices only the generic MotorOverheatInput port.
            string avatarName = avatarInfo.ID;
            // Opened here but never closed in this method, including on the early return below;
            // SaveAvatar's WriteEndDocument closes it.
            xmlWriter.WriteStartElement("DeviceList");
            // Counts read from the avatar model. pvSwitchNum bounds how many PVInput ports take
            // labels from pvChannels, and locSwitchNum bounds how many PVSwitch ports take labels
            // from pvSwitchLabels. Both stay 0 unless their attributes are found, and 0 suppresses
            // every PV port.
            ushort pvSwitchNum = 0;
            ushort locSwitchNum = 0;
            // Both label lists stay null unless the avatar passes the Utilities check below. The
            // avatar-specific branches in the loop require them to be non-null.
            List<IAttribute> pvChannels = null;
            List<IAttribute> pvSwitchLabels = null;
            // Next free index into pvChannels, shared by all devices so that numbering continues
            // from one analog device to the next: PVInput0 on one device, then PVInput1 on the
            // following one.
            int pvIndex = 0;
            // Next free index into pvSwitchLabels, likewise shared across devices. Each PVSwitch
            // port puts the current value into its name and then advances it.
            int pvSwitchIndex = 0;
            // Set from the avatar model's bypass attribute. It decides how many command ports the
            // first digital device gets, and therefore which device carries which switches.
            bool localSwitchBypassExist = false;
            // Resolves the same brick and model that SaveAvatar used. A missing model returns at
            // once, leaving an empty DeviceList for the caller to close.
            string brickPath = string.Format(PARAMETER_BRICK_PATH, avatarInfo.SlotId);
            ParametersManagerBrick paramManagBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(brickPath);
            IModel model = paramManagBrick?.GetModel("DeviceParameters");
            if (model == null)
            {
                return;
            }

            // PV label lists and counts are read only for application or standard load avatars.
            // For any other avatar the lists stay null, so every device falls through to the
            // generic optional-device branch.
            if (Utilities.IsApplicationAvatar(avatarName) || Utilities.IsStandardLoadAvatar(avatarName))
            {
                // The five analog-side label attributes, in order; list position n supplies the
                // label of the port named PVInput n. A missing attribute becomes a null entry,
                // which throws NullReferenceException only if that position is actually used.
                IAttribute pvChannel1Attr = model.GetChild("CFG#AIMANAGEMENT|PRM#D1067|ATB#Value") as IAttribute;
                IAttribute pvChannel2Attr = model.GetChild("CFG#AIMANAGEMENT|PRM#D1068|ATB#Value") as IAttribute;
                IAttribute pvChannel3Attr = model.GetChild("CFG#AIMANAGEMENT|PRM#D1069|ATB#Value") as IAttribute;
                IAttribute pvChannel4Attr = model.GetChild("CFG#AIMANAGEMENT|PRM#D1070|ATB#Value") as IAttribute;
                IAttribute pvChannel5Attr = model.GetChild("CFG#AIMANAGEMENT|PRM#D1071|ATB#Value") as IAttribute;
                pvChannels = new List<IAttribute> {pvChannel1Attr, pvChannel2Attr, pvChannel3Attr, pvChannel4Attr, pvChannel5Attr};
                // The same five locals are reused for the digital-side labels, which go into
                // pvSwitchLabels; position n supplies the label of PVSwitch n.
                pvChannel1Attr = model.GetChild("CFG#DIMANAGEMENT|PRM#D1078|ATB#Value") as IAttribute;
                pvChannel2Attr = model.GetChild("CFG#DIMANAGEMENT|PRM#D1079|ATB#Value") as IAttribute;
                pvChannel3Attr = model.GetChild("CFG#DIMANAGEMENT|PRM#D1080|ATB#Value") as IAttribute;
                pvChannel4Attr = model.GetChild("CFG#DIMANAGEMENT|PRM#D1081|ATB#Value") as IAttribute;
                pvChannel5Attr = model.GetChild("CFG#DIMANAGEMENT|PRM#D1082|ATB#Value") as IAttribute;
                pvSwitchLabels = new List<IAttribute>
                                 {pvChannel1Attr, pvChannel2Attr, pvChannel3Attr, pvChannel4Attr, pvChannel5Attr};
                // The two count attributes come from different groups: the AIMANAGEMENT one bounds
                // PVInput ports and the DIMANAGEMENT one bounds PVSwitch ports.
                IAttribute pvSwitchNumAttr = model.GetChild("CFG#AIMANAGEMENT|PRM#D1072|ATB#Value") as IAttribute;
                IAttribute locSwitchNumAttr = model.GetChild("CFG#DIMANAGEMENT|PRM#D1083|ATB#Value") as IAttribute;
                // Both counts are set only when both attributes exist; if either is missing, both
                // stay 0.
                if (pvSwitchNumAttr != null && locSwitchNumAttr != null)
                {
                    // These are unboxing casts, so each stored value must be a boxed ushort. Any
                    // other type throws InvalidCastException, and SaveAvatar then returns false.
                    pvSwitchNum = (ushort) pvSwitchNumAttr.AsObject();
                    locSwitchNum = (ushort) locSwitchNumAttr.AsObject();
                }

                string localSwitchBypasPath = "CFG#CONFIGURATION|PRM#D1194|ATB#Value";
                IAttribute switchBypasPathAttr = model.GetChild(localSwitchBypasPath) as IAttribute;
                // Compared against the exact text Yes. A missing attribute gives null and so
                // false, and any other text, including lower-case yes, also gives false.
                localSwitchBypassExist = "Yes".Equals(switchBypasPathAttr?.AsString());
            }

            // Port info
            int tprCount = 0;
            // tprCount, declared just above, counts the TPRDG4X2 devices seen so far in the
            // L003/L009, L006/L010/L011/L012 and L014 branches. It is the position of the current
            // digital device, for example 2 for the second one, and selects which block of ports
            // that device receives.
            foreach (AvatarDevice device in avatarInfo.Devices)
            {
                // Each device has its own brick at its own slot. A device whose brick or model
                // cannot be resolved is skipped without a Device element and without moving any
                // counter.
                brickPath = string.Format(PARAMETER_BRICK_PATH, device.SlotId);
                ParametersManagerBrick devicePmBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(brickPath);
                IModel deviceModel = devicePmBrick?.GetModel("DeviceParameters");
                if (deviceModel != null)
                {
                    // Default attribute paths inside the device model for the tag, the device
                    // position and the comRef (D11AttrPath).
                    string tagPath = "CFG#INFORMATION|PRM#D498|ATB#Value";
                    string devicePositionPath = "CFG#DeviceModule|ATB#DevicePosition";
                    string comRefPath = D11AttrPath;
                    // A device in slot DEV#Drive keeps its position under a different
                    // configuration node, so only that one path is swapped.
                    if ("DEV#Drive".Equals(device.SlotId))
                    {
                        devicePositionPath = "CFG#AvatarModules.DeviceModule1|ATB#DevicePosition";
                    }
                    IAttribute tagAttr = deviceModel.GetChild(tagPath) as IAttribute;
                    IAttribute devicePositionAttr = deviceModel.GetChild(devicePositionPath) as IAttribute;
                    IAttribute comRefAttr = deviceModel.GetChild(comRefPath) as IAttribute;
                    // The position attribute must be present and hold a boxed ushort. A null
                    // result cannot be converted to ushort and, like a wrong type, throws, which
                    // makes SaveAvatar return false.
                    ushort deviceNumber = (ushort)(devicePositionAttr?.AsObject());
                    string comRef = comRefAttr?.AsString();

                    // The Device attributes are written before any Port child, because XmlWriter
                    // requires attributes to precede content.
                    xmlWriter.WriteStartElement("Device");
                    // Invariant culture keeps the number free of locale-specific formatting.
                    xmlWriter.WriteAttributeString("deviceNumber", deviceNumber.ToString(CultureInfo.InvariantCulture));
                    xmlWriter.WriteAttributeString("tag", tagAttr?.AsString());
                    xmlWriter.WriteAttributeString("comRef", comRef);
                    // bool.ToString yields True or False, which matches the case-sensitive True
                    // comparison in GetCustomAvatarData.
                    xmlWriter.WriteAttributeString("IsOptionalDevice", device.IsOptionalDevice.ToString() ?? "");
                    xmlWriter.WriteAttributeString("IsPvDevice", device.IsPvDevice.ToString() ?? "");
                    // For L002, only the TPRDG4X2 device gets ports, and the two settings are read
                    // from the avatar's model rather than deviceModel. Other L002 devices continue
                    // down the chain and, if optional, reach the final MotorOverheatInput branch.
                    if ("L002".Equals(avatarName) && "TPRDG4X2".Equals(comRef))
                    {
                        IAttribute avatarDigitalInCfgAttr = model.GetChild("CFG#CONFIGURATION|PRM#D653|ATB#Value") as IAttribute;
                        IAttribute digitalInEnabledAttr = model.GetChild("CFG#CONFIGURATION|PRM#D700|ATB#Value") as IAttribute;
                        if (avatarDigitalInCfgAttr != null && digitalInEnabledAttr != null)
                        {
                            // Both values are unboxed as short, unlike the ushort counts above.
                            // Each acts as a count: 0 maps nothing, 1 maps the first port, and 2
                            // or more map both.
                            short digitalInEnabled = (short) digitalInEnabledAttr.AsObject();
                            short avatarDigitalInCfg = (short) avatarDigitalInCfgAttr.AsObject();
                            // The thresholds are cumulative: digitalInEnabled = 2 maps
                            // DigitalInput00 to LogicalInput1 and DigitalInput01 to LogicalInput2,
                            // and values above 2 add nothing more.
                            if (digitalInEnabled >= 1)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                                xmlWriter.WriteAttributeString("avatarPortName", "LogicalInput1");
                                xmlWriter.WriteEndElement();
                            }
                            if (digitalInEnabled >= 2)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "LogicalInput2");
                                 xmlWriter.WriteEndElement();
                            }
                            // avatarDigitalInCfg drives the output ports the same way: 1 maps
                            // DigitalOutput00 to LogicalOutput1, and 2 or more also maps
                            // DigitalOutput01 to LogicalOutput2.
                            if (avatarDigitalInCfg >= 1)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalOutput00");
                                xmlWriter.WriteAttributeString("avatarPortName", "LogicalOutput1");
                                xmlWriter.WriteEndElement();
                            }
                            if (avatarDigitalInCfg >= 2)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalOutput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "LogicalOutput2");
                                xmlWriter.WriteEndElement();
                            }
                        }
                    }
                    else if (("L003".Equals(avatarName) || "L009".Equals(avatarName)) && pvChannels != null && pvSwitchLabels != null)
                    {
                        //"LowSpeedForward/LowSpeedReverse" and "Forward/Reverse" use same control  avatar
                        if ("TPRDG4X2".Equals(comRef))
                        {
                            // Incremented before the bypass test, so the first TPRDG4X2 device has
                            // tprCount 1. A third or later such device matches no block below and
                            // gets a Device element with no ports.
                            tprCount++;
                            // With bypass, the first digital device spends three inputs on
                            // commands and has only DigitalInput03 left for the first switch, so
                            // the remaining switches continue on the second device.
                            if (localSwitchBypassExist && tprCount == 1)
                            {
                                /*DigitalInput00--BypassCommand
                                DigitalInput01--LocalForwardCommand
                                DigitalInput02--ManualModeOverride
                                DigitalInput03--PVSWITCH1*/
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                                xmlWriter.WriteAttributeString("avatarPortName", "BypassCommand");
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "LocalForwardCommand");
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput02");
                                xmlWriter.WriteAttributeString("avatarPortName", "ManualModeOverride");
                                xmlWriter.WriteEndElement();
                                // locSwitchNum thresholds are absolute switch counts across all
                                // devices, not per device: 1 here means the first switch overall.
                                if (locSwitchNum >= 1)
                                {
                                    xmlWriter.WriteStartElement("Port");
                                    xmlWriter.WriteAttributeString("devicePortName", "DigitalInput03");
                                    xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                    // Reads the label at the current index, then increments the
                                    // index. When this is the first switch written, the port is
                                    // named PVSwitch0 and labelled with pvSwitchLabels[0].
                                    string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                    xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                    xmlWriter.WriteEndElement();
                                }
                            }
                            else if (localSwitchBypassExist && tprCount == 2)
                            {
                                // Trace with bypass and locSwitchNum = 3: the first device wrote
                                // PVSwitch0, so here DigitalInput00 gets PVSwitch1 and
                                // DigitalInput01 gets PVSwitch2, and the >= 4 and >= 5 checks add
                                // nothing.
                                if (locSwitchNum >= 2)
                                {
                                    /*DigitalInput00--PVSWITCH2,
                                    DigitalInput01--PVSWITCH3,
                                    DigitalInput02--PVSWITCH4,
                                    DigitalInput03--PVSWITCH5*/
                                    xmlWriter.WriteStartElement("Port");
                                    xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                                    xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                    string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                    xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                    xmlWriter.WriteEndElement();
                                }

                                if (locSwitchNum >= 3)
                                {
                                    xmlWriter.WriteStartElement("Port");
                                    xmlWriter.WriteAttributeString("devicePortName", "DigitalInput01");
                                    xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                    string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                    xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                    xmlWriter.WriteEndElement();
                                }

                                if (locSwitchNum >= 4)
                                {
                                    xmlWriter.WriteStartElement("Port");
                                    xmlWriter.WriteAttributeString("devicePortName", "DigitalInput02");
                                    xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                    string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                    xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                    xmlWriter.WriteEndElement();
                                }

                                if (locSwitchNum >= 5)
                                {
                                    xmlWriter.WriteStartElement("Port");
                                    xmlWriter.WriteAttributeString("devicePortName", "DigitalInput03");
                                    xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                    string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                    xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                    xmlWriter.WriteEndElement();
                                }
                            }
                            else if (!localSwitchBypassExist && tprCount == 1)
                            {
                                // Without bypass, all four inputs of the first digital device take
                                // switches. For example, locSwitchNum = 2 maps DigitalInput00 to
                                // PVSwitch0 and DigitalInput01 to PVSwitch1.
                                if (locSwitchNum >= 1)
                                {
                                    /*
                                    DigitalInput00--PVSWITCH1
                                    DigitalInput01--PVSWITCH2
                                    DigitalInput02--PVSWITCH3
                                    DigitalInput03--PVSWITCH4
                                    */
                                    xmlWriter.WriteStartElement("Port");
                                    xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                                    xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                    string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                    xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                    xmlWriter.WriteEndElement();
                                }

                                if (locSwitchNum >= 2)
                                {
                                    xmlWriter.WriteStartElement("Port");
                                    xmlWriter.WriteAttributeString("devicePortName", "DigitalInput01");
                                    xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                    string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                    xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                    xmlWriter.WriteEndElement();
                                }

                                if (locSwitchNum >= 3)
                                {
                                    xmlWriter.WriteStartElement("Port");
                                    xmlWriter.WriteAttributeString("devicePortName", "DigitalInput02");
                                    xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                    string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                    xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                    xmlWriter.WriteEndElement();
                                }

                                if (locSwitchNum >= 4)
                                {
                                    xmlWriter.WriteStartElement("Port");
                                    xmlWriter.WriteAttributeString("devicePortName", "DigitalInput03");
                                    xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                    string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                    xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                    xmlWriter.WriteEndElement();
                                }
                            }
                            else if (!localSwitchBypassExist && tprCount == 2)
                            {
                                // Only a fifth switch spills onto the second device. With
                                // locSwitchNum = 5 the first device used indices 0 to 3, so this
                                // port is PVSwitch4, labelled with pvSwitchLabels[4].
                                if (locSwitchNum >= 5)
                                {
                                    /*
                                    DigitalInput00--PVSWITCH5
                                    */
                                    xmlWriter.WriteStartElement("Port");
                                    xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                                    xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                    string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                    xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                    xmlWriter.WriteEndElement();
                                }
                            }
                        }
                        else if ("TPRAN2X1".Equals(comRef) && device.IsOptionalDevice)
                        {
                            /*
                                AnalogInput00--MotorOverheatInput
                                AnalogInput01--PVInput1, AnalogInput01--PVInput3,AnalogInput01--PVInput5*/
                            xmlWriter.WriteStartElement("Port");
                            // An optional TPRAN2X1 always gets MotorOverheatInput on
                            // AnalogInput00, so at most one PV input fits, on AnalogInput01.
                            xmlWriter.WriteAttributeString("devicePortName", "AnalogInput00");
                            xmlWriter.WriteAttributeString("avatarPortName", "MotorOverheatInput");
                            xmlWriter.WriteEndElement();
                            // Two guards apply: at least one PV input must be configured, and the
                            // shared pvIndex must still be below that count. If earlier devices
                            // have used all the inputs, this port is not written.
                            if (pvSwitchNum >= 1 && pvIndex < pvSwitchNum)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "AnalogInput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVInput" + pvIndex);
                                string avatarPortLabel = pvChannels[pvIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }
                        }
                        else if ("TPRAN2X1".Equals(comRef) && !device.IsOptionalDevice && device.IsPvDevice)
                        {
                            // A non-optional PV device can carry two PV inputs. Trace with
                            // pvSwitchNum = 2 after an optional device already wrote PVInput0:
                            // AnalogInput00 gets PVInput1 (1 < 2); the >= 2 check then passes, but
                            // pvIndex is now 2, so AnalogInput01 is skipped. A TPRAN2X1 that is
                            // neither optional nor PV matches no branch here and gets no ports.
                            if (pvSwitchNum >= 1 && pvIndex < pvSwitchNum)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "AnalogInput00");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVInput" + pvIndex);
                                string avatarPortLabel = pvChannels[pvIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }

                            if (pvSwitchNum >= 2 && pvIndex < pvSwitchNum)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "AnalogInput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVInput" + pvIndex);
                                string avatarPortLabel = pvChannels[pvIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }
                        }
                    }
                    else if (("L006".Equals(avatarName) || "L010".Equals(avatarName) || "L011".Equals(avatarName) ||
                              "L012".Equals(avatarName)) && pvChannels != null && pvSwitchLabels != null)
                    {
                        // "BOF start (2 speeds with VFD)" and "BOF start (2 speeds, Dahl, no VFD)" and "BOF start (2/3 wire with VFD)" and "BOF start (2/3 Wire, Dahl, no VFD)" use same control avatar
                        if ("TPRDG4X2".Equals(comRef))
                        {
                            // Counted as in the L003/L009 branch, but these avatars can use up to
                            // three digital devices. With bypass the first device holds only
                            // commands, so the switches start on the second device.
                            tprCount++;
                            if (localSwitchBypassExist && tprCount == 1)
                            {
                                /*DigitalInput00--BypassCommand,
                                DigitalInput01--LocalLowSpeedForwardCommand("L011"有，"L012"中为Local fwd/start)
                                DigitalInput02--LocalHighSpeedForwardCommand("L011"有，"L012"中为Local rev/restart)
                                DigitalInput03--ManualModeOverride*/
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                                xmlWriter.WriteAttributeString("avatarPortName", "BypassCommand");
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput01");
                                // L011 names its two local inputs LocalLowSpeedForwardCommand and
                                // LocalHighSpeedForwardCommand. The other three ids in this branch
                                // put LocalForwardCommand and LocalReverseCommand on the same
                                // inputs.
                                if ("L011".Equals(avatarName))
                                {
                                    xmlWriter.WriteAttributeString("avatarPortName", "LocalLowSpeedForwardCommand");
                                }
                                else
                                {
                                    xmlWriter.WriteAttributeString("avatarPortName", "LocalForwardCommand");
                                }

                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput02");
                                if ("L011".Equals(avatarName))
                                {
                                    xmlWriter.WriteAttributeString("avatarPortName", "LocalHighSpeedForwardCommand");
                                }
                                else
                                {
                                    xmlWriter.WriteAttributeString("avatarPortName", "LocalReverseCommand");
                                }

                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput03");
                                xmlWriter.WriteAttributeString("avatarPortName", "ManualModeOverride");
                                xmlWriter.WriteEndElement();
                            }
                            else if ((localSwitchBypassExist && tprCount == 2) || (!localSwitchBypassExist && tprCount == 1))
                            {
                                /*DigitalInput00--PVSWITCH1,
                                DigitalInput01--PVSWITCH2,
                                DigitalInput02--PVSWITCH3,
                                DigitalInput03--PVSWITCH4*/
                                if (locSwitchNum >= 1)
                                {
                                    // This block is the first switch-carrying device in both
                                    // cases: tprCount 2 with bypass, or tprCount 1 without. Trace
                                    // with locSwitchNum = 3: DigitalInput00 to 02 get PVSwitch0,
                                    // PVSwitch1 and PVSwitch2.
                                    xmlWriter.WriteStartElement("Port");
                                    xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                                    xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                    string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                    xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                    xmlWriter.WriteEndElement();
                                }

                                if (locSwitchNum >= 2)
                                {
                                    xmlWriter.WriteStartElement("Port");
                                    xmlWriter.WriteAttributeString("devicePortName", "DigitalInput01");
                                    xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                    string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                    xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                    xmlWriter.WriteEndElement();
                                }

                                if (locSwitchNum >= 3)
                                {
                                    xmlWriter.WriteStartElement("Port");
                                    xmlWriter.WriteAttributeString("devicePortName", "DigitalInput02");
                                    xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                    string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                    xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                    xmlWriter.WriteEndElement();
                                }

                                if (locSwitchNum >= 4)
                                {
                                    xmlWriter.WriteStartElement("Port");
                                    xmlWriter.WriteAttributeString("devicePortName", "DigitalInput03");
                                    xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                    string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                    xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                    xmlWriter.WriteEndElement();
                                }
                            }
                            else if ((localSwitchBypassExist && tprCount == 3) || (!localSwitchBypassExist && tprCount == 2))
                            {
                                /*DigitalInput00--PVSWITCH5*/
                                if (locSwitchNum >= 5)
                                {
                                    // The next digital device takes only a fifth switch, written
                                    // as PVSwitch4 once the previous device has used indices 0 to
                                    // 3.
                                    xmlWriter.WriteStartElement("Port");
                                    xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                                    xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                    string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                    xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                    xmlWriter.WriteEndElement();
                                }
                            }
                        }
                        else if ("TPRAN2X1".Equals(comRef) && device.IsOptionalDevice)
                        {
                            // Analog handling matches the L003/L009 branch; pvIndex is shared with
                            // any analog device processed earlier in the loop.
                            xmlWriter.WriteStartElement("Port");
                            xmlWriter.WriteAttributeString("devicePortName", "AnalogInput00");
                            xmlWriter.WriteAttributeString("avatarPortName", "MotorOverheatInput");
                            xmlWriter.WriteEndElement();
                            if (pvSwitchNum >= 1 && pvIndex < pvSwitchNum)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "AnalogInput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVInput" + pvIndex);
                                string avatarPortLabel = pvChannels[pvIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }
                        }

                        else if ("TPRAN2X1".Equals(comRef) && !device.IsOptionalDevice && device.IsPvDevice)
                        {
                            if (pvSwitchNum >= 1 && pvIndex < pvSwitchNum)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "AnalogInput00");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVInput" + pvIndex);
                                string avatarPortLabel = pvChannels[pvIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }

                            if (pvSwitchNum >= 2 && pvIndex < pvSwitchNum)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "AnalogInput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVInput" + pvIndex);
                                string avatarPortLabel = pvChannels[pvIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }
                        }
                    }
                    else if ("L014".Equals(avatarName) && pvChannels != null && pvSwitchLabels != null)
                    {
                        //"PWM", use same control avatar
                        if ("TPRDG4X2".Equals(comRef))
                        {
                            // Counted as in the other multi-device branches. With bypass this
                            // avatar spreads its ports over up to three digital devices, and over
                            // two without bypass.
                            tprCount++;
                            // With bypass, the first device carries only the four commands listed
                            // in the comment and no switches.
                            if (localSwitchBypassExist && tprCount == 1)
                            {
                                /*DigitalInput00--BypassCommand
                                DigitalInput01--LocalLowSpeedForwardCommand
                                DigitalInput02--LocalHighSpeedForwardCommand
                                DigitalInput03--LocalLowSpeedReverseCommand*/
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                                xmlWriter.WriteAttributeString("avatarPortName", "BypassCommand");
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "LocalLowSpeedForwardCommand");
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput02");
                                xmlWriter.WriteAttributeString("avatarPortName", "LocalHighSpeedForwardCommand");
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput03");
                                xmlWriter.WriteAttributeString("avatarPortName", "LocalLowSpeedReverseCommand");
                                xmlWriter.WriteEndElement();
                            }
                            else if ((localSwitchBypassExist && tprCount == 2) || (!localSwitchBypassExist && tprCount == 1))
                            {
                                /*DigitalInput00--LocalHighSpeedReverseCommand
                                DigitalInput01--ManualModeOverride
                                DigitalInput02--PVSWITCH1
                                DigitalInput03--PVSWITCH2*/
                                if (localSwitchBypassExist)
                                {
                                    // Bypass case, second device: two more fixed commands, then
                                    // the first two switches on DigitalInput02 and DigitalInput03.
                                    // Trace with locSwitchNum = 1: only PVSwitch0 is written, on
                                    // DigitalInput02.
                                    xmlWriter.WriteStartElement("Port");
                                    xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                                    xmlWriter.WriteAttributeString("avatarPortName", "LocalHighSpeedReverseCommand");
                                    xmlWriter.WriteEndElement();
                                    xmlWriter.WriteStartElement("Port");
                                    xmlWriter.WriteAttributeString("devicePortName", "DigitalInput01");
                                    xmlWriter.WriteAttributeString("avatarPortName", "ManualModeOverride");
                                    xmlWriter.WriteEndElement();
                                    if (locSwitchNum >= 1)
                                    {
                                        xmlWriter.WriteStartElement("Port");
                                        xmlWriter.WriteAttributeString("devicePortName", "DigitalInput02");
                                        xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                        string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                        xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                        xmlWriter.WriteEndElement();
                                    }

                                    if (locSwitchNum >= 2)
                                    {
                                        xmlWriter.WriteStartElement("Port");
                                        xmlWriter.WriteAttributeString("devicePortName", "DigitalInput03");
                                        xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                        string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                        xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                        xmlWriter.WriteEndElement();
                                    }
                                }
                                else
                                {
                                    // Without bypass, the first device has no command ports and
                                    // takes up to four switches. In this case
                                    // LocalHighSpeedReverseCommand and ManualModeOverride are not
                                    // mapped to any input.
                                    if (locSwitchNum >= 1)
                                    {
                                        xmlWriter.WriteStartElement("Port");
                                        xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                                        xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                        string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                        xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                        xmlWriter.WriteEndElement();
                                    }

                                    if (locSwitchNum >= 2)
                                    {
                                        xmlWriter.WriteStartElement("Port");
                                        xmlWriter.WriteAttributeString("devicePortName", "DigitalInput01");
                                        xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                        string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                        xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                        xmlWriter.WriteEndElement();
                                    }

                                    if (locSwitchNum >= 3)
                                    {
                                        xmlWriter.WriteStartElement("Port");
                                        xmlWriter.WriteAttributeString("devicePortName", "DigitalInput02");
                                        xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                        string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                        xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                        xmlWriter.WriteEndElement();
                                    }

                                    if (locSwitchNum >= 4)
                                    {
                                        xmlWriter.WriteStartElement("Port");
                                        xmlWriter.WriteAttributeString("devicePortName", "DigitalInput03");
                                        xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                        string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                        xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                        xmlWriter.WriteEndElement();
                                    }
                                }
                            }
                            else if ((localSwitchBypassExist && tprCount == 3) || (!localSwitchBypassExist && tprCount == 2))
                            {
                                // With bypass, the third device resumes at the third switch.
                                // locSwitchNum = 4 writes PVSwitch2 on DigitalInput00 and
                                // PVSwitch3 on DigitalInput01, because indices 0 and 1 went to the
                                // previous device.
                                if (localSwitchBypassExist)
                                {
                                    /*DigitalInput00--PVSWITCH3
                                    DigitalInput01--PVSWITCH4
                                    DigitalInput02--PVSWITCH5*/
                                    if (locSwitchNum >= 3)
                                    {
                                        xmlWriter.WriteStartElement("Port");
                                        xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                                        xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                        string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                        xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                        xmlWriter.WriteEndElement();
                                    }

                                    if (locSwitchNum >= 4)
                                    {
                                        xmlWriter.WriteStartElement("Port");
                                        xmlWriter.WriteAttributeString("devicePortName", "DigitalInput01");
                                        xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                        string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                        xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                        xmlWriter.WriteEndElement();
                                    }

                                    if (locSwitchNum >= 5)
                                    {
                                        xmlWriter.WriteStartElement("Port");
                                        xmlWriter.WriteAttributeString("devicePortName", "DigitalInput02");
                                        xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                        string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                        xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                        xmlWriter.WriteEndElement();
                                    }
                                }
                                else
                                {
                                    /*DigitalInput00--PVSWITCH5*/
                                    if (locSwitchNum >= 5)
                                    {
                                        // Without bypass, the second device takes only a fifth
                                        // switch, PVSwitch4.
                                        xmlWriter.WriteStartElement("Port");
                                        xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                                        xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                        string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                        xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                        xmlWriter.WriteEndElement();
                                    }
                                }
                            }
                        }
                        else if ("TPRAN2X1".Equals(comRef) && device.IsOptionalDevice)
                        {
                            // The overheat port is written unconditionally, before the PV input
                            // check, exactly as in the earlier branches.
                            xmlWriter.WriteStartElement("Port");
                            xmlWriter.WriteAttributeString("devicePortName", "AnalogInput00");
                            xmlWriter.WriteAttributeString("avatarPortName", "MotorOverheatInput");
                            xmlWriter.WriteEndElement();
                            if (pvSwitchNum >= 1 && pvIndex < pvSwitchNum)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "AnalogInput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVInput" + pvIndex);
                                string avatarPortLabel = pvChannels[pvIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }
                        }
                        else if ("TPRAN2X1".Equals(comRef) && !device.IsOptionalDevice && device.IsPvDevice)
                        {
                            if (pvSwitchNum >= 1 && pvIndex < pvSwitchNum)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "AnalogInput00");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVInput" + pvIndex);
                                string avatarPortLabel = pvChannels[pvIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }

                            if (pvSwitchNum >= 2 && pvIndex < pvSwitchNum)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "AnalogInput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVInput" + pvIndex);
                                string avatarPortLabel = pvChannels[pvIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }
                        }
                    }
                    else if ("A001".Equals(avatarName) && pvChannels != null && pvSwitchLabels != null)
                    {
                        // "Reversing (Fwd/Rev)" avatar
                        if ("TPRDG4X2".Equals(comRef) && !device.IsPvDevice)
                        {
                            // The A001 branch uses neither tprCount nor the bypass flag; it tells
                            // the two digital devices apart by IsPvDevice. The non-PV device
                            // always gets three command ports and, when locSwitchNum >= 1, the
                            // first switch on DigitalInput03.
                            xmlWriter.WriteStartElement("Port");
                            xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                            xmlWriter.WriteAttributeString("avatarPortName", "BypassCommand");
                            xmlWriter.WriteEndElement();
                            xmlWriter.WriteStartElement("Port");
                            xmlWriter.WriteAttributeString("devicePortName", "DigitalInput01");
                            xmlWriter.WriteAttributeString("avatarPortName", "LocalForwardCommand");
                            xmlWriter.WriteEndElement();
                            xmlWriter.WriteStartElement("Port");
                            xmlWriter.WriteAttributeString("devicePortName", "DigitalInput02");
                            xmlWriter.WriteAttributeString("avatarPortName", "ManualModeOverride");
                            xmlWriter.WriteEndElement();
                            if (locSwitchNum >= 1)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput03");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }
                        }
                        else if ("TPRDG4X2".Equals(comRef) && device.IsPvDevice)
                        {
                            // The PV digital device continues from the second switch. Because
                            // pvSwitchIndex follows the order of avatarInfo.Devices, this device
                            // gets PVSwitch0 on DigitalInput00 if it is processed first. Trace
                            // with the non-PV device first and locSwitchNum = 3: DigitalInput00
                            // gets PVSwitch1 and DigitalInput01 gets PVSwitch2.
                            if (locSwitchNum >= 2)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }

                            if (locSwitchNum >= 3)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }

                            if (locSwitchNum >= 4)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput02");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }

                            if (locSwitchNum >= 5)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput03");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }
                        }
                        else if ("TPRAN2X1".Equals(comRef) && device.IsOptionalDevice)
                        {
                            // The analog rules match the other avatar branches: MotorOverheatInput
                            // first, then one PV input if pvIndex has not yet reached pvSwitchNum.
                            xmlWriter.WriteStartElement("Port");
                            xmlWriter.WriteAttributeString("devicePortName", "AnalogInput00");
                            xmlWriter.WriteAttributeString("avatarPortName", "MotorOverheatInput");
                            xmlWriter.WriteEndElement();
                            if (pvSwitchNum >= 1 && pvIndex < pvSwitchNum)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "AnalogInput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVInput" + pvIndex);
                                string avatarPortLabel = pvChannels[pvIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }
                        }
                        else if ("TPRAN2X1".Equals(comRef) && !device.IsOptionalDevice && device.IsPvDevice)
                        {
                            if (pvSwitchNum >= 1 && pvIndex < pvSwitchNum)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "AnalogInput00");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVInput" + pvIndex);
                                string avatarPortLabel = pvChannels[pvIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }

                            if (pvSwitchNum >= 2 && pvIndex < pvSwitchNum)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "AnalogInput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVInput" + pvIndex);
                                string avatarPortLabel = pvChannels[pvIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }
                        }
                    }
                    else if (("A005".Equals(avatarName) || "A006".Equals(avatarName)) && pvChannels != null && pvSwitchLabels != null)
                    {
                        // "Reversing (2 speeds no Dahl)" and "Reversing (2 speeds, Dahl)" use same control avatar
                        if ("TPRDG4X2".Equals(comRef) && !device.IsPvDevice)
                        {
                            /*DigitalInput00--BypassCommand,
                            DigitalInput01--LocalForwardCommand,
                            DigitalInput02--PVSWITCH1,
                            DigitalInput03--PVSWITCH2,*/
                            xmlWriter.WriteStartElement("Port");
                            xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                            xmlWriter.WriteAttributeString("avatarPortName", "BypassCommand");
                            xmlWriter.WriteEndElement();
                            xmlWriter.WriteStartElement("Port");
                            xmlWriter.WriteAttributeString("devicePortName", "DigitalInput01");
                            xmlWriter.WriteAttributeString("avatarPortName", "LocalForwardCommand");
                            xmlWriter.WriteEndElement();
                            // A005/A006 give the non-PV device only two command ports, which
                            // leaves DigitalInput02 and DigitalInput03 for the first two switches.
                            if (locSwitchNum >= 1)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput02");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }

                            if (locSwitchNum >= 2)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput03");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }
                        }
                        else if ("TPRDG4X2".Equals(comRef) && device.IsPvDevice)
                        {
                            // The PV device starts at the third switch and uses only three inputs.
                            // With the non-PV device processed first and locSwitchNum = 5, this
                            // writes PVSwitch2, PVSwitch3 and PVSwitch4 on DigitalInput00 to 02.
                            if (locSwitchNum >= 3)
                            {
                                /*DigitalInput00--PVSWITCH3,
                                DigitalInput01--PVSWITCH4,
                                DigitalInput02--PVSWITCH5,*/
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }

                            if (locSwitchNum >= 4)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }

                            if (locSwitchNum >= 5)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput02");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }
                        }
                        else if ("TPRAN2X1".Equals(comRef) && device.IsOptionalDevice)
                        {
                            xmlWriter.WriteStartElement("Port");
                            xmlWriter.WriteAttributeString("devicePortName", "AnalogInput00");
                            xmlWriter.WriteAttributeString("avatarPortName", "MotorOverheatInput");
                            xmlWriter.WriteEndElement();
                            if (pvSwitchNum >= 1 && pvIndex < pvSwitchNum)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "AnalogInput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVInput" + pvIndex);
                                string avatarPortLabel = pvChannels[pvIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }
                        }
                        else if ("TPRAN2X1".Equals(comRef) && !device.IsOptionalDevice && device.IsPvDevice)
                        {
                            /*AnalogInput00--PVInput1,
                              AnalogInput01--PVInput2,*/
                            if (pvSwitchNum >= 1 && pvIndex < pvSwitchNum)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "AnalogInput00");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVInput" + pvIndex);
                                string avatarPortLabel = pvChannels[pvIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }

                            if (pvSwitchNum >= 2 && pvIndex < pvSwitchNum)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "AnalogInput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVInput" + pvIndex);
                                string avatarPortLabel = pvChannels[pvIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }
                        }
                    }
                    else if (("A007".Equals(avatarName) || "A008".Equals(avatarName)) && pvChannels != null && pvSwitchLabels != null)
                    {
                        // A007/A008 follow the A001 pattern, except that DigitalInput02 carries
                        // LocalReverseCommand instead of ManualModeOverride; the first switch
                        // again sits on DigitalInput03.
                        if ("TPRDG4X2".Equals(comRef) && !device.IsPvDevice)
                        {
                            xmlWriter.WriteStartElement("Port");
                            xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                            xmlWriter.WriteAttributeString("avatarPortName", "BypassCommand");
                            xmlWriter.WriteEndElement();
                            xmlWriter.WriteStartElement("Port");
                            xmlWriter.WriteAttributeString("devicePortName", "DigitalInput01");
                            xmlWriter.WriteAttributeString("avatarPortName", "LocalForwardCommand");
                            xmlWriter.WriteEndElement();
                            xmlWriter.WriteStartElement("Port");
                            xmlWriter.WriteAttributeString("devicePortName", "DigitalInput02");
                            xmlWriter.WriteAttributeString("avatarPortName", "LocalReverseCommand");
                            xmlWriter.WriteEndElement();
                            if (locSwitchNum >= 1)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput03");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }
                        }
                        else if ("TPRDG4X2".Equals(comRef) && device.IsPvDevice)
                        {
                            // The PV device takes switches two to five on DigitalInput00 to 03.
                            // With locSwitchNum = 1 it writes no ports at all.
                            if (locSwitchNum >= 2)
                            {
                                /*DigitalInput00--PVSWITCH2,
                                DigitalInput01--PVSWITCH3,
                                DigitalInput02--PVSWITCH4,
                                DigitalInput03--PVSWITCH5,*/
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput00");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }

                            if (locSwitchNum >= 3)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }

                            if (locSwitchNum >= 4)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput02");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }

                            if (locSwitchNum >= 5)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "DigitalInput03");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVSwitch" + pvSwitchIndex);
                                string avatarPortLabel = pvSwitchLabels[pvSwitchIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }
                        }
                        else if ("TPRAN2X1".Equals(comRef) && device.IsOptionalDevice)
                        {
                            xmlWriter.WriteStartElement("Port");
                            xmlWriter.WriteAttributeString("devicePortName", "AnalogInput00");
                            xmlWriter.WriteAttributeString("avatarPortName", "MotorOverheatInput");
                            xmlWriter.WriteEndElement();
                            if (pvSwitchNum >= 1 && pvIndex < pvSwitchNum)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "AnalogInput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVInput" + pvIndex);
                                string avatarPortLabel = pvChannels[pvIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }
                        }
                        else if ("TPRAN2X1".Equals(comRef) && !device.IsOptionalDevice && device.IsPvDevice)
                        {
                            /*AnalogInput00--PVInput1,
                             AnalogInput01--PVInput2,*/
                            if (pvSwitchNum >= 1 && pvIndex < pvSwitchNum)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "AnalogInput00");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVInput" + pvIndex);
                                string avatarPortLabel = pvChannels[pvIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }

                            if (pvSwitchNum >= 2 && pvIndex < pvSwitchNum)
                            {
                                xmlWriter.WriteStartElement("Port");
                                xmlWriter.WriteAttributeString("devicePortName", "AnalogInput01");
                                xmlWriter.WriteAttributeString("avatarPortName", "PVInput" + pvIndex);
                                string avatarPortLabel = pvChannels[pvIndex++].AsString();
                                xmlWriter.WriteAttributeString("avatarPortLabel", avatarPortLabel);
                                xmlWriter.WriteEndElement();
                            }
                        }
                    }
                    else if (device.IsOptionalDevice)
                    {
                        // Reached only when no avatar branch matched, for example for an id
                        // outside the listed ones or when the label lists are null. An optional
                        // device then gets only MotorOverheatInput, and any other device gets an
                        // empty Device element; devices inside a matched branch never reach this.
                        xmlWriter.WriteStartElement("Port");
                        xmlWriter.WriteAttributeString("devicePortName", "AnalogInput00");
                        xmlWriter.WriteAttributeString("avatarPortName", "MotorOverheatInput");
                        xmlWriter.WriteEndElement();
                    }

                    // Closes the Device element opened above, so the element is written even when
                    // no Port child was added.
                    xmlWriter.WriteEndElement(); // End Device
                }
            }
        }

        /// <summary>
        /// Gets custom avatar file path.
        /// If path not exists, it will be generated.
        /// </summary>
        /// <returns></returns>
        public static string GetCustomAvatarsFilePath()
        {
            // get path to publisher folder in %appdata%.
            string systemPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Zallanex Electric");
            
            //append application name to the systempath
            systemPath = Path.Combine(systemPath, "TeSys_island");
            //append custom avatars folder to systempath 
            systemPath = Path.Combine(systemPath, "CustomAvatars");
            // FileInfo.Exists is false for a directory, so the branch runs whenever the path has a
            // parent. Directory.CreateDirectory creates any missing parent folders and leaves an
            // existing folder as it is, so repeated calls change nothing once the folder exists.
            FileInfo fileInfo = new FileInfo(systemPath);
            bool isFileDirectoryExists = fileInfo.Exists;
            if (!isFileDirectoryExists && fileInfo.Directory != null)
            {
                Directory.CreateDirectory(systemPath);
            }

            // The same path is returned whether or not it had to be created. SaveAvatar writes
            // into it and GetCustomAvatarsList lists it, so both rely on it existing.
            return systemPath;
        }

        /// <summary>
        /// True only when everything GetCustomAvatarData is meant to fill is present: both ids
        /// non-empty, ParametersXml and SettingFileData non-null, and Utilities.IsAvatarValid
        /// accepting the id. A file without a Parameters element fails, because ParametersXml is
        /// assigned only from such an element.
        /// </summary>
        public static bool IsCustomAvatarDataValid(AvatarInfoEx avatarInfoEx)
        {
            if (avatarInfoEx != null
                && !string.IsNullOrEmpty(avatarInfoEx.ID) && !string.IsNullOrEmpty(avatarInfoEx.CustomAvatarID)
                && avatarInfoEx.ParametersXml != null && avatarInfoEx.SettingFileData != null
                && Utilities.IsAvatarValid(avatarInfoEx.ID))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Parses a file written by SaveAvatar into an AvatarInfoEx in a single forward pass over
        /// the XML. It returns null after tracing the message if the file cannot be read or parsed;
        /// on success the result may still be incomplete, which IsCustomAvatarDataValid checks.
        /// </summary>
        public static AvatarInfoEx GetCustomAvatarData(string customAvatarLocation)
        {
            try
            {
                AvatarInfoEx avatarInfoEx = new AvatarInfoEx();
                // Set before any parsing, so every object this method returns carries the flag.
                avatarInfoEx.IsCustomAvatar = true;
                //read the file contents from the file location.
                byte[] customAvatarData = File.ReadAllBytes(new FileInfo(customAvatarLocation).FullName);

                //parameter part and setting part are mixed together
                avatarInfoEx.SettingFileData = customAvatarData;
                // Holds the object for the most recent Device element. Each Port element is
                // attached to the closest preceding Device, and Ports that appear before any
                // Device are dropped.
                AvatarDevice avatarDevice = null;
                // The bytes already read are parsed from memory, so the file is opened only once;
                // the same bytes are also kept whole in SettingFileData.
                using (MemoryStream ms = new MemoryStream(customAvatarData))
                {
                    using (XmlReader reader = XmlReader.Create(ms))
                    {
                        // Read visits every node, IsStartElement filters down to element starts,
                        // and the switch below matches element names case-sensitively.
                        while (reader.Read())
                        {
                            // Read first element
                            if (!reader.IsStartElement())
                            {
                                continue;
                            }

                            // Get element name and switch on it.
                            switch (reader.Name)
                            {
                                case "CustomAvatar":
                                    // Attribute values are trimmed. A missing attribute yields
                                    // null through the null-conditional, leaving ID or
                                    // CustomAvatarID null, which IsCustomAvatarDataValid rejects.
                                    string avatarId = reader.GetAttribute("id")?.ToString().Trim();
                                    string customAvatarId = reader.GetAttribute("custom_avatar_id")?.ToString().Trim();
                                    string customAvatarType = reader.GetAttribute("type")?.ToString().Trim();
                                    avatarInfoEx.ID = avatarId;
                                    avatarInfoEx.CustomAvatarID = customAvatarId;
                                    // Maps the text that SaveAvatar writes. An unrecognised or
                                    // missing type matches no case, and Type is left unchanged.
                                    switch (customAvatarType)
                                    {
                                        case "Avatar":
                                            avatarInfoEx.Type = AvatarType.Avatar;
                                            break;
                                        case "SIM":
                                            avatarInfoEx.Type = AvatarType.SIM;
                                            break;
                                        case "VIM":
                                            avatarInfoEx.Type = AvatarType.VIM;
                                            break;
                                    }

                                    break;
                                case "Device":
                                    // A new device object is created for each Device element and
                                    // added to Devices at once, so later Port elements can fill
                                    // its port list.
                                    avatarDevice = new AvatarDevice();
                                    string comRef = reader.GetAttribute("comRef")?.ToString().Trim();
                                    // GetIdFromComRef turns the stored comRef back into a device
                                    // id and returns the device type through its out parameter.
                                    // The deviceNumber and tag attributes in the file are not
                                    // read.
                                    avatarDevice.Id = comRef.GetIdFromComRef(out var deviceType);
                                    avatarDevice.Type = deviceType;
                                    // Compared with the exact text True, as produced by
                                    // bool.ToString in WritePortData; a missing attribute reads as
                                    // false.
                                    avatarDevice.IsOptionalDevice = "True".Equals(reader.GetAttribute("IsOptionalDevice")?.ToString());
                                    avatarDevice.IsPvDevice = "True".Equals(reader.GetAttribute("IsPvDevice")?.ToString());
                                    avatarDevice.DevicePort = new List<DevicePort>();
                                    avatarInfoEx.Devices.Add(avatarDevice);
                                    break;
                                case "Port":
                                    // Guards against Port elements that appear before any Device
                                    // element; such ports are ignored.
                                    if (avatarDevice != null && avatarDevice.DevicePort != null)
                                    {
                                        string devicePortName = reader.GetAttribute("devicePortName")?.ToString().Trim();
                                        string avatarPortName = reader.GetAttribute("avatarPortName")?.ToString().Trim();
                                        // Command ports are written without avatarPortLabel, so
                                        // AvatarPortLabel stays null for them.
                                        string avatarPortLabel = reader.GetAttribute("avatarPortLabel")?.ToString().Trim();
                                        DevicePort devicePort = new DevicePort
                                        {
                                            DevicePortName = devicePortName,
                                            AvatarPortLabel = avatarPortLabel,
                                            AvatarPortName = avatarPortName
                                        };
                                        avatarDevice.DevicePort.Add(devicePort);
                                    }

                                    break;
                                case "Parameters":
                                    // ReadOuterXml returns the whole Parameters element with its
                                    // children and moves the reader past it, so its inner elements
                                    // never reach this switch.
                                    string parameters = reader.ReadOuterXml();
                                    avatarInfoEx.ParametersXml = parameters;
                                    break;
                            }
                        }
                    }
                }

                // Returned even if some elements were missing; IsCustomAvatarDataValid reports
                // whether the required parts were found.
                return avatarInfoEx;
            }
            catch (System.Exception ex)
            {
                // Any failure, such as a missing file or malformed XML, is traced and reported as
                // null instead of propagating to the caller.
                Trace.WriteLine("CustomAvatarHelper::GetCustomAvatarData----" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Builds a summary Avatar for each .xml file in the custom avatars folder, reading only
        /// the root ids and each Device's comRef. An avatar joins the list when its file's
        /// CustomAvatar element is reached. An exception stops the scan, but the avatars collected
        /// before it are still returned.
        /// </summary>
        public static List<Avatar> GetCustomAvatarsList()
        {
            List<Avatar> customAvatars = new List<Avatar>();
            try
            {
                DirectoryInfo d = new DirectoryInfo(GetCustomAvatarsFilePath());
                // Only the top folder is searched, with the pattern *.xml, and
                // GetCustomAvatarsFilePath ensures the folder exists before the search.
                FileInfo[] Files = d.GetFiles("*.xml");
                foreach (FileInfo file in Files)
                {
                    Avatar avatar = new Avatar();
                    avatar.CustomAvatarLocation = file.FullName;
                    // Each file is read fully into memory before parsing begins.
                    using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(avatar.CustomAvatarLocation)))
                    {
                        using (XmlReader reader = XmlReader.Create(ms))
                        {
                            while (reader.Read())
                            {
                                // Read first element
                                if (!reader.IsStartElement())
                                {
                                    continue;
                                }

                                // Get element name and switch on it.
                                switch (reader.Name)
                                {
                                    // The avatar enters the list here, so a file without a
                                    // CustomAvatar element is left out. Device elements read
                                    // afterwards still reach the listed avatar through the shared
                                    // reference.
                                    case "CustomAvatar":
                                        string customAvatarId = reader.GetAttribute("custom_avatar_id")?.ToString().Trim();
                                        string Id = reader.GetAttribute("id")?.ToString().Trim();
                                        avatar.CustomAvatarID = customAvatarId;
                                        avatar.id = Id;
                                        customAvatars.Add(avatar);
                                        break;
                                    // Each Device element appends one entry to the current file's
                                    // avatar, with its type taken from GetIdFromComRef's out
                                    // parameter.
                                    case "Device":
                                        Devices device = new Devices();
                                        string comRef = reader.GetAttribute("comRef")?.ToString().Trim();
                                        device.id = comRef.GetIdFromComRef(out var deviceType);
                                        device.type = deviceType;
                                        avatar.Devices.Add(device);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The try block wraps the whole loop, so a failure in one file also stops the
                // files after it from being read.
                Trace.WriteLine("CustomAvatarHelper::GetCustomAvatarsList----" + ex.Message);
            }

            // Never null: the list is created before the try block, and it is empty when no file
            // was read successfully.
            return customAvatars;
        }
    }
}
