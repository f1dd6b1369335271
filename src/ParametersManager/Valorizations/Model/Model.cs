/*
 * Holds one valorized model built from a model descriptor: its configurations, groups, data types,
 * and files keyed by file name and version. The constructor copies the descriptor's data types and
 * flags. Configurations, groups and files are then attached through AddConfiguration, AddGroup and
 * AddFile. GetChild resolves element paths node by node and recurses into the child it finds.
 * UpdateLinks and UpdateExternalLinks use GetChild to wire the attribute and parameter links
 * listed by the descriptor, so they read the descriptor and must run before ReleaseDescriptor
 * clears it. Reads and adds of configurations and groups lock on the collection itself, while file
 * calls go straight to the stored File.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Tools.Collection;

using KernelInterfaces.Techno;

using ParametersManager.Descriptors;
using ParametersManager.Descriptors.Model;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.Configurations;
using ParametersManager.Descriptors.Groups;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Files;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Architecture;

using Attribute = ParametersManager.Valorizations.Attributes.Attribute;

namespace ParametersManager.Valorizations.Model {
    ///  <summary>
    ///  The IModel instance describes a model an its content. Each model is characterized
    ///  by a unique identifier and is created by a model descrptor instance.</summary>
    internal sealed class Model : Element, IModel {
        /// <summary>
        /// Not readonly because ReleaseDescriptor may set it to null; members that still need it
        /// afterwards, such as UpdateDataTypes, must check for null.
        /// </summary>
        private IModelDescriptor descriptor;
        private readonly ElementDictionary<Configuration> configurations = new ElementDictionary<Configuration>();
        private readonly ElementDictionary<Group> groups = new ElementDictionary<Group>();
        private readonly DataTypes dataTypes = new DataTypes();
        /// <summary>
        /// Two-key lookup of the model's files, first by file name and then by version, filled only
        /// by AddFile.
        /// </summary>
        private readonly DoubleDictionnary<String, String, File> files;
        private bool saved;
        /// <summary>
        /// Id used to build this model's path in UpdatePathes; starts as the element id and can be
        /// replaced by ChangeValorizedModelId without changing Id itself.
        /// </summary>
        private String valorizedModelId = string.Empty;
        /// <summary>
        /// When non-empty, this overrides the PMId inherited from Element; empty means the base
        /// value is used.
        /// </summary>
        private String valorizedPMId = string.Empty;

        /// <summary> Initialization of the isPersistent flag with the value given by the model descriptor. </summary>
        public Model(String myId, IModelDescriptor myDescriptor) : base(myId) {
            descriptor = myDescriptor;
            files = new DoubleDictionnary<String, String, File>();
            valorizedModelId = myId;

            // Creation of model valorization data types
            foreach (IDataType currentDataType in myDescriptor.GetDataTypes()) {
                dataTypes.AddDescriptor(currentDataType);
            }

            // Persistence is read from the descriptor once here and kept, so it stays available
            // after ReleaseDescriptor drops the descriptor.
            IsPersistent = descriptor.IsPersistent;
            DescriptorReleaseEnabled = myDescriptor.DescriptorReleaseEnabled();
        }

        /// <summary>
        /// Updates the data types.
        /// </summary>
        public void UpdateDataTypes() {
            // Creation of model valorization data types
            if (this.descriptor != null) {
                // Adds the descriptor's data types again; once ReleaseDescriptor has cleared the
                // descriptor this does nothing.
                foreach (IDataType currentDataType in this.descriptor.GetDataTypes()) {
                    dataTypes.AddDescriptor(currentDataType);
                }
            }
        }

        public bool Saved() {
            return saved;
        }

        /// <summary>
        /// Only the path changes: with id "A", calling this with "B" makes UpdatePathes return
        /// "MDL#B" while Id stays "A".
        /// </summary>
        public void ChangeValorizedModelId(String modelId) {
            valorizedModelId = modelId;
        }

        public override String PMId {
            get {
                // Null or empty falls back to the base value, so assigning an empty string
                // restores the inherited PMId.
                if (string.IsNullOrEmpty(valorizedPMId)) return base.PMId;

                return valorizedPMId;
            }
            set {
                valorizedPMId = value;
            }
        }

        /// <summary> Gives the model configurations list. </summary>
        /// <returns> list as an array of IConfiguration instances.</returns>
        public IList<IConfiguration> GetConfigurations() {
            // Builds a new list under the collection lock, so callers get a snapshot and adding to
            // or removing from it does not touch the model.
            lock (configurations) {
                IList<IConfiguration> ret = new List<IConfiguration>(configurations.Count);

                foreach (Configuration configuration in configurations.Values) {
                    ret.Add(configuration);
                }
                return ret;
            }
        }

        /// <summary> Gives the model configuration associated to configurationId </summary>
        /// <returns> IConfiguration instance.</returns>
        public IConfiguration GetConfiguration(String configurationId) {
            lock (configurations) {
                IConfiguration ret = null;
                // An unknown id yields null rather than an exception.
                if (configurations.ContainsKey(configurationId)) {
                    ret = configurations[configurationId];
                }
                return ret;
            }
        }

        /// <summary> Gives the model root configurations list. </summary>
        /// <returns> list as an array of IConfiguration instances.</returns>
        public IList<IConfiguration> GetRootConfigurations() {
            lock (configurations) {
                IList<IConfiguration> ret = new List<IConfiguration>(configurations.Count);

                foreach (IConfiguration configuration in configurations.Values) {
                    // Only configurations flagged IsRoot are returned; nested ones are reached
                    // through their parents.
                    if (configuration.IsRoot) {
                        ret.Add(configuration);
                    }
                }
                return ret;
            }
        }

        /// <summary> Gives the model group associated to groupId </summary>
        /// <returns> IGroup instance.</returns>
        public IGroup GetGroup(string groupId) {
            lock (groups) {
                IGroup ret = null;
                if (groups.ContainsKey(groupId)) {
                    ret = groups[groupId];
                }
                return ret;
            }
        }

        /// <summary> Gives the model root groups list. </summary>
        /// <returns> list as an array of IGroup instances.</returns>
        public IList<IGroup> GetRootGroups() {
            lock (groups) {
                IList<IGroup> ret = new List<IGroup>(groups.Count);

                foreach (IGroup group in groups.Values) {
                    // Same root filter as for configurations, under the groups lock.
                    if (group.IsRoot) {
                        ret.Add(group);
                    }
                }
                return ret;
            }
        }

        /// <summary> Return the list of groups existing on the model</summary>
        /// <returns> IGroup instance list.</returns>
        public IList<IGroup> GetGroups() {
            lock (groups) {
                IList<IGroup> ret = new List<IGroup>(groups.Count);

                foreach (Group group in groups.Values) {
                    ret.Add(group);
                }
                return ret;
            }
        }

        /// <summary> Give the descritor IModelDescriptor used fo create this instance. </summary>
        /// <returns> IModelDescriptor instance.</returns>
        public IModelDescriptor GetDescriptor() {
            return descriptor;
        }

        public byte[] GetFileContent(string fileName, String fileVersion) {
            // The file accessors below index directly by name and version without a FileExists
            // check, so callers should check that the pair is registered first.
            File file = files[fileName, fileVersion];
            return file.EncodeFileContent();
        }

        public byte[] GetFileContent(string fileName, String fileVersion, string confName) {
            File file = files[fileName, fileVersion];
            return file.EncodeFileContent(confName);
        }

        public byte[] GetFileContent(string fileName, String fileVersion, string confName, params object[] arguments) {
            File file = files[fileName, fileVersion];
            return file.EncodeFileContent(confName, arguments);
        }

        public object GetFileContentAsObject(string fileName, String fileVersion) {
            File file = files[fileName, fileVersion];
            return file.EncodeFileContentAsObject();
        }

        public object GetFileContentAsObject(string fileName, String fileVersion, string confName) {
            File file = files[fileName, fileVersion];
            return file.EncodeFileContentAsObject(confName);
        }

        public object GetFileContentAsObject(string fileName, String fileVersion, string confName, params object[] arguments) {
            File file = files[fileName, fileVersion];
            return file.EncodeFileContentAsObject(confName, arguments);
        }

        public IFileContent GetIFileContent(string fileName, String fileVersion) {
            return files[fileName, fileVersion];
        }

        public bool SetFileContent(string fileName, String fileVersion, byte[] fileContent) {
            return files[fileName, fileVersion].SetFileContent(fileContent);
        }

        public bool SetFileContent(string fileName, String fileVersion, byte[] fileContent, string configName) {
            return files[fileName, fileVersion].SetFileContent(fileContent, configName);
        }

        public bool SetFileContent(string fileName, String fileVersion, byte[] fileContent, string configName, string currentUsecase) {
            return files[fileName, fileVersion].SetFileContent(fileContent, configName, currentUsecase);
        }

        public bool SetFileContent(string fileName, String fileVersion, object fileContent) {
            return files[fileName, fileVersion].SetFileContent(fileContent);
        }

        public bool SetFileContent(string fileName, String fileVersion, object fileContent, string configName) {
            return files[fileName, fileVersion].SetFileContent(fileContent, configName);
        }

        public bool SetFileContent(string fileName, String fileVersion, object fileContent, string configName, string currentUsecase) {
            return files[fileName, fileVersion].SetFileContent(fileContent, configName, currentUsecase);
        }

        public TypeOfDatasetChange ValidateFileContent(string fileName, String fileVersion, byte[] fileContent, string configName) {
            TypeOfDatasetChange changeStatus = TypeOfDatasetChange.None;

            // Unlike the other file methods, an unregistered name and version pair is tolerated
            // here: it is traced and None is returned.
            if (files != null && files.ContainsKeys(fileName, fileVersion)) {
                changeStatus = files[fileName, fileVersion].ValidateFileContent(fileContent, configName);
            }else {
                Trace.WriteLine("ValidateFileContent-----FileName---" + fileName + "   File Version---" + fileVersion);
            }

            return changeStatus;
        }

        /// <summary>
        /// True only for the exact name and version pair given to AddFile.
        /// </summary>
        public bool FileExists(string fileName, String fileVersion) {
            return files.ContainsKeys(fileName, fileVersion);
        }

        public Dictionary<String, String> GetSupportedFileDetails() {
            Dictionary<String, String> supportedFilesDetails = null;

            if (files != null) {
                supportedFilesDetails = new Dictionary<string, string>();

                // Keeps one version per file name, the first one enumerated; for files ("cfg","1")
                // and ("cfg","2"), only whichever comes first from Values is reported.
                foreach (File currentFile in files.Values) {
                    String fileName = currentFile.GetName();
                    String fileVersion = currentFile.GetVersion();
                    if (!supportedFilesDetails.ContainsKey(fileName)) {
                        supportedFilesDetails.Add(fileName, fileVersion);
                    }
                }
            }

            return supportedFilesDetails;
        }

        ///  <summary> The method Search from the kernel element.
        ///  <br />To be found, each kernel element need an identifier and this
        ///  identifier need to be unique for element of the same brother list.
        ///  <br />In the case of the child list is empty or they are not matching elements
        ///  with child path, the method return null. Else it search the next kernel element.
        ///  </summary>
        ///  <returns> The matching kernel element if it is found, else null. </returns>
        public override IElement GetChild(String childPath) {
            // Resolves only the first node of the path here and passes the remainder to the found
            // child's own GetChild; an unknown node type or missing id returns null.
            IElement child = null;

            // Retrieve the first node
            String node = ElementPath._GetFirstNode(childPath);

            // Get the node ctype and the node id
            String nodeType = ElementPath._GetFirstElementType(node);
            String nodeId = ElementPath._GetFirstElementId(node);

            if (nodeType != null) {
                // Try to match the node
                switch (nodeType) {
                    // Configurations and groups are looked up without taking their locks.
                    case "CFG":
                        if (configurations.ContainsKey(nodeId))
                            child = configurations[nodeId];
                        break;
                    case "GRP":
                        if (groups.ContainsKey(nodeId))
                            child = groups[nodeId];
                        break;
                    // A data-type node is resolved only through an IDataTypeChildAccess type, and
                    // the next node must be an ATB node naming an inner attribute. That node is
                    // consumed here, so the removal below strips the ATB node and not the TYP one.
                    case "TYP":
                        IDataType dataType = this.GetDataType(nodeId);

                        if (dataType is IDataTypeChildAccess) {
                            childPath = ElementPath._RemoveFirstNode(childPath);
                            nodeType = ElementPath._GetFirstElementType(childPath);
                            nodeId = ElementPath._GetFirstElementId(childPath);
                            if (nodeType == "ATB") {
                                child = ((IDataTypeChildAccess)dataType).GetInnerAttribute(nodeId);
                            }
                        }
                        break;
                }
            }

            // With a non-null child, the consumed node is stripped; if nothing remains, the child
            // itself is the result, otherwise the search continues inside it.
            if (child != null) {
                // Remove the first node of the path
                childPath = ElementPath._RemoveFirstNode(childPath);

                if (!String.IsNullOrEmpty(childPath)) {
                    child = child.GetChild(childPath);
                }
            }

            return child;
        }

        /// <summary>
        /// Clears the descriptor only when release is enabled; afterwards GetDescriptor returns
        /// null and the link update methods can no longer be used.
        /// </summary>
        public void ReleaseDescriptor() {
            if (DescriptorReleaseEnabled)
                descriptor = null;
        }

        /// <summary>
        /// Starts from the descriptor's setting in the constructor and can be changed by callers
        /// before ReleaseDescriptor is called.
        /// </summary>
        public bool DescriptorReleaseEnabled {
            get;
            set;
        }

        public bool IsPersistent {
            get;
            private set;
        }

        public IDataType GetDataType(String dataTypeId) {
            if (dataTypes == null)
                return null;

            return dataTypes.GetDescriptor(dataTypeId);
        }

        public void AddConfiguration(Configuration configuration) {
            // A null configuration is ignored, and so is one whose key is already present, so the
            // first one added wins and Parent is set only on that one.
            if (configuration != null) {
                // Lock on collection guardian
                lock (configurations) {
                    // Add the configuration to the list
                    if (!configurations.ContainsKey(configuration)) {
                        configurations.Add(configuration);
                        // Set owner
                        configuration.Parent = this;
                    }
                }
            }
        }

        /// <summary>
        /// Same rules as AddConfiguration: null and already-present groups are ignored, and only a
        /// newly added group gets this model as Parent.
        /// </summary>
        public void AddGroup(Group group) {
            if (group != null) {
                // Lock on collection guardian
                lock (groups) {
                    // Add the group to the list
                    if (!groups.ContainsKey(group)) {
                        groups.Add(group);
                        //Set owner
                        group.Parent = this;
                    }
                }
            }
        }

        /// <summary>
        /// No lock and no duplicate check here; what happens for an existing name and version pair
        /// is left to DoubleDictionnary.Add.
        /// </summary>
        public void AddFile(File file) {
            String fileName = file.GetName();
            String fileVersion = file.GetVersion();

            // Add the File to the list
            files.Add(fileName, fileVersion, file);
        }

        /// <summary>
        /// For valorized id "m1" this gives "MDL#m1", the node other models use to address this
        /// one.
        /// </summary>
        public override String UpdatePathes() {
            return "MDL#" + valorizedModelId;
        }

        /// <summary>
        /// Updates the links from the configurations and groups to parameters and attributes
        /// </summary>
        public void UpdateLinks() {
            // Update Configuration links
            foreach (Configuration configuration in configurations.Values) {
                // Needs the descriptor and every configuration and group already added, since link
                // targets are paths resolved by GetChild from this model. Targets that do not
                // resolve, or are not Attribute instances, are skipped without error.
                IConfigurationDescriptor configurationDescriptor = descriptor.GetConfigurationDescriptor(configuration.Id);
                // Update attribute links
                IDictionary<String, String> linksToAttribute = configurationDescriptor.GetLinksToAttribute();
                foreach (KeyValuePair<String, String> pair in linksToAttribute) {
                    Attribute linkedAttribute = GetChild(pair.Value) as Attribute;
                    if (linkedAttribute != null) {
                        configuration.AddAttribute(pair.Key, linkedAttribute);
                    }
                }

                // Update parameter attribute links
                IDictionary<String, IDictionary<String, String>> parameterLinksToAttribute = configurationDescriptor.GetParameterLinksToAttribute();
                foreach (KeyValuePair<String, IDictionary<String, String>> keyPair in parameterLinksToAttribute) {
                    // Only links of parameters that exist in the configuration as Parameter
                    // instances are applied.
                    Parameter parameter = configuration.GetParameter(keyPair.Key) as Parameter;
                    if (parameter != null) {
                        foreach (KeyValuePair<String, String> pair in keyPair.Value) {
                            Attribute linkedAttribute = GetChild(pair.Value) as Attribute;
                            if (linkedAttribute != null) {
                                parameter.AddLinkedAttribute(pair.Key, linkedAttribute);

                                // A linked boolean attribute also records the parameter's path, so
                                // the link is known from both sides.
                                BooleanAttribute enableAttribute = linkedAttribute as BooleanAttribute;
                                if (enableAttribute != null) {
                                    enableAttribute.LinkedParameterPath = parameter.Path;
                                }
                            }
                        }
                    }
                }
            }

            // Update Group links
            foreach (Group group in groups.Values) {
                // Group attribute links follow the same rule: unresolved targets are skipped.
                IGroupDescriptor groupDescriptor = descriptor.GetGroupDescriptor(group.Id);
                IDictionary<string, string> linksToAttribute = groupDescriptor.GetLinksToAttribute();
                foreach (KeyValuePair<string, string> pair in linksToAttribute) {
                    Attribute linkedAttribute = GetChild(pair.Value) as Attribute;
                    if (linkedAttribute != null) {
                        group.AddAttribute(pair.Key, linkedAttribute);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the links from the groups to parameters of other models
        /// </summary>
        public void UpdateExternalLinks(ParametersManagerBrick owner) {
            // Update Group links
            foreach (Group group in groups.Values) {
                // Each group parameter link path may start with a DEV# node naming another
                // architecture and a MDL# node naming the model. For "DEV#d1|MDL#m2|GRP#g|PAR#p",
                // architecturePart is "DEV#d1", remoteModelId is "m2" and remoteParameterPath is
                // "GRP#g|PAR#p".
                IGroupDescriptor groupDescriptor = descriptor.GetGroupDescriptor(group.Id);
                IDictionary<String, String> linksToParameter = groupDescriptor.GetLinksToParameter();
                foreach (KeyValuePair<string, string> pair in linksToParameter) {
                    String parameterPath = pair.Value;
                    String architectureString = "DEV#";
                    String modelString = "MDL#";

                    String architecturePart = String.Empty;
                    String remoteModelId = String.Empty;
                    String remoteParameterPath = String.Empty;

                    IModel parameterOwner = null;

                    // Both prefix branches expect a "|" after their node, because the node is cut
                    // at the first separator.
                    if (parameterPath.StartsWith(architectureString)) {
                        architecturePart = parameterPath.Substring(0, parameterPath.IndexOf("|"));
                        parameterPath = parameterPath.Replace(architecturePart, String.Empty).Substring(1);
                    }

                    if (parameterPath.StartsWith(modelString)) {
                        String modelPath = parameterPath.Substring(0, parameterPath.IndexOf("|"));
                        remoteModelId = modelPath.Replace(modelString, String.Empty);
                        remoteParameterPath = parameterPath.Replace(modelPath, String.Empty).Substring(1);
                    }

                    // With a DEV# part, the first brick whose architecture owner id ends with that
                    // part and that has the model wins; without one, the model is looked up in the
                    // owning brick.
                    if (!String.IsNullOrEmpty(architecturePart)) {
                        foreach (ParametersManagerBrick parametersManagerBrick in owner.Kernel.ElementsProvider.GetElements<ParametersManagerBrick>()) {
                            if (parametersManagerBrick.ArchitectureOwner != null && parametersManagerBrick.ArchitectureOwner.Id.EndsWith(architecturePart)) {
                                IModel remoteModel = parametersManagerBrick.GetModel(remoteModelId);
                                if (remoteModel != null) {
                                    parameterOwner = remoteModel;
                                    break;
                                }
                            }
                        }
                    } else {
                        parameterOwner = owner.GetModel(remoteModelId);
                    }

                    // If the owning model is found and a path is present, the old link is always
                    // dropped and replaced only when the path resolves to a Parameter. If no
                    // owning model is found, the link is dropped. If the model is found but no
                    // MDL# path was parsed, the link is left as it is.
                    if (parameterOwner != null && !String.IsNullOrEmpty(remoteParameterPath)) {
                        // Update parameter link
                        Parameter linkedParameter = parameterOwner.GetChild(remoteParameterPath) as Parameter;
                        // Remove old extern parameter link
                        group.RemoveParameter(pair.Key);
                        if (linkedParameter != null) {
                            // Add new link to the group
                            group.AddParameter(linkedParameter, pair.Key);
                        }
                    } else if (parameterOwner == null) {
                        group.RemoveParameter(pair.Key);
                    }
                }
            }
        }
    }
}
