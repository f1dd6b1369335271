/*
 * Builds an XML fragment, returned as a string, that describes a device island for printing. It
 * holds a topology header with identification values, an island characteristics table, a bill of
 * materials, a physical view of device images and one detailed block per avatar. DoExecute stores
 * its arguments in fields and, for the TESYS_ISLAND data source, calls GetDtmInfoToPrint, which
 * writes every section through one XmlWriter in a fixed order. Device data comes from parameter
 * models looked up by slot id through the kernel's elements provider, and avatar layout and safety
 * groups come from a shared AvatarTopology element. The bill of materials must be built before the
 * avatar blocks, because those blocks and the SIM safety group update read the billOfMaterials
 * field it fills, and the deviceModel field is reassigned as sections are written.
 */
using ArchitectureLayer.Architecture.ElementsProvider;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using DtmCommonShared;
using ParametersManager;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Services;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using AladdinDeviceServicesV1.Properties;

namespace AladdinDeviceServicesV1.Print
{
    public class CustomDataToPrint : SynchronousService
    {
        #region EnumDataModification
        /// <summary>
        /// Document variables that can be tied to a parameter attribute name;
        /// GetFdtDocumentVariableMapping gives the attribute for each member, and GetDtmInfoToPrint
        /// maps only Descriptor and Display.
        /// </summary>
        protected enum eFdtDocVariable
        {
            FdtDocVar_Name,
            FdtDocVar_Descriptor,
            FdtDocVar_Display,
            FdtDocVar_Unit,
            FdtDocVar_LowerRange,
            FdtDocVar_UpperRange,
            FdtDocVar_StatusFlag,
        }

        #endregion EnumDataModification

        #region XMLConstants

        /// <summary>
        /// Names for the FdtDocumentVariables block, in which each FdtMapping element pairs a
        /// variable's fdtId with the parameter attribute it reads.
        /// </summary>
        private const string _XMLELEMENT_FDTDOCVAR = "FdtDocumentVariables";
        private const string _XMLELEMENT_FDTMAPPING = "FdtMapping";
        private const string _XMLELEMENTATTRIB_FDTID = "fdtId";
        private const string _XMLELEMENTATTRIB_PREFIX = "prefix";
        #endregion XmlConstants

        #region Interface partnames

        /// <summary>
        /// Composite format for a slot's parameter brick path: GetDeviceModel puts the slot id at
        /// {0}, so slot id X gives ALADDIN#X#DeviceModule.CD.ParameterModel. The model inside that
        /// brick is fetched by the DeviceParametersModel name.
        /// </summary>
        private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";
        private const string DeviceParametersModel = "DeviceParameters";
        private const string ExtraDataParameterModel = "ExtraDataPM";

        /// <summary>
        /// Same pattern for the extra-data brick read by WriteAvatarInfo; its model is fetched by
        /// the ExtraDataParameterModel name.
        /// </summary>
        private const string _EXTRA_DATA_PARAMETERS_PROVIDER_PATH =
            "ALADDIN#{0}#DeviceModule.CD.ExtraData.ParameterModel";

        /// <summary>
        /// In the extra-data model, the MyAvatar.Links configuration holds the AvatarLink1
        /// parameter, whose avatarNodeId attribute names the group carrying the avatar's title and
        /// bitmap file.
        /// </summary>
        const string configName = "MyAvatar.Links";
        const string _ATTRIB_AVATARNODEID = "avatarNodeId";
        /// <summary>
        /// Configuration in each avatar's device model whose AvatarPosition attribute is handed to
        /// GetBillOfMaterialAttributes for every entry of that avatar.
        /// </summary>
        private const string AvatarModules = "AvatarModules";
        #endregion InterfacePartNames

        #region Page tables & XmlElements
        /// <summary>
        /// Element and attribute names of the printed XML. Within a table, each Attribute element
        /// carries a colId equal to the id of a ColumnHeader written earlier, so cells and headers
        /// share the same strings.
        /// </summary>
        private const string _XMLELEMENT_PARAMTABLE = "ParameterTable";
        private const string _XMLELEMENT_TABLEHEADER = "TableHeader";
        private const string _XMLELEMENT_COLUMNHEADER = "ColumnHeader";
        private const string _XMLELEMENT_NESTEDTABLE = "NestedTable";
        private const string _XMLELEMENT_PARAMETER = "Parameter";
        private const string _XMLELEMENT_ATTRIBUTE = "Attribute";
        private const string _XMLELEMENTATTRIB_ID = "id";
        private const string _XMLELEMENTATTRIB_LABEL = "label";
        private const string _XMLELEMENTATTRIB_COLID = "colId";
        private const string _XMLELEMENTATTRIB_VALUE = "value";
        private const string _XMLELEMENTATTRIB_ALIGN = "align";
        private const string _XMLELEMENTATTRIB_COLSPAN= "colspan";
        private const string _XMLELEMENTATTRIB_BGCOLOR = "bgcolor";
        private const string _XMLELEMENTATTRIB_FDTDESC = "descriptor";
        private const string _XMLELEMENTATTRIB_FDTDISP = "display";
        private const string _XMLELEMENTATTRIB_TOPOLOGYTABLE = "TopologyTable";
        private const string _XMLELEMENTATTRIB_TOPOLOGY_DTMNAME_WITHVERSION = "DtmName";
        private const string _XMLELEMENTATTRIB_TOPOLOGYINFO = "TopologyInfo";
        private const string _XMLELEMENT_TABLE_MAIN_HEADER = "TableMainHeaderParameters";
        private const string _XMLELEMENT_TABLE_SUB_HEADER = "TableSubHeaderParameters";
        private const string _XMLELEMENT_TABLE_WIDTH = "width";
        //Print All Device parameters
        private const string _XMLELEMENT_TABLE_TABLEPARAMETERS = "TableParameters";
        /// <summary>
        /// Names for the physical view rows written by WriteImagePathAndPosition; Position is also
        /// the first bill of materials column id, and GetTranslatedString maps it to a resource
        /// label.
        /// </summary>
        private const string _XMLELEMENT_TABLE_PHYSICALVIEW = "PhysicalViewInfo";
        private const string _XMLELEMENT_TABLE_PHYSICALVIEW_IMAGEPATH = "ImagePath";
        private const string _XMLELEMENT_TABLE_PHYSICALVIEW_POSITION = "Position";
        /// <summary>
        /// Names for the per-avatar block written by WriteAvatarInfo: one AvatarInfo element
        /// holding a header, four Avatar elements and a ParameterTable.
        /// </summary>
        private const string _XMLELEMENT_TABLE_AVATARINFO = "AvatarInfo";
        private const string _XMLELEMENT_TABLE_AVATAR_HEADER = "AvatarHeaderParameter";
        private const string _XMLELEMENT_TABLE_AVATAR = "Avatar";
        private const string _XMLELEMENT_TABLE_AVATAR_IMAGEPATH = "AvatarImage";
        #endregion Page tables & XmlElements

        /// <summary>
        /// Id passed to the base SynchronousService constructor.
        /// </summary>
        private const string serviceId = "CustomDataToPrint";

        /// <summary>
        /// Set from the first argument on each DoExecute call.
        /// </summary>
        bool online;

        /// <summary>
        /// Set from the second argument and written as the DtmName attribute of TopologyTable.
        /// </summary>
        string title;

        /// <summary>
        /// Set from the fourth and third arguments; dataSourceId selects what DoExecute builds.
        /// </summary>
        string representationId;
        string dataSourceId;
        /// <summary>
        /// Parameter model shared between sections: GetDtmInfoToPrint sets it from the first
        /// avatar's slot for the topology and characteristics tables, and WriteAvatarInfo reassigns
        /// it for each avatar it prints.
        /// </summary>
        private IModel deviceModel;
        /// <summary>
        /// Filled by GetBillOfMaterials and read afterwards by WriteDeviceParameterInfo and
        /// CheckSimEntryInBOM; a new list replaces it on each build.
        /// </summary>
        List<BillOfMaterial> billOfMaterials;
        /// <summary>
        /// Cache behind the AvatarTopology property.
        /// </summary>
        private AvatarTopology avatarTopology;

