using System;

namespace GUILibraryInterfaces.DataObjects.Common
{
    /// <summary>
    /// Application of a style to a column, a group bar or a node area as the business side sends it to the HMI side.
    /// </summary>
    [Serializable]
    public class StyleApplicationSetting
    {
        public string ID { get; set; }

        public eStyleApplicationType Type { get; set; }

        public string StyleElementValue { get; set; }

        public StyleDefinitionSetting Style { get; set; }

        public string ColumnId { get; set; }

        public string GroupBarId { get; set; }

        public string NodeId { get; set; }

        public int AreaNumber { get; set; }
    }
}
