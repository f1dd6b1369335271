using System;
using GUILibraryInterfaces.DataObjects.Common;

namespace GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel
{
    /// <summary>
    /// Class containing GroupBar setting information
    /// </summary>
    [Serializable]
    public class GroupBarSettingInfo
    {
        #region Properties

        /// <summary>
        /// Gets or sets the group id
        /// </summary>
        public String GroupBarId { get; set; }

        /// <summary>
        /// Gets or sets the node type id
        /// </summary>
        public String NodeTypeId { get; set; }

        /// <summary>
        /// Get or sets the link attribute name
        /// </summary>
        public String LinkAttributeName { get; set; }

        /// <summary>
        /// Gets or sets the style element name
        /// </summary>
        public String StyleElementName { get; set; }

        /// <summary>
        /// Gets or sets the info element type
        /// </summary>
        public eElementType EElementType { get; set; }

        /// <summary>
        /// Gets or sets the collection of style infomartion for element value style dictionary
        /// </summary>
        public SerializableDictionary<string, StyleDefinitionSetting> ElementValueStyleInfoDictionary { get; set; }

        #endregion
    }
}