        /// <summary>
        /// Registers the service under the CustomDataToPrint id for the given owning brick.
        /// </summary>
        public CustomDataToPrint(IDeviceBrick serviceOwner)
            : base(serviceId, serviceOwner)
        {
        }

        /// <summary>
        /// Main execution method
        /// </summary>
        /// <param name="arguments"></param>
        /// <returns></returns>
        protected override object[] DoExecute(params object[] arguments)
        {
            // Stays empty unless a known data source builds output, so an unknown source or a
            // wrong argument count yields an empty string.
            string dataToPrint = string.Empty;
            // Exactly five arguments are needed; the first four are cast to bool and strings, so a
            // value of another type throws InvalidCastException, and the fifth argument is not
            // read.
            if (null != arguments && (5 == arguments.Length))
            {
                online = (bool)arguments[0];
                title = (string)arguments[1];
                dataSourceId = (string)arguments[2];
                representationId = (string)arguments[3];
                // Only TESYS_ISLAND produces XML; any other id leaves dataToPrint empty.
                switch (dataSourceId)
                {
                    case "TESYS_ISLAND":
                        dataToPrint = GetDtmInfoToPrint();
                        break;
                    //We can add other context opts here
                }
            }
            // The result is wrapped in a one-element array because the service signature returns
            // object[].
            return new object[] { dataToPrint };
        }

        /// <summary>
        /// Writes the whole print fragment and returns it as text. Sections go in this order:
        /// TopologyTable, TableParameters with island characteristics, the bill of materials
        /// ParameterTable, TableParameters with the physical view, and the avatar information
        /// ParameterTable. The order matters, because WriteBillofMaterials fills billOfMaterials,
        /// which WriteAvatarInfo later reads through WriteDeviceParameterInfo, and its sorted
        /// result feeds WriteImagePathAndPosition.
        /// </summary>
        private string GetDtmInfoToPrint()
        {
            StringBuilder sb = new StringBuilder();

            // The writer appends to sb, so sb holds the XML once the writer is flushed at the end.
            using (StringWriter sw = new StringWriter(sb))
            using (XmlTextWriter xmlWriter = new XmlTextWriter(sw))
            {
                // <TopologyTable DtmName="" label="">
                xmlWriter.WriteStartElement(_XMLELEMENTATTRIB_TOPOLOGYTABLE);
                xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_TOPOLOGY_DTMNAME_WITHVERSION, title);
                // This label is a fixed English string, while the other section labels mostly come
                // from Resources.
                xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, "Configuration and Settings");

                #region TopologyTable

