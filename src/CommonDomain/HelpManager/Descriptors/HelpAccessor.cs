using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using CommonDomain.HelpManager.Common;
using ParametersManager.Valorizations.Model;
using ArchitectureLayer.Architecture;

namespace CommonDomain.HelpManager.Descriptors
{
    /// <summary>
    /// HelpAccessor class stores all HelpParameters of the device and HelpMenus from the model
    /// </summary>
    public class HelpAccessor
    {
        /// <summary>
        /// Help configurations
        /// </summary>
        private IHelpConfigurations iHelpConfigurations;

        /// <summary>
        /// Initialize the Help parameters.
        /// </summary>
        /// <param name="iModel">Pass the model</param>
        /// <param name="kernel">Pass the kernel</param>
        internal void InitializeHelpParameters(ParametersManager.Valorizations.Model.IModel iModel, IKernel kernel)
        {
            if (this.iHelpConfigurations == null)
            {
                this.iHelpConfigurations = new HelpConfigurations();
            }

            System.Collections.IEnumerator iConfigEnum = iModel.GetConfigurations().GetEnumerator();
            System.Collections.IEnumerator iParameterEnum = null;
            while (iConfigEnum.MoveNext())
            {
                IHelpParameters iHelpParams = new HelpParameters();

                iParameterEnum = ((ParametersManager.Valorizations.Configurations.IConfiguration)iConfigEnum.Current).GetParameters().GetEnumerator();
                while (iParameterEnum.MoveNext())
                {
                    IHelpAttributes iHelpAttributes = new HelpAttributes();
                    iHelpAttributes.HelpContext = ((ParametersManager.Valorizations.Parameters.IParameter)iParameterEnum.Current).GetAttribute(Constants._HELPCONTEXT_ATTRIBUTE_ID).AsString();
                    iHelpAttributes.NavigationType = Convert.ToUInt32(((ParametersManager.Valorizations.Parameters.IParameter)iParameterEnum.Current).GetAttribute(Constants._NAVIGATION_TYPE_ATTRIBUTE_ID).AsObject().ToString());

                    iHelpParams.HelpParamterCollection.Add(((ParametersManager.Valorizations.IElement)iParameterEnum.Current).Id, iHelpAttributes);
                }

                //Getting the customised help(for libraries wizard)
                try
                {
                    string relativePath = "data\\SystemDeviceModule\\SystemDevice\\CustomHelp.txt";
                    if (kernel.FilesManager.IsFileExistEx(relativePath))
                    {
                        string _filePath = Path.Combine(kernel.FilesManager.DataFolderAbsolutePath, relativePath);
                        LoadCustomHelpFile(kernel.FilesManager.BuildStreamReader(_filePath), iHelpParams);
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("HM::Error while reading custom help file. " + ex.Message);
                }

                this.iHelpConfigurations.HelpConfigCollection.Add(((ParametersManager.Valorizations.IElement)iConfigEnum.Current).Id, iHelpParams);
            }
        }

        /// <summary>
        /// Read the Custom help.
        /// </summary>
        /// <param name="reader">Reader of the custom help file</param>
        /// <param name="iWizParams">Pass the help parameters</param>
        private void LoadCustomHelpFile(StreamReader reader, IHelpParameters iWizParams)
        {
            string paramsInfoLine = string.Empty;
            while ((paramsInfoLine = reader.ReadLine()) != null)
            {
                if (string.IsNullOrEmpty(paramsInfoLine))
                {
                    continue;
                }
                string[] paramValues = paramsInfoLine.Split(new char[] { '|' }, StringSplitOptions.None);
                if (paramValues.Length == 3 && !string.IsNullOrEmpty(paramValues[0]) && !string.IsNullOrEmpty(paramValues[1]) && !string.IsNullOrEmpty(paramValues[2]))
                {
                    IHelpAttributes iHelpAttrs = new HelpAttributes { HelpContext = paramValues[1], NavigationType = GetNavigationType(paramValues[2]) };
                    if (!iWizParams.HelpParamterCollection.ContainsKey(paramValues[0]))
                    {
                        iWizParams.HelpParamterCollection.Add(paramValues[0], iHelpAttrs);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the navigation type.
        /// </summary>
        /// <param name="navigationType">Navigation type in string.</param>
        /// <returns>Navigation type in uint</returns>
        private uint GetNavigationType(string navigationType)
        {
            uint navType = Constants._NAVIGATION_TYPE_TOPICID;
            switch (navigationType)
            {
                case "TopicID":
                    navType = Constants._NAVIGATION_TYPE_TOPICID;
                    break;
                case "Topic":
                    navType = Constants._NAVIGATION_TYPE_TOPIC;
                    break;
                case "NamedDest":
                    navType = Constants._NAVIGATION_TYPE_NAMEDDEST;
                    break;
                case "PageNo":
                    navType = Constants._NAVIGATION_TYPE_PAGENO;
                    break;
                default:
                    break;
            }

            return navType;
        }

        /// <summary>
        /// Gets the help context.
        /// </summary>
        /// <param name="ownerId">Owner id</param>
        /// <param name="controlId">Control id</param>
        /// <param name="navigationType">Navigation type of the help context</param>
        /// <returns>Help context</returns>
        internal string GetHelpContext(string ownerId, string controlId, out uint navigationType)
        {
            navigationType = Constants._NAVIGATION_TYPE_TOPICID;
            //This handles the helpcontext called outside the profile model
            if (!this.iHelpConfigurations.HelpConfigCollection.ContainsKey(ownerId))
            {
                return null;
            }
            if (!this.iHelpConfigurations.HelpConfigCollection[ownerId].HelpParamterCollection.ContainsKey(controlId))
            {
                return null;
            }
            IHelpAttributes helpAttributes = this.iHelpConfigurations.HelpConfigCollection[ownerId].HelpParamterCollection[controlId];
            string helpContext = helpAttributes.HelpContext;
            navigationType = helpAttributes.NavigationType;

            return helpContext;
        }

        /// <summary>
        /// Gets the sub device id, which is the part of the control id before the first splitter.
        /// </summary>
        /// <param name="controlId">Control id</param>
        /// <returns>Sub device id</returns>
        public string GetSubDeviceId(string controlId)
        {
            string newCtrlId = controlId;
            string[] ids = controlId.Split(new string[] { Constants._HHID_SPLITTER }, StringSplitOptions.None);
            if (ids.Length != 0)
            {
                newCtrlId = ids[0];
            }
            return newCtrlId;
        }

        /// <summary>
        /// IHMEditor needs controlId to be suffixed with the language selected.
        /// This function will handle all those suffix.
        /// </summary>
        /// <param name="controlId">Control id</param>
        /// <param name="currentLanguage">Current language</param>
        /// <returns>Control id suffixed with the language</returns>
        public string ChangeSubDeviceIdByLanguage(string controlId, string currentLanguage)
        {
            string newCtrlId = controlId;
            string[] ids = controlId.Split(new string[] { Constants._HHID_SPLITTER }, StringSplitOptions.None);

            if (ids.Length == 3)
            {
                ids[2] = currentLanguage;
                newCtrlId = ids[0] + Constants._HHID_SPLITTER + ids[1] + Constants._HHID_SPLITTER + ids[2];
            }
            return newCtrlId;
        }

        /// <summary>
        /// Unload the Help parameters.
        /// </summary>
        internal void UnLoadHelpParameters()
        {
            this.iHelpConfigurations = null;
        }

        // Device node incluant les sous noeuds (Device)
        private Dictionary<string, IDeviceNode> DeviceNodeList = new Dictionary<string, IDeviceNode>();

        /// <summary>
        /// Initialize the Help Menu.
        /// </summary>
        /// <param name="MenuXmlBuffer">Pass the menu xml</param>
        internal void InitializeHelpMenu(string MenuXmlBuffer)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(MenuXmlBuffer);

            // parser tous les noeuds (device et sous device)
            XmlNodeList nodeDevice = xmlDoc.GetElementsByTagName(Constants._MENU_ELEMENT_DEVICE);
            // Does this device (device module) exist ?
            if (nodeDevice.Count == 0) return;

            // Does it have an Id ?
            if (nodeDevice.Item(0).Attributes[Constants._MENU_ELEMENT_ID] == null) return;

            IDeviceNode deviceNode = new DeviceNode();
            deviceNode.ID = nodeDevice.Item(0).Attributes[Constants._MENU_ELEMENT_ID].Value;

            // Go through all its nodes
            foreach (XmlNode node in nodeDevice.Item(0).ChildNodes)
            {
                // Found a Localized information in this device (the node itself)
                if (node.Name == Constants._MENU_ELEMENT_LOCALIZEDINFO)
                {
                    LocalizedInfo localizedInfo = new LocalizedInfo();

                    localizedInfo.DisplayName = node.Attributes[Constants._MENU_ELEMENT_DISPLAYNAME].Value;
                    localizedInfo.MimeType = node.Attributes[Constants._MENU_ELEMENT_MIMETYPE].Value;

                    localizedInfo.Path = node.Attributes[Constants._MENU_ELEMENT_PATH].Value;
                    localizedInfo.LanguageCode = node.Attributes[Constants._MENU_ELEMENT_LANGUAGECODE].Value;

                    // Add it to the device node collection (...ListInformations)
                    deviceNode.LanguageCollection.Add(node.Attributes[Constants._MENU_ELEMENT_LANGUAGECODE].Value.ToLower(), localizedInfo);
                }
                else if (node.Name == Constants._MENU_ELEMENT_DEVICE)
                {
                    IDeviceNode subDeviceNode = new DeviceNode();
                    subDeviceNode.ID = node.Attributes[Constants._MENU_ELEMENT_ID].Value;

                    foreach (XmlNode node2 in node.ChildNodes)
                    {
                        if (node2.Name == Constants._MENU_ELEMENT_LOCALIZEDINFO)
                        {
                            LocalizedInfo localizedInfo = new LocalizedInfo();
                            localizedInfo.DisplayName = node2.Attributes[Constants._MENU_ELEMENT_DISPLAYNAME].Value;
                            localizedInfo.MimeType = node2.Attributes[Constants._MENU_ELEMENT_MIMETYPE].Value;
                            localizedInfo.Path = node2.Attributes[Constants._MENU_ELEMENT_PATH].Value;
                            localizedInfo.LanguageCode = node2.Attributes[Constants._MENU_ELEMENT_LANGUAGECODE].Value;
                            // Add it to the sub device node collection (...ListInformations)
                            subDeviceNode.LanguageCollection.Add(node2.Attributes[Constants._MENU_ELEMENT_LANGUAGECODE].Value.ToLower(), localizedInfo);
                        }
                    }
                    deviceNode.SubDeviceNodeList.Add(subDeviceNode.ID, subDeviceNode);
                }
            }

            if(DeviceNodeList == null)
                DeviceNodeList = new Dictionary<string, IDeviceNode>();

            // Device node incluant les sous noeuds (Device)
            DeviceNodeList.Add(deviceNode.ID, deviceNode);
        }

        internal ILocalizedInfo GetDeviceHelpPath(string DeviceId, string currentLanguage)
        {
            return DeviceNodeList[DeviceId].LanguageCollection[currentLanguage];
        }

        internal ILocalizedInfo GetSubDeviceHelpPath(string deviceID, string subDeviceID, string currentLanguage)
        {
            ILocalizedInfo returnValue = null;

            if (!String.IsNullOrEmpty(subDeviceID))
            {
                IDeviceNode device = DeviceNodeList[deviceID];

                if (device.SubDeviceNodeList.ContainsKey(subDeviceID))
                {
                    // if child exists with helpcontext id, return that
                    IDeviceNode subDevice = device.SubDeviceNodeList[subDeviceID];
                    if (subDevice.LanguageCollection.ContainsKey(currentLanguage))
                    {
                        returnValue = subDevice.LanguageCollection[currentLanguage];
                    }
                }
            }
            return returnValue;
        }
    }

   
}
