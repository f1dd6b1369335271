using System;

namespace GUILibraryInterfaces.BaseClassContainer
{
    /// <summary>
    /// A place in a panel where the HMI manager loads another panel, named by PSReferencedPanelId
    /// </summary>
    public class ReferencedPanelContainer : PanelContainer
    {
        public class PanelIdentifier
        {
            public string identifierPanel;
        }

        public ReferencedPanelContainer()
        {
            PSReferencedPanelId = new PanelIdentifier();
        }

        public PanelIdentifier PSReferencedPanelId { get; private set; }

        public string UIOwnerName { get; set; }

        public Type PropertyObjectType { get; set; }

        /// <summary>
        /// The panel loaded in this container, if any
        /// </summary>
        public PanelContainer ReferencedPanel
        {
            get { return HasChild() ? Controls[0] as PanelContainer : null; }
        }

        public bool HasChild()
        {
            return Controls.Count > 0;
        }

        /// <summary>
        /// Builds the layout of the panel loaded in this container, if any
        /// </summary>
        public override void BuildLayout(string context)
        {
            if (ReferencedPanel != null)
                ReferencedPanel.BuildLayout(context);
        }

        /// <summary>
        /// Destroys the layout of the panel loaded in this container, if any
        /// </summary>
        public override void DestroyLayout()
        {
            if (ReferencedPanel != null)
                ReferencedPanel.DestroyLayout();
        }
    }
}
