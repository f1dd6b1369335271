/*
 * Builds a module from a ModuleDefinition document. It instantiates each brick by reflection from
 * the LoadedFrom entry of its brick.config, loads it with this module as its owner, and then wires
 * the links between ports. Bricks fill the module's port tables through RegisterProvidedPort and
 * RegisterConsumedPort, and BuildInternalLinks reads only those tables. Each link joins two
 * bricks, publishes a brick port to the module's own owner, or records which brick ports an
 * external consumed port feeds. Saved data, context, initialization, start, stop and release calls
 * are forwarded to every loaded brick, and most phases add their elapsed time to a static total.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using ArchitectureLayer.Architecture.Serialization;
using CommonTools.IO;
using ArchitectureLayer.Languages;
using ArchitectureLayer.Architecture.Shared;

namespace ArchitectureLayer.Architecture
{
    internal class Module : ArchitectureElement, IArchitectureElementOwner, IModule
    {
        /// <summary>
        /// Set on the first Start only when exactly one ILanguagesManager is registered; it is
        /// later used to remove this module's translations on release.
        /// </summary>
        private ILanguagesManager languagesgManager;
        /// <summary>
        /// Makes translation loading happen once per load; OnPrepareToRelease sets it back to true,
        /// so a reloaded module loads its translations again.
        /// </summary>
        private bool isFirstStart = true;
        private bool isModuleStarted;

        #region Error messages

        /// <summary>
        /// The %1..%n placeholders in these messages are filled with string.Replace at each throw
        /// site, not with string.Format.
        /// </summary>
        private const string _EXCEPTION_NO_MODULEDEFINITION = "Module.config does not contain ModuleDefinition";
        private const string _EXCEPTION_NO_LOADEDFROM = "Brick.config does not contain LoadedFrom node";
        private const string _EXCEPTION_UNEXISTING_BRICK_PROVIDED_PORT =
            "Module %4 : brick provided port %1/%2 does not exist (link content : %3)";
        private const string _EXCEPTION_UNEXISTING_BRICK_CONSUMED_PORT =
            "Module %4 : brick consumed port %1/%2 does not exist (link content : %3)";
        private const string _EXCEPTION_MODULECONFIG_INVALID_LINK_DEFINITION =
            "Module %2 : module.config does not contain valid link definition (%1)";
        private const string _EXCEPTION_MODULECONFIG_LINK_BAD_TYPES = "Module %1 invalid link : %2/%3 ==> %4/%5";
        private const string _EXCEPTION_MODULECONFIG_LINK_DUPLICATED_SOURCE = "Module %1 external port %2 : duplicated source ==> %3/%4 # %5/%6";

        private const string _EXCEPTION_UNKNOWN_CONSUMED_PORT = "Module %1 does not require port %2";

        private const string _EXCEPTION_UNKNOWN_BRICK = "Module.context (%1): unknown brickId (%2)";

        private const string _EXCEPTION_MODULEDATA_CORRUPTED = "ModuleData corrupted (%1)";
        private const string _EXCEPTION_WRONG_MODULEDATA = "Wrong ModuleData name (%1 instead of %2)";
        private const string _EXCEPTION_MODULEDATA_VERSION_TOO_BIG = "ModuleData version (%1) is greater than the  supported version(%2)";
        private const string _EXCEPTION_CONVERSION_CANCELED = "ModuleData : canceled conversion from version %1 to version %2 (%3)";
        private const string _EXCEPTION_MODULEDATA_UNKNOWN_BRICKID = "ModuleData : unknown brickId (%1)";

        #endregion

        #region Constants
        private const string _MODULEDEFINITION_ELEMENT_NAME = "ModuleDefinition";
        /// <summary>
        /// The leading // matches Brick elements under a Bricks element anywhere in the definition,
        /// not only under the root.
        /// </summary>
        private const string _BRICK_ELEMENTS_XPATH = "//Bricks/Brick";
        private const string _BRICK_ID_ATTRIBUTE_NAME = "id";
        private const string _BRICK_CONFIGPATH_ATTRIBUTE_NAME = "brick.config";
        private const string _LOADEDFROM_ELEMENTS_XPATH = "//BrickDefinition/LoadedFrom";

        private const string _INT_PROVIDEDPORT_ELEMENT_NAME = "InternalProvidedPort";
        private const string _EXT_PROVIDEDPORT_ELEMENT_NAME = "ExternalProvidedPort";
        private const string _INT_CONSUMEDPORT_ELEMENT_NAME = "InternalConsumedPort";
        private const string _EXT_CONSUMEDPORT_ELEMENT_NAME = "ExternalConsumedPort";
        private const string _LINK_ELEMENTS_XPATH = "//Links/Link";
        private const string _INT_PORT_OWNERID_ATTRIBUTE_NAME = "ownerId";
        private const string _INT_PORT_PORTID_ATTRIBUTE_NAME = "functionalPortId";
        private const string _EXT_PORT_PORTID_ATTRIBUTE_NAME = "externalPortId";

        /// <summary>
        /// Relative path: only BrickContext elements that are direct children of the context
        /// element are read.
        /// </summary>
        private const string _BRICKCONTEXT_ELEMENTS_XPATH = "BrickContext";
        private const string _BRICKCONTEXT_BRICKID_ATTRIBUTE_NAME = "brickId";

        private const string _MODULEDATA_ELEMENT_NAME = "ModuleData";
        public const string _MODULEDATA_MODULEID_ATTRIBUTE_NAME = "moduleId";
        private const string _MODULEDATA_VERSION_ATTRIBUTE_NAME = "version";
        /// <summary>
        /// Relative path: only BrickData elements that are direct children of the final ModuleData
        /// element are read.
        /// </summary>
        private const string _BRICKDATA_ELEMENTS_XPATH = "BrickData";

        #endregion

        #region Attributes

        /// <summary>
        /// Keyed by the brick id from module.config. Add throws on a duplicate id, so every brick
        /// id must be unique within the module.
        /// </summary>
        private readonly Dictionary<string, IArchitectureElement> loadedBricks = new Dictionary<string, IArchitectureElement>();
        /// <summary>
        /// Brick id to provided-port id to port, filled only through RegisterProvidedPort.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, IFunctionalPort>> brickProvidedPorts = new Dictionary<string, Dictionary<string, IFunctionalPort>>();
        /// <summary>
        /// Brick id to consumed-port id to the port's owner, id and expected type. Links look up
        /// their target brick port here.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, TargetPortInformation>> brickConsumedPorts = new Dictionary<string, Dictionary<string, TargetPortInformation>>();
        /// <summary>
        /// External provided-port id to the single brick port published under it. A second
        /// publication under the same id throws.
        /// </summary>
        private readonly Dictionary<string, IFunctionalPort> moduleProvidedPorts = new Dictionary<string, IFunctionalPort>();
        /// <summary>
        /// External consumed-port id to every brick consumed port it feeds. A single external port
        /// may fan out to several bricks.
        /// </summary>
        private readonly Dictionary<string, List<TargetPortInformation>> moduleConsumedPortInformations = new Dictionary<string, List<TargetPortInformation>>();
        private readonly Dictionary<int, Dictionary<string, string>> translationsFiles = new Dictionary<int, Dictionary<string, string>>();
        private bool translationsAdded;
        /// <summary>
        /// Static, so it sums load, data, context, preparation and start time across all Module
        /// instances, not per module.
        /// </summary>
        protected static TimeSpan totalDuration = TimeSpan.Zero;
        #endregion

        #region Referenced architecture elements management

        protected override void OnLoad(XmlDocument architectureElementConfiguration)
        {
            var start = DateTime.Now;

            var moduleDefinitionElement = architectureElementConfiguration.DocumentElement;

            // The root element itself must be named ModuleDefinition; otherwise loading stops
            // before any brick is created.
            if (moduleDefinitionElement == null
                || !architectureElementConfiguration.DocumentElement.Name.Equals(_MODULEDEFINITION_ELEMENT_NAME))
            {
                throw new XmlSchemaValidationException(_EXCEPTION_NO_MODULEDEFINITION);
            }
            foreach (XmlElement brickElement in moduleDefinitionElement.SelectNodes(_BRICK_ELEMENTS_XPATH))
            {
                var brickId = XmlUtils.GetSafeAttribute(brickElement, _BRICK_ID_ATTRIBUTE_NAME);
                var brickconfigPath = XmlUtils.GetSafeAttribute(brickElement, _BRICK_CONFIGPATH_ATTRIBUTE_NAME);
                var brickDefinitionPath = kernel.GetFullAbsoluteDataPath(this, brickconfigPath);
                // Path.Combine of a data folder "Mods\M1" and a brick.config "B1\brick.config"
                // gives "Mods\M1\B1\brick.config". The next line reduces this to the folder of
                // that file, which is passed to the brick as its data folder.
                var brickDataFolderRelativePath = Path.Combine(DataFolderRelativePath, brickconfigPath);
                brickDataFolderRelativePath = FilesManager.GetFolderPathOfFile(brickDataFolderRelativePath);
                var configDocument = new XmlDocument();
                if (kernel != null)
                    configDocument = kernel.FilesManager.BuildXmlDocument(brickDefinitionPath, configDocument);
                var loadedFromElement =
                    configDocument.SelectNodes(_LOADEDFROM_ELEMENTS_XPATH);
                // At least one LoadedFrom element is required; when several are present, only the
                // first is used.
                if (loadedFromElement.Count < 1)
                {
                    throw new XmlSchemaValidationException(_EXCEPTION_NO_LOADEDFROM);
                }
                var loadedFrom = loadedFromElement[0] as XmlElement;
                IArchitectureElement brickInstance;
                var brickType = XmlUtils.GetSafeAttribute(loadedFrom, "type");
                var assemblyPath = XmlUtils.GetSafeAttribute(loadedFrom, "assemblyPath");
                assemblyPath = kernel.GetFullAbsoluteBinPath(assemblyPath);

                brickInstance =
                        CsUtils.InstanciateByReflection(assemblyPath, brickType) as
                        IArchitectureElement;

                // The module is passed as the owner, which is how the brick can register its ports
                // in this module's tables before any link is built.
                brickInstance.Load(this, kernel, brickId, configDocument, brickDataFolderRelativePath);
                loadedBricks.Add(brickId, brickInstance);
            }

            // Links are built only after every brick is loaded, so a link may refer to any brick
            // whatever its order in the definition.
            BuildInternalLinks(moduleDefinitionElement);
            var duration = DateTime.Now - start;
            totalDuration += duration;
        }

        private void BuildInternalLinks(XmlElement moduleDefinitionElement)
        {
            foreach (XmlElement linkElement in moduleDefinitionElement.SelectNodes(_LINK_ELEMENTS_XPATH))
            {
                var sourceElement = linkElement.FirstChild as XmlElement;
                var targetElement = linkElement.LastChild as XmlElement;

                // A link must have exactly two child nodes: the first is the source port and the
                // last is the target port.
                if (sourceElement == null || linkElement.ChildNodes.Count != 2 || targetElement == null)
                {
                    throw new XmlSchemaValidationException(
                        _EXCEPTION_MODULECONFIG_INVALID_LINK_DEFINITION.Replace("%1", linkElement.OuterXml).Replace("%2", id));
                }

                var sourceIsBrickProvidedPort = false;
                var targetIsBrickConsumedPort = false;
                var sourceBrickId = string.Empty;
                var sourceBrickPortId = string.Empty;
                var sourceExternalPortId = string.Empty;
                var targetBrickId = string.Empty;
                var targetBrickPortId = string.Empty;
                var targetExternalPortId = string.Empty;

                // The source is either a brick's provided port (InternalProvidedPort) or a port
                // the module consumes from outside (ExternalConsumedPort).
                if (sourceElement.Name.Equals(_INT_PROVIDEDPORT_ELEMENT_NAME))
                {
                    sourceBrickId = XmlUtils.GetSafeAttribute(sourceElement, _INT_PORT_OWNERID_ATTRIBUTE_NAME);
                    sourceBrickPortId = XmlUtils.GetSafeAttribute(sourceElement, _INT_PORT_PORTID_ATTRIBUTE_NAME);
                    sourceIsBrickProvidedPort = true;
                }
                else if (sourceElement.Name.Equals(_EXT_CONSUMEDPORT_ELEMENT_NAME))
                {
                    sourceExternalPortId = XmlUtils.GetSafeAttribute(sourceElement, _EXT_PORT_PORTID_ATTRIBUTE_NAME);
                }
                else
                {
                    throw new XmlSchemaValidationException(
                        _EXCEPTION_MODULECONFIG_INVALID_LINK_DEFINITION.Replace("%1", linkElement.OuterXml).Replace("%2", id));
                }

                // The target is either a brick's consumed port (InternalConsumedPort) or a port
                // the module provides to the outside (ExternalProvidedPort).
                if (targetElement.Name.Equals(_INT_CONSUMEDPORT_ELEMENT_NAME))
                {
                    targetBrickId = XmlUtils.GetSafeAttribute(targetElement, _INT_PORT_OWNERID_ATTRIBUTE_NAME);
                    targetBrickPortId = XmlUtils.GetSafeAttribute(targetElement, _INT_PORT_PORTID_ATTRIBUTE_NAME);
                    targetIsBrickConsumedPort = true;
                }
                else if (targetElement.Name.Equals(_EXT_PROVIDEDPORT_ELEMENT_NAME))
                {
                    targetExternalPortId = XmlUtils.GetSafeAttribute(targetElement, _EXT_PORT_PORTID_ATTRIBUTE_NAME);
                }
                else
                {
                    throw new XmlSchemaValidationException(
                        _EXCEPTION_MODULECONFIG_INVALID_LINK_DEFINITION.Replace("%1", linkElement.OuterXml).Replace("%2", id));
                }

                // Four combinations are possible. Brick to brick links the two directly. Brick to
                // external publishes the brick port. External to brick records a fan-out entry.
                // External to external is rejected at the end.
                if (sourceIsBrickProvidedPort)
                {
                    // The source brick must already have registered this provided port; a link to
                    // an unregistered port fails the whole load.
                    if (!brickProvidedPorts.ContainsKey(sourceBrickId)
                        || !brickProvidedPorts[sourceBrickId].ContainsKey(sourceBrickPortId))
                    {
                        throw new Exception(
                            _EXCEPTION_UNEXISTING_BRICK_PROVIDED_PORT.Replace("%1", sourceBrickId)
                                                                     .Replace("%2", sourceBrickPortId)
                                                                     .Replace("%3", linkElement.OuterXml)
                                                                     .Replace("%4", id));
                    }
                    var brickProvidedPort = brickProvidedPorts[sourceBrickId][sourceBrickPortId];

                    if (targetIsBrickConsumedPort)
                    {
                        if (!brickConsumedPorts.ContainsKey(targetBrickId)
                            || !brickConsumedPorts[targetBrickId].ContainsKey(targetBrickPortId))
                        {
                            throw new Exception(
                                _EXCEPTION_UNEXISTING_BRICK_CONSUMED_PORT.Replace("%1", targetBrickId)
                                                                         .Replace("%2", targetBrickPortId)
                                                                         .Replace("%3", linkElement.OuterXml)
                                                                         .Replace("%4", id));
                        }

                        var targetConsumedPortInformation =
                            brickConsumedPorts[targetBrickId][targetBrickPortId];
                        LinkTwoBricks(brickProvidedPort, targetConsumedPortInformation);
                    }
                    else
                    {
                        PublishBrickPort(brickProvidedPort, targetExternalPortId);
                    }
                }
                else if (targetIsBrickConsumedPort)
                {
                    if (!brickConsumedPorts.ContainsKey(targetBrickId) || !brickConsumedPorts[targetBrickId].ContainsKey(targetBrickPortId))
                    {
                        throw new Exception(
                            _EXCEPTION_UNEXISTING_BRICK_CONSUMED_PORT.Replace("%1", targetBrickId)
                                                                     .Replace("%2", targetBrickPortId)
                                                                     .Replace("%3", linkElement.OuterXml)
                                                                     .Replace("%4", id));
                    }
                    var targetConsumedPortInformation = brickConsumedPorts[targetBrickId][targetBrickPortId];
                    StoreModuleConsumedPortLinkInformations(sourceExternalPortId, targetConsumedPortInformation);
                }
                else
                {
                    // Reached only when both ends are external, which would pass a port straight
                    // through the module without any brick.
                    throw new Exception(
                        _EXCEPTION_MODULECONFIG_INVALID_LINK_DEFINITION.Replace("%1", linkElement.OuterXml).Replace("%2", id));
                }
            }
        }

        /// <summary>
        /// Checks the provided port's runtime type against the type that the consumed port declared
        /// at registration, then hands the port to the target brick.
        /// </summary>
        private void LinkTwoBricks(IFunctionalPort sourceBrickProvidedPort, TargetPortInformation targetBrickConsumedPortInformation)
        {
            var sourceOwnerId = sourceBrickProvidedPort.Owner.FullId;
            var sourceBrickPortId = sourceBrickProvidedPort.Id;
            var targetBrickId = targetBrickConsumedPortInformation.OwnerId;
            var targetBrickPortId = targetBrickConsumedPortInformation.ConsumedPortId;
            // IsInstanceOfType accepts the declared type itself, any subtype and any
            // implementation of a declared interface.
            if (!targetBrickConsumedPortInformation.ConsumedPortType.IsInstanceOfType(sourceBrickProvidedPort))
            {
                throw new Exception(
                    _EXCEPTION_MODULECONFIG_LINK_BAD_TYPES.Replace("%1", id)
                                                          .Replace("%2", sourceOwnerId)
                                                          .Replace("%3", sourceBrickPortId)
                                                          .Replace("%4", targetBrickId)
                                                          .Replace("%5", targetBrickPortId));
            }

            // The brick is found by the owner id recorded in TargetPortInformation, which is the
            // id the brick registered with.
            loadedBricks[targetBrickId].SetConsumedPort(targetBrickPortId, sourceBrickProvidedPort);
        }

        /// <summary>
        /// Exposes a brick's provided port as one of the module's own provided ports, both locally
        /// and to the module's owner under this module's id.
        /// </summary>
        private void PublishBrickPort(IFunctionalPort sourceBrickProvidedPort, string targetExternalPortId)
        {
            var sourceOwnerId = sourceBrickProvidedPort.Owner.FullId;
            var sourceBrickPortId = sourceBrickProvidedPort.Id;

            // Each external provided port has one source. The error names both the new brick port
            // and the one already published.
            if (moduleProvidedPorts.ContainsKey(targetExternalPortId))
            {
                var existingPort = moduleProvidedPorts[targetExternalPortId];
                throw new Exception(_EXCEPTION_MODULECONFIG_LINK_DUPLICATED_SOURCE.Replace("%1", id)
                                                                                  .Replace("%2", targetExternalPortId)
                                                                                  .Replace("%3", sourceOwnerId)
                                                                                  .Replace("%4", sourceBrickPortId)
                                                                                  .Replace("%5", existingPort.Owner.Id)
                                                                                  .Replace("%6", existingPort.Id));
            }

            moduleProvidedPorts.Add(targetExternalPortId, sourceBrickProvidedPort);
            elementOwner.RegisterProvidedPort(id, targetExternalPortId, sourceBrickProvidedPort);
        }

        /// <summary>
        /// Adds one brick consumed port to the list for an external consumed port, and declares
        /// that external port to the module's owner with the brick port's type.
        /// </summary>
        private void StoreModuleConsumedPortLinkInformations(string sourceExternalPortIdValue, TargetPortInformation targetBrickConsumedPortInformation)
        {
            if (!moduleConsumedPortInformations.ContainsKey(sourceExternalPortIdValue))
            {
                moduleConsumedPortInformations.Add(sourceExternalPortIdValue, new List<TargetPortInformation>());
            }
            moduleConsumedPortInformations[sourceExternalPortIdValue].Add(targetBrickConsumedPortInformation);
            // Runs once per link, so an external port feeding two bricks is declared to the owner
            // twice, each time with that link's brick port type.
            elementOwner.RegisterConsumedPort(id, sourceExternalPortIdValue, targetBrickConsumedPortInformation.ConsumedPortType);
        }

        #endregion

        #region IArchitectureElementOwner Members

        /// <summary>
        /// Called by bricks during their load. The inner table is created on first use, and a
        /// repeated registration of the same port id keeps the first entry and ignores the new
        /// type.
        /// </summary>
        public void RegisterConsumedPort(string architectureElementId, string consumedPortId, Type consumedportType)
        {
            if (!brickConsumedPorts.ContainsKey(architectureElementId))
            {
                brickConsumedPorts[architectureElementId] = new Dictionary<string, TargetPortInformation>();
            }
            var consumedPorts = this.brickConsumedPorts[architectureElementId];
            if (!consumedPorts.ContainsKey(consumedPortId))
            {
                var portInformation = new TargetPortInformation(architectureElementId, consumedPortId, consumedportType);
                consumedPorts.Add(consumedPortId, portInformation);
            }
        }

        /// <summary>
        /// A repeated registration of the same provided-port id keeps the first port object.
        /// </summary>
        public void RegisterProvidedPort(string architectureElementId, string providedPortId, IFunctionalPort providedPort)
        {
            if (!brickProvidedPorts.ContainsKey(architectureElementId))
            {
                brickProvidedPorts[architectureElementId] = new Dictionary<string, IFunctionalPort>();
            }
            var providedPorts = this.brickProvidedPorts[architectureElementId];
            if (!providedPorts.ContainsKey(providedPortId))
            {
                providedPorts.Add(providedPortId, providedPort);
            }
        }

        /// <summary>
        /// Does nothing; this module's own port tables are emptied only in OnPrepareToRelease.
        /// </summary>
        public void UnregisterConsumedPorts(string architectureElementId)
        {
        }

        public void UnregisterProvidedPorts(string architectureElementId)
        {
        }

        #endregion

        #region IArchitectureElement Members

        public override void BeforeRelease()
        {
            foreach (var architectureElement in loadedBricks.Values)
            {
                architectureElement.BeforeRelease();
            }

        }

        protected override void OnInitialize()
        {

        }

        /// <summary>
        /// Returns the file paths in the module's "lang" data folder. They are read from the zip
        /// when the data folder is zipped, and from disk otherwise. The result is null when the
        /// folder does not exist.
        /// </summary>
        string[] FillTranslationsDico()
        {
            string[] files = null;
            var lang = kernel.GetFullAbsoluteDataPath(this, "lang");
            if (kernel != null && kernel.FilesManager.DataFolderZipped)
            {
                if (kernel.FilesManager.IsDirectory(lang))
                {
                    files = kernel.FilesManager.GetAbsoulteDataPathFromZip(lang);
                }
            }
            else if (Directory.Exists(lang))
            {
                files = Directory.GetFiles(lang);
            }

            return files;
        }

        /// <summary>
        /// The saved element must be a ModuleData whose moduleId equals this module's id. If
        /// CheckDataCompatibility refuses the data, the method returns without loading any brick.
        /// </summary>
        protected override void OnLoadData(XmlElement moduleSavedData)
        {
            var start = DateTime.Now;

            if (moduleSavedData == null
                || !moduleSavedData.Name.Equals(_MODULEDATA_ELEMENT_NAME))
            {
                throw new XmlSchemaValidationException(_EXCEPTION_MODULEDATA_CORRUPTED.Replace("%1", moduleSavedData.OuterXml));
            }

            var attributeValue = XmlUtils.GetSafeAttribute(moduleSavedData, _MODULEDATA_MODULEID_ATTRIBUTE_NAME);
            if (!attributeValue.Equals(id))
            {
                throw new Exception(
                    _EXCEPTION_WRONG_MODULEDATA.Replace("%1", attributeValue).Replace("%2", id));
            }

            if (!CheckDataCompatibility(moduleSavedData)) { return; }

            // Converters form a chain. With saved data at version 1 and converters 1→2 and 2→3,
            // two new ModuleData siblings are appended to the saved element's parent, each
            // converted from the previous one. Brick data is then read from the last one, at
            // version 3.
            var converters = converterInformations.GetConverters(SavedCompatibilityVersion);
            var firstElementData = moduleSavedData;
            foreach (var converterInformation in converters)
            {
                var sourceElement = firstElementData;
                firstElementData = moduleSavedData.OwnerDocument.CreateElement(_MODULEDATA_ELEMENT_NAME);
                // Each converted element stays appended to the saved document; the original
                // ModuleData is never replaced.
                moduleSavedData.ParentNode.AppendChild(firstElementData);

                firstElementData.SetAttribute(_MODULEDATA_VERSION_ATTRIBUTE_NAME, converterInformation.ToVersion.ToString());
                firstElementData.SetAttribute(_MODULEDATA_MODULEID_ATTRIBUTE_NAME, id);

                ISerializationConverter converter = converterInformation.LoadConverter();
                try
                {
                    converter.Convert(sourceElement, firstElementData);
                }
                catch (Exception ex)
                {
                    // A converter failure stops loading, and the message names the version step
                    // that failed.
                    throw new Exception(
                        _EXCEPTION_CONVERSION_CANCELED.Replace("%1",
                                                               converterInformation.FromVersion.ToString())
                                                      .Replace("%2",
                                                               converterInformation.ToVersion.ToString())
                                                      .Replace("%3", ex.Message));
                }

            }

            foreach (XmlElement brickElement in firstElementData.SelectNodes(_BRICKDATA_ELEMENTS_XPATH))
            {
                var brickId = XmlUtils.GetSafeAttribute(brickElement, _BRICKCONTEXT_BRICKID_ATTRIBUTE_NAME);
                // BrickData for an unknown brick id is skipped without error, unlike LoadContext,
                // which throws on an unknown id.
                if (loadedBricks.ContainsKey(brickId))
                {
                    loadedBricks[brickId].LoadData(brickElement);
                }
                // Once a brick has reported an error through NotifyErrorMessage, the bricks after
                // it are not loaded.
                if (errorMessageReceived != null)
                {
                    break;
                }
            }

            var duration = DateTime.Now - start;
            totalDuration += duration;

        }

        public override void PrepareToInitialize()
        {

            var start = DateTime.Now;
            // The module registers with an empty dependency list; its bricks then register their
            // own dependencies.
            kernel.ModulesManager.RegisterInitializationDependencies(this, new List<IArchitectureElement>());
            foreach (var loadedBrick in loadedBricks.Values)
            {
                loadedBrick.PrepareToInitialize();
            }
            var duration = DateTime.Now - start;
            totalDuration += duration;
        }

        protected override void OnPostLoadData()
        {

            foreach (var loadedBrick in loadedBricks.Values)
            {
                loadedBrick.PostLoadData();
            }
        }

        /// <summary>
        /// First releases every brick provided port and withdraws the module's ports from its
        /// owner. Then it prepares each brick for release and unregisters the module element. The
        /// tables are cleared last, so a later OnLoad can add the same brick ids again without
        /// Dictionary.Add throwing.
        /// </summary>
        protected override void OnPrepareToRelease()
        {
            foreach (var ports in brickProvidedPorts.Values)
            {
                foreach (var brickProvidedPort in ports.Values)
                {
                    brickProvidedPort.Release();
                }
            }

            UnregisterFunctionalPorts();
            foreach (var loadedBrick in loadedBricks.Values)
            {
                var id = loadedBrick.FullId;
                loadedBrick.PrepareToRelease();
            }
            kernel.ElementsProvider.UnregisterElement(FullId);
            brickProvidedPorts.Clear();
            brickConsumedPorts.Clear();
            moduleProvidedPorts.Clear();
            moduleConsumedPortInformations.Clear();
            loadedBricks.Clear();
            isFirstStart = true;
            // Translations are removed only if Start actually added them through a single language
            // manager.
            if (translationsAdded && languagesgManager != null)
            {
                languagesgManager.RemoveTranslation(FullId);
            }
        }

        private void UnregisterFunctionalPorts()
        {
            elementOwner.UnregisterProvidedPorts(id);
            elementOwner.UnregisterConsumedPorts(id);
        }

        /// <summary>
        /// Writes one ModuleData element with this module's id, version and compatibility version,
        /// and each brick appends its own data inside it. This is the element shape that OnLoadData
        /// checks on the way back.
        /// </summary>
        public override void Save(XmlElement parentData)
        {

            XmlElement moduleDataElement = parentData.OwnerDocument.CreateElement(_MODULEDATA_ELEMENT_NAME);
            moduleDataElement.SetAttribute(_MODULEDATA_MODULEID_ATTRIBUTE_NAME, id);
            moduleDataElement.SetAttribute(_MODULEDATA_VERSION_ATTRIBUTE_NAME, elementVersion.ToString());
            moduleDataElement.SetAttribute(_COMPATIBILITY_VERSION_ATTRIBUTE_NAME, dataCompatibilityVersion.ToString());

            parentData.AppendChild(moduleDataElement);
            foreach (var loadedBrick in loadedBricks.Keys)
            {
                loadedBricks[loadedBrick].Save(moduleDataElement);
            }
        }

        /// <summary>
        /// The external consumed port must have at least one recorded link. If external "Log" feeds
        /// B1.log and B2.log, the same port object is set on both bricks.
        /// </summary>
        public override void SetConsumedPort(string consumedPortId, IFunctionalPort functionalPort)
        {
            if (!moduleConsumedPortInformations.ContainsKey(consumedPortId))
            {
                throw new Exception(_EXCEPTION_UNKNOWN_CONSUMED_PORT.Replace("%1", id).Replace("%2", consumedPortId));
            }

            var portInformations = moduleConsumedPortInformations[consumedPortId];
            foreach (var portInformation in portInformations)
            {
                loadedBricks[portInformation.OwnerId].SetConsumedPort(portInformation.ConsumedPortId, functionalPort);
            }
        }

        /// <summary>
        /// On the first start after load, translations are added only when exactly one language
        /// manager is registered. With zero or several, none are added and translationsAdded stays
        /// false.
        /// </summary>
        public override void Start()
        {
            var start = DateTime.Now;
            if (isFirstStart)
            {
                isFirstStart = false;
                var managers = kernel.ElementsProvider.GetElements<ILanguagesManager>();
                if (managers.Count == 1)
                {
                    languagesgManager = managers[0];
                    languagesgManager.AddTranslationsFromFiles(FullId, FillTranslationsDico());
                    translationsAdded = true;
                }
            }

            foreach (var loadedBrick in loadedBricks.Values)
            {
                loadedBrick.Start();
            }

            // Set after every brick has started; IsStarted reports it until Stop.
            isModuleStarted = true;
            var duration = DateTime.Now - start;
            totalDuration += duration;
        }

        public override void Stop()
        {

            foreach (var loadedBrick in loadedBricks.Values)
            {
                loadedBrick.Stop();
            }

            isModuleStarted = false;
        }

        /// <summary>
        /// Each BrickContext must name a loaded brick, or loading throws. The brick receives the
        /// element's first child as its context, and the whole BrickContext element is then passed
        /// to RegisterElement.
        /// </summary>
        protected override void OnLoadContext(XmlElement elementContext)
        {
            var start = DateTime.Now;
            var brickContextElements = elementContext.SelectNodes(_BRICKCONTEXT_ELEMENTS_XPATH);
            foreach (XmlElement brickContextElement in brickContextElements)
            {
                var brickId = XmlUtils.GetSafeAttribute(brickContextElement, _BRICKCONTEXT_BRICKID_ATTRIBUTE_NAME);
                if (!loadedBricks.ContainsKey(brickId))
                {
                    throw new Exception(_EXCEPTION_UNKNOWN_BRICK.Replace("%1", FullId).Replace("%2", brickId));
                }
                var brickContext = brickContextElement.FirstChild as XmlElement;
                loadedBricks[brickId].LoadContext(brickContext);
                loadedBricks[brickId].RegisterElement(brickContextElement);
            }
            var duration = DateTime.Now - start;
            totalDuration += duration;
        }

        /// <summary>
        /// Each domain notification below is forwarded unchanged to every loaded brick.
        /// </summary>
        public override void NotifyDomainInformationsListChanged(string domainId, List<string> addedInformations,
                                                                 List<string> removedInformations)
        {
            foreach (var bricksAsArchitectureElement in loadedBricks.Values)
            {
                bricksAsArchitectureElement.NotifyDomainInformationsListChanged(domainId, addedInformations,
                                                                                removedInformations);
            }
        }

        public override void NotifyDomainAdded(string addedRemoteDomainId, List<string> addedRemoteDomainInformationsList)
        {
            foreach (var bricksAsArchitectureElement in loadedBricks.Values)
            {
                bricksAsArchitectureElement.NotifyDomainAdded(addedRemoteDomainId, addedRemoteDomainInformationsList);
            }
        }

        public override void NotifyDomainRemoved(string removedRemoteDomainId)
        {
            foreach (var bricksAsArchitectureElement in loadedBricks.Values)
            {
                bricksAsArchitectureElement.NotifyDomainRemoved(removedRemoteDomainId);
            }
        }

        #endregion

        public bool IsStarted
        {
            get
            {

                return isModuleStarted;
            }
        }

        /// <summary>
        /// Holds the last error a brick reported; OnLoadData checks it after each brick to stop
        /// loading further bricks.
        /// </summary>
        private ErrorMessage errorMessageReceived;
        public void NotifyErrorMessage(ErrorMessage errorMessage)
        {
            // The error is stored for OnLoadData and also passed up to the module's own owner.
            errorMessageReceived = errorMessage;
            elementOwner.NotifyErrorMessage(errorMessage);
        }

    }
}