                // Identification rows are written only when the topology has at least one avatar.
                if (null != AvatarTopology && AvatarTopology.Avatars != null && AvatarTopology.Avatars.Count > 0)
                {
                    // Only the first avatar's slot is used; its model serves both the
                    // identification rows and the characteristics table further down.
                    string slotId = AvatarTopology.Avatars[0].SlotId;
                    deviceModel = GetDeviceModel(slotId);
                    List<string> dAttributes = new List<string>();
                    // The two identification parameter ids printed as topology rows, in this
                    // order.
                    dAttributes.Add("D412");
                    dAttributes.Add("D413");
                    // Counts written rows only, so ids stay 0, 1 with no gap when a parameter is
                    // missing.
                    int tableRow = 0;
                    foreach (var attribute in dAttributes)
                    {
                        Dictionary<string, string> paramLongLabelAndValue = GetParameterLongLabelWithValueAndUnit(deviceModel,"IDENTIFICATION", attribute);
                        // A row needs both the long label and the displayed value; the lookup adds
                        // a key only when its attribute exists, so a parameter without Value is
                        // skipped. The key is spelled Longlabel, as written by the lookup.
                        if (paramLongLabelAndValue.ContainsKey("Longlabel") && paramLongLabelAndValue.ContainsKey(_XMLELEMENTATTRIB_VALUE))
                        {
                            xmlWriter.WriteStartElement(_XMLELEMENTATTRIB_TOPOLOGYINFO);
                            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_ID, tableRow.ToString());
                            // The label gets a trailing colon, e.g. a long label X is printed as
                            // X:.
                            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_FDTDESC, paramLongLabelAndValue["Longlabel"] + ":");
                            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE, paramLongLabelAndValue[_XMLELEMENTATTRIB_VALUE]);
                            xmlWriter.WriteEndElement();
                            tableRow += 1;
                        }
                    }
                }
                #endregion TopologyTable
                // Closes TopologyTable, so the sections below are written as siblings of it rather
                // than children.
                xmlWriter.WriteEndElement();

                // Island Characteristics
                xmlWriter.WriteStartElement(_XMLELEMENT_TABLE_TABLEPARAMETERS);

                xmlWriter.WriteStartElement(_XMLELEMENT_PARAMTABLE);
                xmlWriter.WriteAttributeString(_XMLELEMENT_TABLE_WIDTH, "100%");
                xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, Resources.Label_IslandCharacteristics);
                // Two mapping entries, Descriptor to descriptor and Display to display; the same
                // dictionary goes to every header writer in this call and to WriteAvatarInfo.
                Dictionary<eFdtDocVariable, string> fdtDocumentVariableNames = new Dictionary<eFdtDocVariable, string>()
                {
                    { eFdtDocVariable.FdtDocVar_Descriptor,_XMLELEMENTATTRIB_FDTDESC },
                    { eFdtDocVariable.FdtDocVar_Display,_XMLELEMENTATTRIB_FDTDISP },
                };
                // Writes an FdtDocumentVariables block inside this ParameterTable with FdtMapping
                // fdtId=descriptor id=LongLabel and fdtId=display id=CurrentValue.
                this.WriteFdtVariableElementsWithMappings(xmlWriter, fdtDocumentVariableNames);

                // table headers
                #region TableHeaders
                //<TableMainHeaderParameters label=""></TableMainHeaderParameters>
                xmlWriter.WriteStartElement(_XMLELEMENT_TABLE_MAIN_HEADER);
                xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, Resources.Label_IslandCharacteristics);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement(_XMLELEMENT_TABLEHEADER);
                // Column ids Characteristics and Value; WriteIslandCharacteristicsParameters
                // writes the long label under the first and the value under any other.
                List<string> columnHeaders = new List<string>()
                {
                    "Characteristics","Value"
                };
                this.WriteTableColumnHeaders(xmlWriter, columnHeaders, fdtDocumentVariableNames);
                xmlWriter.WriteEndElement(); // </TableHeader>
                #endregion TableHeaders

                // Uses the PrintDtmCharacteristics group of the model picked above. With no
                // avatars, deviceModel was not set in this call and keeps the value an earlier run
                // left, or null, in which case no rows are written.
                WriteIslandCharacteristicsParameters(xmlWriter, columnHeaders, deviceModel, "PrintDtmCharacteristics");

                xmlWriter.WriteEndElement(); // </this._XMLELEMENT_PARAMTABLE>

                xmlWriter.WriteEndElement();//</ TableParameters>

                // Bill of materials
                xmlWriter.WriteStartElement(_XMLELEMENT_PARAMTABLE);
                // The bill of materials table is written at top level, not inside a
                // TableParameters element.
                xmlWriter.WriteAttributeString(_XMLELEMENT_TABLE_WIDTH, "100%");
                xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, Resources.Label_BillOfMaterials);

                // table sub header
                #region TableSubHeader
                xmlWriter.WriteStartElement(_XMLELEMENT_TABLE_MAIN_HEADER);
                xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, "Hardware");
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement(_XMLELEMENT_TABLE_SUB_HEADER);
                xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, Resources.Label_BillOfMaterials);
                xmlWriter.WriteEndElement();
                #endregion TableSubHeader
                // table parameters
                #region TableParameters
                xmlWriter.WriteStartElement(_XMLELEMENT_TABLEHEADER);
                // Six column ids; each must match a case in WriteBillofMaterials to get a value,
                // and GetTranslatedString maps each to a localized label.
                List<string> bomColumnHeaders = new List<string>()
                {
                    _XMLELEMENT_TABLE_PHYSICALVIEW_POSITION, "Device Type", "Name Tag", "Reference", "Avatar Number",
                    "SIL Group"
                };
                this.WriteTableColumnHeaders(xmlWriter, bomColumnHeaders, fdtDocumentVariableNames);
                xmlWriter.WriteEndElement(); // </TableHeader>

                IOrderedEnumerable<BillOfMaterial> boms;
                // Builds billOfMaterials and writes one Parameter row per entry; boms returns the
                // sorted sequence for the physical view below.
                this.WriteBillofMaterials(xmlWriter, bomColumnHeaders,out boms);
                #endregion TableParameters

                xmlWriter.WriteEndElement(); // </this._XMLELEMENT_PARAMTABLE>

                // Image Physical View
                xmlWriter.WriteStartElement(_XMLELEMENT_TABLE_TABLEPARAMETERS);
                xmlWriter.WriteStartElement( _XMLELEMENT_PARAMTABLE );
                xmlWriter.WriteAttributeString(_XMLELEMENT_TABLE_WIDTH, "100%");
                // Empty label; the Physical View text goes in the sub header instead.
                xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, "");

                xmlWriter.WriteStartElement(_XMLELEMENT_TABLE_SUB_HEADER);
                xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, "Physical View");
                xmlWriter.WriteEndElement();

                // Writes physical view rows in the same sorted order as the bill of materials
                // rows.
                WriteImagePathAndPosition(xmlWriter,boms);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();//</ TableParameters>

                // Avatar Information
                xmlWriter.WriteStartElement(_XMLELEMENT_PARAMTABLE);
                xmlWriter.WriteAttributeString(_XMLELEMENT_TABLE_WIDTH, "100%");
                // Outer table for all avatar blocks; each AvatarInfo element written by
                // WriteAvatarInfo lands inside it.
                xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, "Avatar Information");

                // table sub header
                #region TableSubHeader
                xmlWriter.WriteStartElement(_XMLELEMENT_TABLE_MAIN_HEADER);
                xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, "Avatar Information");
                xmlWriter.WriteEndElement();
                #endregion TableSubHeader
                // table parameters
                WriteAvatarInfo(xmlWriter, fdtDocumentVariableNames);

                // Closes the avatar information ParameterTable after every avatar block.
                xmlWriter.WriteEndElement(); // </this._XMLELEMENT_PARAMTABLE>

                // Flushes pending output into sb before the text is read; Close also closes the
                // underlying StringWriter.
                xmlWriter.Flush();
                xmlWriter.Close();
            }
            // The StringBuilder stays readable after the writers are disposed, so its content is
            // returned here.
            return sb.ToString();
        }

        /// <summary>
        /// Opens FdtDocumentVariables and adds one FdtMapping per dictionary key whose mapping is
        /// non-empty: fdtId is the dictionary value and id the parameter attribute name. Keys
        /// without a mapping are skipped, and an empty dictionary gives an empty block.
        /// </summary>
        private void WriteFdtVariableElementsWithMappings(XmlWriter xmlWriter, Dictionary<eFdtDocVariable, string> documentVariableNames)
        {
            xmlWriter.WriteStartElement(_XMLELEMENT_FDTDOCVAR);
            foreach (var fdtDocName in documentVariableNames.Keys)
            {
                string documentVariableMapping = this.GetFdtDocumentVariableMapping(fdtDocName);
                if (!string.IsNullOrEmpty(documentVariableMapping))
                {
                    xmlWriter.WriteStartElement(_XMLELEMENT_FDTMAPPING);
                    xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_FDTID, documentVariableNames[fdtDocName]);
                    xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_ID, documentVariableMapping);
                    xmlWriter.WriteEndElement();
                }
            }

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Maps each variable to a parameter attribute name, e.g. Display to CurrentValue and
        /// StatusFlag to Modified. A value outside the listed members returns null, which the
        /// caller skips.
        /// </summary>
        private string GetFdtDocumentVariableMapping(eFdtDocVariable fdtDocVariable)
        {
            string attribute = null;
            switch (fdtDocVariable)
            {
                case eFdtDocVariable.FdtDocVar_Name:
                    attribute = "Code";
                    break;

                case eFdtDocVariable.FdtDocVar_Descriptor:
                    attribute = "LongLabel";
                    break;

                case eFdtDocVariable.FdtDocVar_Display:
                    attribute =
                        "CurrentValue";
                    break;

                case eFdtDocVariable.FdtDocVar_LowerRange:
                    attribute = "MinValue";
                    break;

                case eFdtDocVariable.FdtDocVar_UpperRange:
                    attribute = "MaxValue";
                    break;

                case eFdtDocVariable.FdtDocVar_StatusFlag:
                    attribute = "Modified";
                    break;
            }
            return attribute;
        }

        /// <summary>
        /// Writes one AvatarInfo block per avatar whose extra-data model gives both a title and an
        /// icon and whose device model exists. Each block holds a header, the avatar position, icon
        /// path, title and name, then a ParameterTable with groups numbered N.1 for avatar tab
        /// parameters, N.2 for devices from the bill of materials, N.3 for settings and, when
        /// energy monitoring applies, N.4. Avatars that fail any lookup write nothing.
        /// </summary>
        private void WriteAvatarInfo(XmlWriter xmlWriter, Dictionary<eFdtDocVariable, string> fdtDocumentVariableNames)
        {
            if (null != AvatarTopology && AvatarTopology.Avatars != null && AvatarTopology.Avatars.Count > 0)
            {
                int avatarCount = 0;
                foreach (AvatarInfo avaInfo in AvatarTopology.Avatars)
                {
                    // Incremented before any lookup, so the number follows the avatar's place in
                    // the list; a skipped avatar leaves a gap, e.g. 1, 3 when the second avatar
                    // has no title.
                    avatarCount += 1;
                    string extraDataTitle = string.Empty;
                    string extraDataIcon = string.Empty;
                    string extraDataAvtarName = string.Empty;
                    // Avatar Image and Details
                    string paramsBrickPath = avaInfo.SlotId;
                    // The avatar's slot id fills the extra-data path; when the brick yields no
                    // ExtraDataPM model this avatar is skipped.
                    string provPath = string.Format(_EXTRA_DATA_PARAMETERS_PROVIDER_PATH, paramsBrickPath);
                    var extraDataPpBrick = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(provPath);
                    IModel extraDataParameterModel = extraDataPpBrick.parameterManagerPort.GetModel(ExtraDataParameterModel);
                    if (null != extraDataParameterModel)
                    {
                        var configuration = extraDataParameterModel.GetConfiguration(configName);
                        if (null != configuration)
                        {
                            var param = configuration.GetParameter("AvatarLink1");
                            if (null != param)
                            {
                                // Proceeds only when avatarNodeId is a StringAttribute; its value
                                // names the group whose title and bitmapFile attributes are read
                                // next, and a missing group leaves both null.
                                if (param.GetAttribute(_ATTRIB_AVATARNODEID) is StringAttribute nodeIdAttribute)
                                {
                                    var group = extraDataParameterModel.GetGroup(nodeIdAttribute.Value);
                                    extraDataTitle = group?.GetAttribute("title")?.AsString();
                                    extraDataIcon = group?.GetAttribute("bitmapFile")?.AsString();

                                    // Reassigns the shared field, so after the loop deviceModel
                                    // refers to the model of the last avatar that reached this
                                    // point.
                                    deviceModel = GetDeviceModel(paramsBrickPath);
                                    if (null != deviceModel)
                                    {
                                        // The Value of parameter D67 in the IDENTIFICATION
                                        // configuration becomes the avatar name; when any step of
                                        // the chain is missing the name stays empty.
                                        var attribute = deviceModel.GetConfiguration("IDENTIFICATION")?.GetParameter("D67")?.GetAttribute("Value");
                                        if (null != attribute)
                                        {
                                            extraDataAvtarName = attribute.AsString();
                                        }

                                        // Both title and icon must be non-empty; otherwise nothing
                                        // is written for this avatar although its number was
                                        // already counted.
                                        if (!string.IsNullOrEmpty(extraDataTitle) && !string.IsNullOrEmpty(extraDataIcon))
                                        {
                                            xmlWriter.WriteStartElement(_XMLELEMENT_TABLE_AVATARINFO);

                                            xmlWriter.WriteAttributeString(_XMLELEMENT_TABLE_WIDTH, "100%");

                                            //Avatar Header <AvatarHeaderParameter label="1. Avatar"></AvatarHeaderParameter>
                                            xmlWriter.WriteStartElement(_XMLELEMENT_TABLE_AVATAR_HEADER);
                                            // e.g. avatarCount 2 and title X give the header 2. X
                                            // Avatar.
                                            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL,avatarCount + ". " + extraDataTitle + " Avatar");
                                            xmlWriter.WriteEndElement(); // </AvatarHeaderParameter>


                                            // Avatar Image and name
                                            // <Avatar label="A7"></Avatar>
                                            xmlWriter.WriteStartElement(_XMLELEMENT_TABLE_AVATAR);
                                            // The position number gets an A prefix, e.g. position
                                            // 7 gives A7, the same form used in the bill of
                                            // materials Avatar Number column.
                                            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, "A" + avaInfo.Position);
                                            xmlWriter.WriteEndElement();

                                            xmlWriter.WriteStartElement(_XMLELEMENT_TABLE_AVATAR);
                                            xmlWriter.WriteAttributeString(_XMLELEMENT_TABLE_AVATAR_IMAGEPATH,
                                                kernel.GetFullAbsoluteBitmapsPath(string.Format(extraDataIcon, "NORMAL")));
                                            xmlWriter.WriteEndElement(); // </Avatar>  

                                            xmlWriter.WriteStartElement(_XMLELEMENT_TABLE_AVATAR);
                                            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, extraDataTitle);
                                            xmlWriter.WriteEndElement(); // </Avatar>

                                            xmlWriter.WriteStartElement(_XMLELEMENT_TABLE_AVATAR);
                                            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, extraDataAvtarName);
                                            xmlWriter.WriteEndElement(); // </Avatar>
                                            // Opens the avatar's parameter table, labelled e.g. 2.
                                            // X; it stays open until near the end of this block.
                                            xmlWriter.WriteStartElement(_XMLELEMENT_PARAMTABLE);
                                            xmlWriter.WriteAttributeString(_XMLELEMENT_TABLE_WIDTH, "100%");
                                            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, avatarCount + ". "+ extraDataTitle);

                                            // table headers
                                            #region TableHeaders

                                            xmlWriter.WriteStartElement(_XMLELEMENT_TABLEHEADER);
                                            // Column ids Parameter and Value, which
                                            // WriteParameterInfoFromGroup uses to pick the long
                                            // label or the value for each cell.
                                            List<string> columnHeaders = new List<string>()
                                            {
                                                _XMLELEMENT_PARAMETER, "Value"
                                            };
                                            this.WriteTableColumnHeaders(xmlWriter, columnHeaders, fdtDocumentVariableNames);
                                            xmlWriter.WriteEndElement(); // </TableHeader>

                                            #endregion TableHeaders

                                            // table parameters
                                            WriteParameterInfo(xmlWriter, deviceModel, "PrintMyAvatarTabParameters", avatarCount, 1, columnHeaders);

                                            // Opens the N.2 nested table and leaves it open; an
                                            // empty Parameter element is written before the device
                                            // sub-tables that follow.
                                            WriteGroupTable(xmlWriter, avatarCount + ".2 " + Resources.Label_DeviceParameters);
                                            xmlWriter.WriteStartElement(_XMLELEMENT_PARAMETER);
                                            xmlWriter.WriteEndElement();
                                            WriteDeviceParameterInfo(xmlWriter, avaInfo, avatarCount, columnHeaders);

                                            // Avatars with ID D004 or D005 read their settings
                                            // from Settings.Configuration instead of
                                            // PrintSettingsTabParameters.
                                            string confgName = "PrintSettingsTabParameters";
                                            if ("D004".Equals(avaInfo.ID) || "D005".Equals(avaInfo.ID))
                                            {
                                                confgName = "Settings.Configuration";
                                            }

                                            // The N.2 table is still open here, so this N.3 nested
                                            // table is written as its child.
                                            WriteGroupTable(xmlWriter, avatarCount + ".3 " + Resources.Label_SettingParameters);
                                            xmlWriter.WriteStartElement(_XMLELEMENT_PARAMETER);
                                            xmlWriter.WriteEndElement();
                                            WriteParameterInfo(xmlWriter, deviceModel, confgName, avatarCount, 3, columnHeaders);


                                            // Closes the N.3 nested table.
                                            xmlWriter.WriteEndElement();
                                            // The energy group is written when the avatar has VIM
                                            // enabled, or when it has ID S001 and the topology
                                            // lists at least one VIM-linked avatar.
                                            if ((AvatarTopology.VimLinkedAvatars.Count > 0 && "S001".Equals(avaInfo.ID)) || avaInfo.VimEnabled)
                                            {
                                                WriteGroupTable(xmlWriter, avatarCount + ".4 "+Resources.Label_EnergyMonitoring);
                                                xmlWriter.WriteStartElement(_XMLELEMENT_PARAMETER);
                                                xmlWriter.WriteEndElement();
                                                WriteParameterInfo(xmlWriter, deviceModel, "PrintEnergyTabParameters", avatarCount, 4, columnHeaders);
                                                WriteGroupTableEnd(xmlWriter);
                                            }

                                            // Closes the N.2 nested table; the next two end calls
                                            // close the avatar's ParameterTable and then
                                            // AvatarInfo.
                                            WriteGroupTableEnd(xmlWriter);
                                            xmlWriter.WriteEndElement();
                                            xmlWriter.WriteEndElement();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Closes whatever element is currently open, so it matches WriteGroupTable only when the
        /// caller keeps the calls balanced.
        /// </summary>
        private void WriteGroupTableEnd(XmlWriter xmlWriter)
        {
            //Parameter table end
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Opens a NestedTable element and leaves it open for the caller, using label as both id
        /// and label. The prefix is level times six non-breaking spaces, a &gt;, then two
        /// non-breaking spaces, so level 1 puts six spaces before &gt; and level 0 none. The row
        /// spans three columns on a light gray background.
        /// </summary>
        private void WriteGroupTable(XmlWriter xmlWriter,string label,int level=0)
        {
            //Parameter inside Avatar Parameters
            string prefix = string.Concat(Enumerable.Repeat("\u00A0", level * 6)) + ">" + string.Concat(Enumerable.Repeat("\u00A0", 2));
            // LightGray as ARGB hex is FFD3D3D3; dropping the first two characters removes the
            // alpha byte, giving #D3D3D3.
            string colorAsString = $"#{System.Drawing.Color.LightGray.ToArgb().ToString("X8").Substring(2)}";
            xmlWriter.WriteStartElement(_XMLELEMENT_NESTEDTABLE);
            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_ID,label);
            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_PREFIX, prefix);
            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL,label);
            // Formatted with the invariant culture so the text is 3 in any locale.
            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_COLSPAN, 3.ToString(CultureInfo.InvariantCulture));
            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_BGCOLOR,colorAsString);
        }

        /// <summary>
        /// Writes one level 1 nested table per bill of materials entry at this avatar's location,
        /// filled from that entry's PrintDeviceParameters group. It reads billOfMaterials, so
        /// GetBillOfMaterials must have run first; with no entries or an empty location nothing is
        /// written.
        /// </summary>
        private void WriteDeviceParameterInfo(XmlWriter xmlWriter, AvatarInfo avatarInfo, int avatarCount, List<string> columnHeaders)
        {
            if (avatarInfo != null)
            {
                // Location text in the same form as BillOfMaterial.AvatarLocation, e.g. A3, or a
                // comma list for VIM and SIM slots, so the equality filter below matches entries
                // built by GetBillOfMaterialAttributes.
                string avatarLocation = GetAvatarPosition(avatarInfo.SlotId);
                if (!string.IsNullOrEmpty(avatarLocation)&& billOfMaterials != null && billOfMaterials.Count > 0)
                {
                   // Keeps entries whose location equals this avatar's and which have both a slot
                   // id and an image path, the same pair required for the Position cell in the
                   // bill of materials.
                   var boms = billOfMaterials.Where(x => x.AvatarLocation == avatarLocation && (x.SlotId != null && x.DeviceImagePath != null)).ToList();
                    int paramCount = 0;
                    foreach (var bom in boms)
                    {
                        // Counts every matched entry, even one whose model is missing, so
                        // sub-table numbers can skip, e.g. 2.2.1 then 2.2.3.
                        paramCount += 1;
                        string confgName = $"PrintDeviceParameters";
                        // Local model for the entry's slot; it hides the deviceModel field, which
                        // stays unchanged here.
                        IModel deviceModel = GetDeviceModel(bom.SlotId);
                        if (null != deviceModel)
                        {
                            // Label such as 2.2.1 followed by the entry's name tag, indented as
                            // level 1.
                            WriteGroupTable(xmlWriter,avatarCount+".2."+ paramCount+" " + bom.NameTag,1);
                            WriteParameterInfoFromGroup(xmlWriter, deviceModel, confgName, columnHeaders);
                            WriteGroupTableEnd(xmlWriter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one nested table per subgroup of groupName, each filled by
        /// WriteParameterInfoFromGroup and then closed. Labels combine avatar number, group level
        /// and subgroup index; a missing model or group writes nothing.
        /// </summary>
        private void WriteParameterInfo(XmlWriter xmlWriter, IModel model, string groupName,int avatarCount,int groupLevel ,List<string> columnHeaders)
        {
            if (null != model)
            {
                var configSubgroup = model.GetGroup(groupName)?.GetSubgroups();
                int index = 0;
                // Starts at 1 and drops to 0 once a Description subgroup is met; it is never set
                // back, so that subgroup and every later one use the short label and no indent.
                int level = 1;
                if (null != configSubgroup)
                {
                    foreach (var confName in configSubgroup)
                    {
                        index += 1;
                        string displayGroupName = string.Empty;
                        displayGroupName = confName.GetAttribute("GroupName")?.AsString();
                        // A subgroup whose GroupName is Description is shown under the localized
                        // avatar parameters label.
                        if (displayGroupName == "Description")
                        {
                            displayGroupName = Resources.Label_AvatarParameters;
                            level = 0;
                        }

                        //Parameter groups
                        if (level == 0)
                        {
                            // Level 0 label, e.g. avatarCount 2 and groupLevel 1 give 2.1 followed
                            // by the name.
                            WriteGroupTable(xmlWriter, avatarCount + "."+ groupLevel+" " + displayGroupName, level);
                        }
                        else
                        {
                            // Level 1 label adds the subgroup index, e.g. the third subgroup of
                            // group 3 for avatar 2 gives 2.3.3 followed by the name.
                            WriteGroupTable(xmlWriter, avatarCount + "."+ groupLevel+"."+index+" " + displayGroupName, level);
                        }

                        // The subgroup id is passed as a group name and looked up again in the
                        // same model.
                        WriteParameterInfoFromGroup(xmlWriter, model, confName.Id, columnHeaders);
                        //Parameter table end
                        WriteGroupTableEnd(xmlWriter);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one Parameter row per parameter of the named group, with one Attribute cell per
        /// column id. A missing group or parameter list writes nothing.
        /// </summary>
        private void WriteParameterInfoFromGroup(XmlWriter xmlWriter, IModel model, string groupName, List<string> columnHeaders)
        {
            var group = model.GetGroup(groupName);
            if (null != group)
            {
                var parameters = group.GetParameters();
                if (null != parameters)
                {
                    foreach (var parameter in parameters)
                    {
                        // Only an explicit false Visibility hides a row; a missing attribute gives
                        // null and the row is written.
                        var visibility = parameter?.GetAttribute("Visibility")?.AsBoolean();
                        if (visibility != null && visibility == false)
                        {
                            continue;
                        }

                        xmlWriter.WriteStartElement(_XMLELEMENT_PARAMETER);
                        foreach (var item in columnHeaders)
                        {
                            xmlWriter.WriteStartElement(_XMLELEMENT_ATTRIBUTE);
                            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_COLID, item);
                            // The Parameter column shows the long label; every other column shows
                            // the formatted value with its unit.
                            if (item == _XMLELEMENT_PARAMETER)
                            {
                                xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE, GetParameterLongLabelWithValueAndUnit(parameter, "LongLabel"));
                            }
                            else
                            {
                                string value = GetParameterLongLabelWithValueAndUnit(parameter, "Value");
                                // A value that is exactly two null characters prints as empty, as
                                // does a null value.
                                if (value == null || value.Equals("\0\0"))
                                {
                                    value = "";
                                }
                                xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE, value);
                            }
                            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_ALIGN, "left");
                            xmlWriter.WriteEndElement();
                        }
                        xmlWriter.WriteEndElement();
                    }
                }
            }
        }

        /// <summary>
        /// Writes a PhysicalViewInfo element with image path and position for each entry having a
        /// slot id or an image path, in the order of boms.
        /// </summary>
        private void WriteImagePathAndPosition(XmlWriter xmlWriter, IOrderedEnumerable<BillOfMaterial> boms)
        {
            foreach (var bom in boms)
            {
                //<PhysicalViewInfo ImagePath="Images/D49.png" Position="1(Left Row)" />
                if (bom.SlotId != null || bom.DeviceImagePath != null)
                {
                    xmlWriter.WriteStartElement(_XMLELEMENT_TABLE_PHYSICALVIEW);
                    xmlWriter.WriteAttributeString(_XMLELEMENT_TABLE_PHYSICALVIEW_IMAGEPATH,bom.DeviceImagePath);
                    xmlWriter.WriteAttributeString(_XMLELEMENT_TABLE_PHYSICALVIEW_POSITION, bom.Position);
                    xmlWriter.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Builds the bill of materials and writes one Parameter row per entry with one Attribute
        /// cell per column id; only ids matching a case get a value attribute. The sorted sequence
        /// is handed back through boms.
        /// </summary>
        private void WriteBillofMaterials(XmlWriter xmlWriter, List<string> columnHeaders, out IOrderedEnumerable<BillOfMaterial> boms)
        {
            // Sorting by length and then by text puts numeric positions in number order, e.g. 10,
            // 2, 1 becomes 1, 2, 10. GetBillOfMaterials runs once here, but the ordering is
            // deferred, so each enumeration of boms sorts the same list again.
            boms = this.GetBillOfMaterials().OrderBy(x => x.Position.Length).ThenBy(c => c.Position);
            foreach (var bom in boms)
            {
                xmlWriter.WriteStartElement(_XMLELEMENT_PARAMETER);
                foreach (var item in columnHeaders)
                {
                    xmlWriter.WriteStartElement(_XMLELEMENT_ATTRIBUTE);
                    xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_COLID, item);
                    switch (item)
                    {
                        case _XMLELEMENT_TABLE_PHYSICALVIEW_POSITION:
                            // The position is shown only for entries with both slot id and image
                            // path; otherwise the cell has a colId but no value attribute.
                            if (bom.SlotId != null && bom.DeviceImagePath != null)
                            {
                                xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE, bom.Position);
                            }
                            break;
                        case "Device Type":
                            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE, bom.Designation);
                            break;
                        case "Name Tag":
                            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE, bom.NameTag);
                            break;
                        case "Reference":
                            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE, bom.Reference);
                            break;
                        case "Avatar Number":
                            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE, bom.AvatarLocation);
                            break;
                        case "SIL Group":
                            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE, bom.SafetyGroup);
                            break;
                        // Unknown column ids still produce a cell, only without a value.
                        default:
                            break;
                    }
                    xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_ALIGN, "left");
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Reads the LongLabel and Value attributes of one parameter in the given configuration and
        /// returns them under the keys Longlabel and value. A key is added only when its attribute
        /// exists, so callers check ContainsKey; an empty config name or null model gives an empty
        /// dictionary.
        /// </summary>
        private Dictionary<string, string> GetParameterLongLabelWithValueAndUnit(IModel devcieModel, string config, string paramId)
        {
            var ParamLongLabelAndValue = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(config))
            {
                var attrib = devcieModel?.GetConfiguration(config)?.GetParameter(paramId)?.GetAttribute("LongLabel");
                if (null != attrib)
                {
                    ParamLongLabelAndValue.Add("Longlabel", attrib.AsString());
                }
                 attrib = devcieModel?.GetConfiguration(config)?.GetParameter(paramId)?.GetAttribute("Value");
                if (null != attrib)
                {
                    // The value is stored in its displayed form rather than the raw string.
                    ParamLongLabelAndValue.Add(_XMLELEMENTATTRIB_VALUE, attrib.AsDisplayedValue());
                }
            }
            return ParamLongLabelAndValue;
        }

        /// <summary>
        /// Formats one attribute of a parameter for print. LongLabel returns the long label; Value
        /// returns the value converted by the ParametersManagerServices internal service, with
        /// special cases and the unit appended; any other id, or a null parameter, returns an empty
        /// string.
        /// </summary>
        private string GetParameterLongLabelWithValueAndUnit(IParameter parameter,string attributeId)
        {
            string val = string.Empty;
            if (parameter != null)
            {
                switch (attributeId)
                {
                    case "LongLabel":
                        {
                            var attrib = parameter?.GetAttribute("LongLabel");
                            val = attrib.AsString();
                            string parameterId = parameter.Id;
                            // SntpEnable is printed with the fixed label SNTP instead of its long
                            // label.
                            if (parameterId == "SntpEnable")
                            {
                                val = "SNTP";
                            }
                        }
                        break;
                    case "Value":
                        {
                            // For a CustomParameter the service gets the parameter itself and the
                            // attribute id; for other parameters it gets the Value attribute. A
                            // null or empty result leaves val empty.
                            if (parameter is CustomParameter)
                            {
                                var res = kernel.ServicesManager.ExecuteInternalService("ParametersManagerServices", PMServicesType.InternalServiceGetConvertParamPMValueToString, parameter, attributeId);
                                if (res != null && 0 < res.Length && res[0] != null)
                                {
                                    val = res[0].ToString();
                                }
                            }
                            else
                            {
                                var attrib = parameter?.GetAttribute(attributeId);

                                var res = kernel.ServicesManager.ExecuteInternalService("ParametersManagerServices", PMServicesType.InternalServiceGetConvertParamPMValueToString, attrib);
                                if (res != null && 0 < res.Length && res[0] != null)
                                {
                                    val = res[0].ToString();
                                }
                            }

                            string parameterId = parameter.Id;
                            // These two ids print a localized enable or disable text: a converted
                            // value of true in any letter case gives Label_Enable, anything else
                            // Label_Disable.
                            if (parameterId == "SntpEnable" || parameterId == "DstEnable")
                            {
                                val = val.ToLower().Equals("true") ? Resources.Label_Enable : Resources.Label_Disable;
                            }

                            var attr = parameter?.GetAttribute("Unit");
                            if (attr != null)
                            {
                                string unit = attr.AsString();
                                // For D661 the converted value is replaced by a threshold before
                                // the unit is added: with unit °C, a value equal to
                                // Resources.AmbientTemp_No gives < 50 and any other gives > 50, so
                                // the cell reads e.g. < 50 °C. °F uses 122 the same way; other
                                // units keep the value.
                                if ("D661".Equals(parameter.Id))
                                {
                                    if ("°C".Equals(unit))
                                    {
                                        val = Resources.AmbientTemp_No.Equals(val) ? "< 50" : "> 50";
                                    }
                                    else if ("°F".Equals(unit))
                                    {
                                        val = Resources.AmbientTemp_No.Equals(val) ? "< 122" : "> 122";
                                    }
                                }
                                // A non-empty unit is appended after a space, e.g. value 24 and
                                // unit V give 24 V.
                                if (!string.IsNullOrEmpty(unit))
                                {
                                    val = string.Concat(val , " " ,unit);
                                }
                            }
                        }
                        break;
                    default:
                        {
                            val = string.Empty;
                        }
                        break;
                }
            }
            return val;
        }

        /// <summary>
        /// Writes one Parameter row per parameter in the model's groupId group, using the long
        /// label for the Characteristics column and the formatted value for the others. Unlike
        /// WriteParameterInfoFromGroup, it applies no Visibility check and no null-character
        /// cleanup.
        /// </summary>
        private void WriteIslandCharacteristicsParameters(XmlWriter xmlWriter, List<string> columnHeaders,IModel model,string groupId)
        {
            if (null != model)
            {
                var parameters = model.GetGroup(groupId)?.GetParameters();
                if (null != parameters)
                {
                    foreach (var parameter in parameters)
                    {
                        xmlWriter.WriteStartElement(_XMLELEMENT_PARAMETER);

                        foreach (var item in columnHeaders)
                        {
                            xmlWriter.WriteStartElement(_XMLELEMENT_ATTRIBUTE);
                            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_COLID, item);
                            if (item == "Characteristics")
                            {
                                xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE,
                                    GetParameterLongLabelWithValueAndUnit(parameter, "LongLabel"));
                            }
                            else
                            {
                                xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE,
                                    GetParameterLongLabelWithValueAndUnit(parameter, "Value"));
                            }
                            xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_ALIGN, "left");
                            xmlWriter.WriteEndElement();
                        }

                        xmlWriter.WriteEndElement();
                    }
                }
            }
        }

        /// <summary>
        /// Writes one ColumnHeader per column id, carrying the id and its translated label; both
        /// branches write the same elements, so the count comparison with the mapping dictionary
        /// does not change the output. A null list or dictionary writes nothing.
        /// </summary>
        private void WriteTableColumnHeaders(XmlWriter xmlWriter, List<string> columnHeaders, Dictionary<eFdtDocVariable, string> documentVariableNames)
        {
            if (columnHeaders != null && documentVariableNames != null)
            {
                List<KeyValuePair<eFdtDocVariable, string>> docValueNamesList = documentVariableNames.ToList();
                int i = 0;
                if (columnHeaders.Count == docValueNamesList.Count)
                {
                    foreach (var header in columnHeaders)
                    {
                        xmlWriter.WriteStartElement(_XMLELEMENT_COLUMNHEADER);
                        xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_ID, header);
                        xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, this.GetTranslatedString(header));
                        xmlWriter.WriteEndElement();
                        i++;
                    }
                }
                else if (columnHeaders.Count != docValueNamesList.Count)
                {
                    foreach (var header in columnHeaders)
                    {
                        xmlWriter.WriteStartElement(_XMLELEMENT_COLUMNHEADER);
                        xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_ID, header);
                        xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, this.GetTranslatedString(header));
                        xmlWriter.WriteEndElement();
                    }
                }
            }
        }

        /// <summary>
        /// Maps a known column id to its localized resource label, e.g. Avatar Number to
        /// Label_AvatarNumber; any other text is returned unchanged.
        /// </summary>
        private string GetTranslatedString(string label)
        {
            string translatedStr = label;
            switch (label)
            {
                case _XMLELEMENT_PARAMETER:
                    translatedStr = Resources.Label_Parameter;
                    break;
                case "Value":
                    translatedStr = Resources.Label_Value;
                    break;
                case "Characteristics":
                    translatedStr = Resources.Label_Characteristics;
                    break;
                case _XMLELEMENT_TABLE_PHYSICALVIEW_POSITION:
                    translatedStr = Resources.Label_Position;
                    break;
                case "Device Type":
                    translatedStr = Resources.Label_DeviceType;
                    break;
                case "Name Tag":
                    translatedStr = Resources.Label_NameTag;
                    break;
                case "Avatar Number":
                    translatedStr = Resources.Label_AvatarNumber;
                    break;
                case "SIL Group":
                    translatedStr = Resources.Label_SafetyGroup;
                    break;
                case "Reference":
                    translatedStr = Resources.Label_Reference;
                    break;
            }
            return translatedStr;
        }

        /// <summary>
        /// Resolves a slot id to its DeviceParameters model through the parameter brick path. If
        /// the elements provider gives back null, the result is null, which callers check before
        /// use.
        /// </summary>
        private IModel GetDeviceModel(string slotId)
        {
            string paramsBrickPath = string.Format(PARAMETER_BRICK_PATH, slotId);
            var paramsBrick = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(paramsBrickPath);
            return paramsBrick?.GetModel(DeviceParametersModel);
        }

        /// <summary>
        /// Rebuilds billOfMaterials from the topology, avatar by avatar. The DEV#Drive slot gets
        /// one entry per sub-configuration of AvatarModules; other avatars get one entry per device
        /// with a model, plus accessory entries for some avatar ids, a VIM entry when VIM is
        /// enabled and a SIM entry when SIM is enabled. All entries of one avatar receive its
        /// AvatarModules AvatarPosition attribute.
        /// </summary>
        private List<BillOfMaterial> GetBillOfMaterials()
        {
            // Assigned before filling, so lookups that run during the build, such as
            // CheckSimEntryInBOM, see only the entries added so far.
            billOfMaterials = new List<BillOfMaterial>();

            if (null != AvatarTopology && AvatarTopology.Avatars != null && AvatarTopology.Avatars.Count > 0)
            {
                foreach (var ava in AvatarTopology.Avatars)
                {
                    var deviceModel = GetDeviceModel(ava.SlotId);
                    var avatarModules = deviceModel?.GetConfiguration(AvatarModules);

                    // For DEV#Drive each sub-configuration of AvatarModules, paired with the group
                    // of the same id, becomes one entry; continue then skips the device, VIM and
                    // SIM steps for this avatar.
                    if ("DEV#Drive".Equals(ava.SlotId))
                    {
                        var avatarConfigurations = avatarModules?.GetSubConfigurations();
                        foreach (var avatarConfiguration in avatarConfigurations ?? Enumerable.Empty<IConfiguration>())
                        {
                            IGroup group = deviceModel?.GetGroup(avatarConfiguration.Id);
                            var bill = GetBillOfMaterialAttributes(ava.SlotId,
                                avatarModules?.GetAttribute("AvatarPosition"), avatarConfiguration, group);
                            if (null != bill)
                            {
                                billOfMaterials.Add(bill);
                            }
                        }
                        continue;
                    }

                    // Each device with a model adds an entry built from its DeviceModule
                    // configuration and group.
                    foreach (var device in ava.Devices)
                    {
                        IModel model = GetDeviceModel(device.SlotId);
                        if (null != model)
                        {
                            IConfiguration config = model.GetConfiguration("DeviceModule");
                            IGroup group = model.GetGroup("DeviceModule");
                            var bill = GetBillOfMaterialAttributes(device.SlotId,
                                avatarModules?.GetAttribute("AvatarPosition"), config, group);

                            if (null != bill)
                            {
                                billOfMaterials.Add(bill);

                                //Accessories ?
                                List<string> MOD_EXTUsed = new List<string>() { "L006", "L007", "L008", "L009", "L010", "L011", "L012", "L013", "L014", "L015", "L016" };
                                // Accessory entries are added only for avatars whose ID is in this
                                // list, and only once, after the avatar's last device.
                                if (MOD_EXTUsed.Contains(ava.ID))
                                {
                                    if (device == ava.Devices.LastOrDefault())
                                    {
                                        // Accessories are read from the model of the device's
                                        // parent slot; each parameter in its Accessories
                                        // configuration becomes an entry copying the device
                                        // entry's location and position, with the long label as
                                        // designation and the value as reference.
                                        IModel accessoryModel = GetDeviceModel(device.ParentSlotId);
                                        if (null != accessoryModel)
                                        {
                                            var accessories = accessoryModel.GetConfiguration("Accessories")?.GetParameters();
                                            if (null != accessories)
                                            {
                                                for (int i = 0; i < accessories.Count; i++)
                                                {
                                                    BillOfMaterial bill1 = new BillOfMaterial();
                                                    bill1.AvatarLocation = bill.AvatarLocation;
                                                    bill1.Position = bill.Position;
                                                    bill1.Designation = accessories[i].GetAttribute("LongLabel").AsString();
                                                    bill1.Reference = accessories[i].GetAttribute("Value").AsString();
                                                    billOfMaterials.Add(bill1);
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }

                    // With VIM enabled, the fixed slot DEV#Drive$DEV#Slot0 adds an entry; with
                    // several VIM-enabled avatars, it is added once for each of them.
                    if (ava.VimEnabled)
                    {
                        string slotId = "DEV#Drive$DEV#Slot0";
                        IModel model = GetDeviceModel(slotId);
                        if (null != model)
                        {
                            IConfiguration config = model.GetConfiguration("DeviceModule");
                            IGroup group = model.GetGroup("DeviceModule");
                            var bill = GetBillOfMaterialAttributes(slotId, avatarModules?.GetAttribute("AvatarPosition"), config, group);
                            if (null != bill)
                            {
                                billOfMaterials.Add(bill);
                            }
                        }
                    }

                    // With SIM enabled, the avatar's SIMID slot adds an entry in the same way.
                    if (ava.SimEnabled)
                    {
                        string slotId = ava.SIMID;
                        IModel model = GetDeviceModel(slotId);
                        if (null != model)
                        {
                            IConfiguration config = model.GetConfiguration("DeviceModule");
                            IGroup group = model.GetGroup("DeviceModule");
                            var bill = GetBillOfMaterialAttributes(slotId, avatarModules?.GetAttribute("AvatarPosition"), config, group);
                            if (null != bill)
                            {
                                billOfMaterials.Add(bill);
                            }
                        }
                    }
                }
            }
            return billOfMaterials;
        }

        /// <summary>
        /// Fills a BillOfMaterial for a slot: position and image path come from configuration
        /// attributes, the name tag from parameter D498, reference and designation from parameter
        /// D11, and location and safety group from the topology. Missing inputs leave the matching
        /// fields empty.
        /// </summary>
        private BillOfMaterial GetBillOfMaterialAttributes(string slotId, IExtendedAttribute avatarLocationAttr, IConfiguration config, IGroup group)
        {
            BillOfMaterial bill = new BillOfMaterial();
            bill.SlotId = slotId;

            string devicePosition = string.Empty;
            string nameTag = string.Empty;
            string refAttribute = string.Empty;
            string designation = string.Empty;
            string imagePath = string.Empty;
            int avatarLocation = 0;

            if (avatarLocationAttr != null)
            {
                int.TryParse(avatarLocationAttr.AsString(), out avatarLocation);
            }

            var device = config?.GetAttribute("DevicePosition");
            if (null != device)
            {
                devicePosition = device.AsString();
            }

            if (config?.GetAttribute("ImageFilePath") != null)
            {
                imagePath = config?.GetAttribute("ImageFilePath")?.AsString();
                // The configured relative path is appended to the kernel's absolute bitmaps
                // folder.
                imagePath = string.Concat(kernel.FilesManager.BitmapsFolderAbsolutePath, imagePath);
            }

            var parameter = group?.GetParameter("D498");
            if (null != parameter)
            {
                var attribute = parameter.GetAttribute("Value");
                if (attribute != null)
                {
                    nameTag = attribute?.AsString();
                }
            }

            var parameter1 = group?.GetParameter("D11");
            if (null != parameter1)
            {
                var attribute = parameter1.GetAttribute("Value");
                if (null != attribute)
                {
                    refAttribute = attribute?.AsDisplayedValue();
                    // The displayed reference doubles as the resource key for the designation; a
                    // reference with no resource entry gives a null designation.
                    designation = Resources.ResourceManager.GetString(refAttribute);
                }
            }
            bill.Position = devicePosition;
            bill.Designation = designation;
            bill.DeviceImagePath = imagePath;
            bill.NameTag = nameTag;
            bill.Reference = refAttribute;
            // Both lookups read the topology, and GetAvatarPosition on a SIM slot also updates the
            // safety group of an entry already in billOfMaterials.
            bill.AvatarLocation = GetAvatarPosition(slotId);
            bill.SafetyGroup = GetSafetyGroupId(slotId);
            return bill;
        }

        /// <summary>
        /// Returns the location text for a slot: the VIM slot gives the list of VIM-linked avatars,
        /// a SIM slot gives the positions of its safety group's modules, and any other slot gives A
        /// plus its avatar's position, e.g. A4, or A0 when no avatar matches.
        /// </summary>
        private string GetAvatarPosition(string slotId)
        {
            string vimSlotId = "DEV#Drive$DEV#Slot0";
            bool isSimDevice = CheckIfSimDevice(slotId);
            if (!vimSlotId.Equals(slotId))
            {
                if (!isSimDevice)
                {
                    return "A"+GetAvatarPositionForDevice(slotId);
                }
                else
                {
                    return GetSimAvatarLocations(slotId);
                }
            }
            else
            {
                return GetVimAvatarLocation(slotId);
            }
        }

        /// <summary>
        /// True when some safety group lists this slot as its SIM id; a missing group list gives
        /// false.
        /// </summary>
        private bool CheckIfSimDevice(string slotId)
        {
            var found = AvatarTopology.SafetyTopology.SafeGroupList?
                .Where(x => x.SimPMId?.Equals(slotId)??false)?
                .Any();

            return found ?? false;
        }

        /// <summary>
        /// Joins the positions of VIM-linked avatars with an A prefix, e.g. positions 3 and 5 give
        /// A3, A5.
        /// </summary>
        private string GetVimAvatarLocation(string slotId)
        {
            List<ushort> avatarLocations = new List<ushort>();

            avatarLocations = AvatarTopology.VimLinkedAvatars?.Select(x => x.Position).ToList();
            var avatarPos = avatarLocations?.Select(x => "A" + x.ToString())?.ToArray();
            return string.Join(", ", avatarPos);
        }

        /// <summary>
        /// Finds the safety group whose SIM id is this slot and joins its modules' positions, e.g.
        /// 2 and 6 give A2, A6.
        /// </summary>
        private string GetSimAvatarLocations(string slotId)
        {
            // Called first for its side effect on billOfMaterials.
            CheckSimEntryInBOM(slotId);
            List<ushort> avatarLocations = new List<ushort>();
            var safetyGroup = AvatarTopology.SafetyTopology?.SafeGroupList?.Find(x => x.SimPMId?.Equals(slotId) ?? false);

            avatarLocations = safetyGroup?.SafetyModules?.Select(x => x.Position).ToList();
            var avatarPos1 = avatarLocations?.Select(x => "A" + x.ToString())?.ToArray();
            return string.Join(", ", avatarPos1);
        }

        /// <summary>
        /// Sets the safety group id on the bill of materials entry for the SIM slot tied to slotId;
        /// when no entry matches, nothing changes.
        /// </summary>
        private void CheckSimEntryInBOM(string slotId)
        {
            string simSlotId=string.Empty;
            SafetyGroup group = AvatarTopology.SafetyTopology.SafeGroupList.Find(x => x.SimPMId == slotId);
            // The fallback runs only when no safety group has slotId as its SIM id; then the
            // SIM-linked avatar with this slot supplies its SIMID, or null when none matches.
            simSlotId = group != null ? group.SimPMId : AvatarTopology.Avatars.Find(x => (x.SlotId?.Equals(slotId) ?? false) && x.SimLinked)?.SIMID;

            var bom = billOfMaterials.Find(x => x.SlotId?.Equals(simSlotId)??false);
            if (bom != null)
            {
                bom.SafetyGroup = AvatarTopology.SafetyTopology.SafeGroupList.Find(x => x.SimPMId?.Equals(simSlotId) ?? false)?.GroupID.ToString();
            }
        }

        /// <summary>
        /// Scans every avatar and returns the position of the one holding the slot as a device, as
        /// its own slot or as its SIM id; the last match wins and 0 means none.
        /// </summary>
        private int GetAvatarPositionForDevice(string slotId)
        {
            int avatarLocation = 0;
            AvatarTopology.Avatars.ForEach( x=>
            {
                if (x.Devices.Where(j => j.SlotId?.Equals(slotId)??false)
                    .Any())
                {
                    avatarLocation = x.Position;
                }
                else if (x.SlotId.Equals(slotId) || (x.SIMID?.Equals(slotId)??false))
                {
                    avatarLocation = x.Position;
                }
            });

            return avatarLocation;
        }

        /// <summary>
        /// Returns the safety group id text for a slot, or empty. A safety group with this SIM id
        /// comes first; failing that, the last avatar holding the slot as a non-optional device, as
        /// its own slot or as its SIM id supplies its GroupId, with 0 shown as empty.
        /// </summary>
        private string GetSafetyGroupId(string slotId)
        {
            string safetyGroupId;
            // The VIM slot and the drive slot always give an empty safety group.
            if (slotId.Equals("DEV#Drive$DEV#Slot0") || slotId.Equals("DEV#Drive"))
            {
                safetyGroupId = string.Empty;
            }
            else
            {
                SafetyGroup group = AvatarTopology.SafetyTopology.SafeGroupList.Find(x => x.SimPMId == slotId);
                safetyGroupId = group != null ? group.GroupID.ToString() : string.Empty;
                //Find in Safety Devices
                if (safetyGroupId == string.Empty)
                {
                    // Every avatar is checked and later matches overwrite earlier ones.
                    AvatarTopology.Avatars.ForEach(x =>
                    {
                        if (x.Devices.Where(j => (j.SlotId?.Equals(slotId)??false) && j.IsOptionalDevice == false).Any())
                        {
                            safetyGroupId = x.GroupId != 0 ? x.GroupId.ToString() : string.Empty;
                        }
                        else if (x.SlotId.Equals(slotId) || (x.SIMID?.Equals(slotId)??false))
                        {
                            safetyGroupId = x.GroupId != 0 ? x.GroupId.ToString() : string.Empty;
                        }
                    });
                }
            }
            return safetyGroupId;
        }

        /// <summary>
        /// Lazily fetches the topology shared under the key AvatarTopology in the elements
        /// provider, registering a new empty one when the key is absent so other users get the same
        /// instance. After the first call the cached instance is returned.
        /// </summary>
        protected AvatarTopology AvatarTopology
        {
            get
            {
                if (this.avatarTopology == null)
                {
                    if (!this.kernel.ElementsProvider.ContainsElement("AvatarTopology"))
                    {
                        this.avatarTopology = new AvatarTopology();
                        this.kernel.ElementsProvider.RegisterElement("AvatarTopology", this.avatarTopology);
                    }
                    else
                    {
                        this.avatarTopology = this.kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
                    }
                }
                return this.avatarTopology;
            }
        }
    }
}
