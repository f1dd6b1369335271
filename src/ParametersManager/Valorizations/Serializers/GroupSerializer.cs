using System;
using System.Collections.Generic;
using System.Xml;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Valorizations.Serializers
{
    /// <summary>
    /// Responsible for serializing and unserializing valorization objects.
    /// </summary>
    internal sealed class GroupSerializer : Serializer
    {
        /// <summary>
        /// The name of the group serializer.
        /// </summary>
        public const string _SERIALIZATOR_NAME = "Group";
        /// <summary>
        /// The name of the xml attribute for the set id.
        /// </summary>
        private const string _XML_GROUP_ID_ATTRIBUTE_NAME = "setId";
        /// <summary>
        /// The name of the group xml node.
        /// </summary>
        private const string _XML_GROUP_NODE_NAME = "Group";

        /// <summary>
        /// The attribute serializer.
        /// </summary>
        private readonly AttributeSerializer attributeSerializer;

        /// <summary>
        /// Creates a new instance of the <see cref="GroupSerializer"/> class.
        /// </summary>
        public GroupSerializer(Serializer.ISerializationContext mySerializationContext)
            : base(GroupSerializer._SERIALIZATOR_NAME, mySerializationContext)
        {
            lock (lockObject)
            {
                SerializerXmlNodeName = _XML_GROUP_NODE_NAME;
                ItemXmlAttributeName = _XML_GROUP_ID_ATTRIBUTE_NAME;
                attributeSerializer = new AttributeSerializer(mySerializationContext);
                RegisterSerializator(attributeSerializer);
            }
        }


        /// <summary>
        /// Serializes a <see cref="IGroup">group</see>.
        /// </summary>
        /// <param name="group">
        /// The group to save.
        /// </param>
        /// <returns>
        /// The xml node corresponding to the saved <see cref="IGroup">group</see>.
        /// </returns>
        public XmlElement Save(IGroup group)
        {
            lock (lockObject)
            {
                XmlElement savedGroup = null;

                if ((group != null) && group.IsPersistent)
                {
                    // serialize group
                    savedGroup = CreateXmlSerializerElement();
                    XmlAttribute groupId = CreateXmlAttribute(GroupSerializer._XML_GROUP_ID_ATTRIBUTE_NAME);
                    groupId.Value = group.Id;
                    savedGroup.SetAttributeNode(groupId);

                    // save attributes
                    Dictionary<string, IExtendedAttribute> attributesById = group.GetAttributes();
                    if (attributesById != null)
                    {
                        foreach (KeyValuePair<string, IExtendedAttribute> attById in attributesById)
                        {
                            IExtendedAttribute att = attById.Value;
                            if (att.Id == attById.Key)
                            {
                                XmlElement savedAttribute = attributeSerializer.Save(att);
                                if (savedAttribute != null)
                                {
                                    savedGroup.AppendChild(savedAttribute);
                                }
                            }
                        }
                    }

                    // serialize content
                    SaveParamsRef(group, savedGroup);
                    SaveSubGroupsRef(group, savedGroup);
                }
                return savedGroup;
            }
        }


        /// <summary>
        /// Saves the reference to the parameters contained in the input group.
        /// </summary>
        /// <param name="groupToSave">
        /// The group to save.
        /// </param>
        /// <param name="savedGroup">
        /// The group xml node to complete with parameters reference.
        /// </param>
        private void SaveParamsRef(IGroup groupToSave, XmlElement savedGroup)
        {
            foreach (KeyValuePair<string, IParameter> paramById in groupToSave.GetParametersByLocalId())
            {
                XmlElement paramRef = CreateXmlElement("ParamRef");
                paramRef.SetAttribute("localId", paramById.Key);

                string fullPath = ElementPath._RemoveFirstNode(paramById.Value.Path);
                paramRef.SetAttribute("fullPath", fullPath);

                savedGroup.AppendChild(paramRef);
            }
        }


        /// <summary>
        /// Saves the reference to the sub groups contained in the input group.
        /// </summary>
        /// <param name="groupToSave">
        /// The group to save.
        /// </param>
        /// <param name="savedGroup">
        /// The group xml node to complete with sub groups reference.
        /// </param>
        private void SaveSubGroupsRef(IGroup groupToSave, XmlElement savedGroup)
        {
            IList<IGroup> subGroups = groupToSave.GetSubgroups();
            foreach (IGroup subGroup in subGroups)
            {
                XmlElement savedSubGroup = CreateXmlElement("SubGroupRef");
                savedSubGroup.SetAttribute("refId", subGroup.Id);

                savedGroup.AppendChild(savedSubGroup);
            }
        }

        /// <summary>
        /// Load an xml node into a group.
        /// </summary>
        /// <param name="group">
        /// The group into which the xml node content will be loaded.
        /// </param>
        /// <param name="xmlNode">
        /// The xml node to load.
        /// </param>
        /// <param name="model">
        /// The model to use when searching for parameters reference.
        /// </param>
        public void Load(Group group, XmlNode xmlNode, IModel model)
        {
            lock (lockObject)
            {
                if ((xmlNode != null) && (group != null) && CanLoad(xmlNode))
                {
                    // Clear the current content of the group
                    // We don't trigger events
                    group.Clear(false);

                    // Start loading the new content
                    for (XmlNode childNode = xmlNode.FirstChild; childNode != null; childNode = childNode.NextSibling)
                    {
                        Serializer serializer = FindMatchingRegisteredSerializer(childNode);
                        if (serializer != null)
                        {
                            switch (serializer.Name)
                            {
                                case AttributeSerializer._SERIALIZATOR_NAME:
                                    string attributeId = attributeSerializer.ReadItemId(childNode);
                                    Attributes.Attribute att = (Attributes.Attribute)group.GetAttribute(attributeId);
                                    attributeSerializer.Load(att, childNode);
                                    break;


                                default:
                                    break;
                            }
                        }
                        else
                        {
                            if (childNode.Name == "ParamRef")
                            {
                                ParseParamRef(childNode, group, model);
                            }
                            else if (childNode.Name == "SubGroupRef")
                            {
                                ParseSubGroupRef(childNode, group, model);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Parse a xml node describing a reference to a parameter.
        /// </summary>
        /// <param name="paramRefElt">
        /// The xml node to parse.
        /// </param>
        /// <param name="toLoad">
        /// The group into whom the parameter will be added.
        /// </param>
        /// <param name="currentModel">
        /// The model where the parameter is located.
        /// </param>
        private void ParseParamRef(XmlNode paramRefElt, Group toLoad, IModel currentModel)
        {
            // Read path
            string parameterPath = paramRefElt.Attributes["fullPath"].Value;

            // Read local id
            string localId = paramRefElt.Attributes["localId"].Value;

            // Find the parameter
            IParameter param = (IParameter)currentModel.GetChild(parameterPath);

            // Add parameter to group
            toLoad.AddParameter(param, localId, false);
        }


        /// <summary>
        /// Parse a xml node describing a reference to a group.
        /// </summary>
        /// <param name="subGroupElt">
        /// The xml node to parse.
        /// </param>
        /// <param name="toLoad">
        /// The group into whom the sub group will be added.
        /// </param>
        /// <param name="currentModel">
        /// The model where the group is located.
        /// </param>
        private void ParseSubGroupRef(XmlNode subGroupElt, Group toLoad, IModel currentModel)
        {
            // Read sub group id
            string subGroupId = subGroupElt.Attributes["refId"].Value;

            // Find the sub group
            IGroup subGroup = currentModel.GetGroup(subGroupId);

            // Add sub group to group
            toLoad.AddSubGroup(subGroup, false);
        }
    }
}
