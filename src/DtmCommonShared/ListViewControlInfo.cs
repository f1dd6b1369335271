using System;

namespace DtmCommonShared
{
    /// <summary>
    /// Application module information class.
    /// </summary>
    [Serializable]
    public class ListViewControlInfo
    {
        /// <summary>
        /// Gets or sets a title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets a panel id.
        /// </summary>
        public string PanelId { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether /seleted or not.
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// Gets or sets a size.
        /// </summary>
        public ushort SizeH { get; set; }
    }

}
