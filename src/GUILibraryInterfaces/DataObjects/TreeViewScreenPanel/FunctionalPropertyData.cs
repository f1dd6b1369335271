using ParametersManager.Architecture;

namespace GUILibraryInterfaces.DataObjects.TreeViewScreenPanel
{
    /// <summary>
    /// Functional configuration of a tree view screen panel for one device or device module: the parameters
    /// manager ports of its configuration and of its data source, and the panel configuration loaded from them.
    /// </summary>
    public class FunctionalPropertyData
    {
        public IParametersManagerPort ConfigurationPMPort { get; set; }

        public IParametersManagerPort DataSourcePMPort { get; set; }

        public TreeViewScreenPanelSetting TreeViewScreenPanelConfiguration { get; set; }
    }
}
