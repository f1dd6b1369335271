using System;
using System.Collections.Generic;

using Tools.Collection;

using ParametersManager.Descriptors.Configurations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

using Attribute = ParametersManager.Valorizations.Attributes.Attribute;

namespace ParametersManager.Valorizations.Configurations {
    ///  <summary>
    ///  The IConfiguration instance describes a configuration. It can have parameteres and sub
    ///  configurations.</summary>
    internal sealed class Configuration : AttributeSet, IConfiguration {
        private ElementDictionary<Parameter> parameters = new ElementDictionary<Parameter>();
        private ElementDictionary<Configuration> subConfigurations = new ElementDictionary<Configuration>();
        public bool isPersistent;
        private readonly String[] persistentAttributes;
        private Dictionary<String, IExtendedAttribute> linkedAttributes;

        /// <summary> Initialization of the isPersistent flag with the value given by the configuration descriptor. </summary>
        public Configuration(String myId, IConfigurationDescriptor myDescriptor)
            : base(myId, myDescriptor) {
            this.IsRoot = myDescriptor.IsRoot;
            this.isPersistent = myDescriptor.IsPersistent;
            this.persistentAttributes = myDescriptor.GetPersistentParameterAttributes();
        }

        private Dictionary<String, IExtendedAttribute> LinkedAttributes {
            get {
                return linkedAttributes;
            }
            set {
                linkedAttributes = value;
            }
        }

        public bool IsRoot {
            get;
            private set;
        }

        private ElementDictionary<Parameter> Parameters {
            get { return parameters; }
            set { parameters = value; }
        }
        private ElementDictionary<Configuration> SubConfigurations {
            get { return subConfigurations; }
            set { subConfigurations = value; }
        }
        public string[] PersistentParameterAttributes {
            get { return this.persistentAttributes; }
        }

        public bool IsPersistent {
            get { return this.isPersistent; }
        }

        /// <summary> Gives the configuration parameters list. </summary>
        /// <returns> list as an array of IParameter instances.</returns>
        public IList<IParameter> GetParameters() {
            IList<IParameter> ret = null;
            lock (parameters) {
                ret = new List<IParameter>(parameters.Count);
                foreach (Parameter parameter in parameters.Values) {
                    ret.Add(parameter);
                }
            }
            return ret;
        }

        /// <summary> Gives the configuration sub configurations list. </summary>
        /// <returns> list as an array of IConfiguration instances.</returns>
        public IList<IConfiguration> GetSubConfigurations() {
            IList<IConfiguration> ret = null;
            lock (this.subConfigurations) {
                ret = new List<IConfiguration>(this.subConfigurations.Count);
                foreach (Configuration configuration in this.subConfigurations.Values) {
                    ret.Add(configuration);
                }
            }
            return ret;
        }

        /// <summary> Give the parameter associated to a parameter id </summary>
        /// <returns> IParameter instance.</returns>
        public IParameter GetParameter(string parameterId) {
            IParameter parameter = null;
            if (parameterId != null && Parameters.ContainsKey(parameterId))
                parameter = Parameters[parameterId];

            return parameter;
        }

        /// <summary> Give the sub configuration associated to a configuration id </summary>
        /// <returns> IConfiguration instance.</returns>
        public IConfiguration GetSubConfiguration(string configurationId) {
            IConfiguration configuration = null;
            if (configurationId != null && SubConfigurations.ContainsKey(configurationId))
                configuration = SubConfigurations[configurationId];

            return configuration;
        }

        /// <summary> The configuration does not keep its descriptor. </summary>
        /// <returns> Always null.</returns>
        public IConfigurationDescriptor GetDescriptor() {
            return null;
        }

        /// <summary> The method Search from the kernel element.
        /// <br />To be found, each kernel element need an identifier and this
        /// identifier need to be unique for element of the same brother list.
        /// <br />In the case of the child list is empty or they are not matching elements
        /// with child path, the method return null. Else it search the next kernel element.
        /// </summary>
        /// <returns> The matching kernel element if it is found, else null. </returns>
        public override IElement GetChild(String childPath) {
            IElement child = null;

            // Retrieve the first node
            String node = ElementPath._GetFirstNode(childPath);

            // Get the node ctype and the node id
            String nodeType = ElementPath._GetFirstElementType(node);
            String nodeId = ElementPath._GetFirstElementId(node);

            if (nodeType != null) {
                // Try to match the node
                switch (nodeType) {
                    case "CFG":
                        if (SubConfigurations.ContainsKey(nodeId))
                            child = SubConfigurations[nodeId];
                        break;
                    case "PRM":
                        if (Parameters.ContainsKey(nodeId))
                            child = Parameters[nodeId];
                        break;
                    case "ATB":
                        bool isFound = false;
                        if (this.MyAttributes != null)
                            isFound = MyAttributes.ContainsKey(nodeId);
                        if (isFound) {
                            child = this.MyAttributes[nodeId];
                        } else if (this.LinkedAttributes != null) {
                            isFound = LinkedAttributes.ContainsKey(nodeId);
                            if (isFound)
                                child = LinkedAttributes[nodeId];
                        }
                        break;
                }
            }

            if (child != null) {
                // Remove the first node of the path
                childPath = ElementPath._RemoveFirstNode(childPath);

                if (!String.IsNullOrEmpty(childPath)) {
                    child = child.GetChild(childPath);
                }
            }

            return child;
        }

        public void AddParameter(Parameter parameter) {
            // Add the parameter to the list
            if (parameter != null && !this.Parameters.ContainsKey(parameter.Id)) {
                this.Parameters.Add(parameter);
                parameter.Parent = this;
            }
        }

        public void AddSubConfiguration(Configuration subConfiguration) {
            // Add the sub configuration to the list
            if (subConfiguration != null && !SubConfigurations.ContainsKey(subConfiguration)) {
                SubConfigurations.Add(subConfiguration);
                subConfiguration.Parent = this;
            }
        }

        public override String UpdatePathes() {
            return ElementPath._CreatePath(Parent.Path, "CFG", Id);
        }

        public override Dictionary<String, IExtendedAttribute> GetAttributes() {
            Dictionary<String, IExtendedAttribute> retIAttributes = null;
            Dictionary<String, IExtendedAttribute> baseAttributes = base.GetAttributes();

            if (baseAttributes != null) {
                retIAttributes = new Dictionary<string, IExtendedAttribute>(baseAttributes);
            }

            if (this.LinkedAttributes != null) {
                lock (this.LinkedAttributes) {
                    if (baseAttributes == null) {
                        retIAttributes = new Dictionary<string, IExtendedAttribute>();
                    }
                    foreach (KeyValuePair<string, IExtendedAttribute> pair in this.LinkedAttributes) {
                        if (!retIAttributes.ContainsKey(pair.Key)) {
                            retIAttributes.Add(pair.Key, pair.Value);
                        }
                    }
                }
            }

            return retIAttributes;
        }

        public override IExtendedAttribute GetAttribute(string attributeId) {
            IExtendedAttribute retAttribute = base.GetAttribute(attributeId);
            if (retAttribute == null &&
                linkedAttributes != null &&
                linkedAttributes.ContainsKey(attributeId)) {
                retAttribute = linkedAttributes[attributeId];
            }

            return retAttribute;
        }

        public void AddAttribute(string localId, Attribute attribute) {
            if (linkedAttributes == null) {
                linkedAttributes = new Dictionary<string, IExtendedAttribute>();
            }

            if (!LinkedAttributes.ContainsKey(localId)) {
                LinkedAttributes.Add(localId, attribute);
            }
        }
    }
}
