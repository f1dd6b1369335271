/*
 * A WinForms control that lists parameters managers on the left of a split view and shows a tree
 * of the selected manager's models on the right. LoadAllPM wraps each port in an IpmpListItem and
 * selects the first one, which raises SelectedIndexChanged and so runs ShowSelectedPM.
 * ReleaseAllPM calls ClearPM on each item and empties both views. The tree nests each model over
 * its root configurations, then their parameters, then one "key = value" leaf per attribute, with
 * sub-configurations nested recursively.
 */
namespace ModelViewerControl
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using ModelViewer;
    using ParametersManager.Architecture;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Configurations;
    using ParametersManager.Valorizations.Model;
    using ParametersManager.Valorizations.Parameters;

    /// <summary>
    /// The model viewer of the simulator tab: the list of the parameters managers (IpmpListItem) and, for the one
    /// selected, its models, configurations, parameters and attribute values.
    /// </summary>
    public class ModelViewerControl : UserControl
    {
        private readonly SplitContainer splitContainer;
        private readonly ListBox pmListBox;
        private readonly TreeView modelTreeView;

        public ModelViewerControl()
        {
            this.splitContainer = new SplitContainer();
            this.pmListBox = new ListBox();
            this.modelTreeView = new TreeView();
            this.splitContainer.Dock = DockStyle.Fill;
            this.pmListBox.Dock = DockStyle.Fill;
            this.modelTreeView.Dock = DockStyle.Fill;
            this.splitContainer.Panel1.Controls.Add(this.pmListBox);
            this.splitContainer.Panel2.Controls.Add(this.modelTreeView);
            this.Controls.Add(this.splitContainer);
            // The tree is rebuilt from scratch on each selection change, including the one
            // LoadAllPM sets.
            this.pmListBox.SelectedIndexChanged += (sender, e) => this.ShowSelectedPM();
        }

        /// <summary>
        /// The context is ignored; the call only drops any managers already loaded.
        /// </summary>
        public void Initialize(object context)
        {
            this.ReleaseAllPM();
        }

        public void LoadAllPM(List<IParametersManagerPort> parametersManagerPorts)
        {
            // Releasing first stops managers from an earlier load from piling up beside the new
            // ones.
            this.ReleaseAllPM();
            foreach (IParametersManagerPort parametersManagerPort in parametersManagerPorts)
            {
                this.pmListBox.Items.Add(new IpmpListItem(parametersManagerPort));
            }
            if (this.pmListBox.Items.Count > 0)
            {
                // Setting the index raises SelectedIndexChanged, which fills the tree for the
                // first manager; an empty port list leaves the tree empty.
                this.pmListBox.SelectedIndex = 0;
            }
        }

        public void ReleaseAllPM()
        {
            // Each item is released before the list drops its reference to it.
            foreach (IpmpListItem item in this.pmListBox.Items)
            {
                item.ClearPM();
            }
            this.pmListBox.Items.Clear();
            this.modelTreeView.Nodes.Clear();
        }

        private void ShowSelectedPM()
        {
            // BeginUpdate and EndUpdate suspend redrawing while the nodes are rebuilt.
            this.modelTreeView.BeginUpdate();
            this.modelTreeView.Nodes.Clear();
            IpmpListItem item = this.pmListBox.SelectedItem as IpmpListItem;
            // With no selection, or an item whose port is null, the tree stays cleared.
            if (item != null && item.ParametersManagerPort != null)
            {
                foreach (IModel model in item.ParametersManagerPort.GetModels())
                {
                    TreeNode modelNode = this.modelTreeView.Nodes.Add(model.Id);
                    foreach (IConfiguration configuration in model.GetRootConfigurations())
                    {
                        AddConfiguration(modelNode.Nodes, configuration);
                    }
                }
            }
            this.modelTreeView.EndUpdate();
        }

        private static void AddConfiguration(TreeNodeCollection nodes, IConfiguration configuration)
        {
            TreeNode configurationNode = nodes.Add(configuration.Id);
            foreach (IParameter parameter in configuration.GetParameters())
            {
                TreeNode parameterNode = configurationNode.Nodes.Add(parameter.Id);
                foreach (KeyValuePair<string, IExtendedAttribute> attribute in parameter.GetAttributes())
                {
                    // Each attribute becomes a leaf built from its key and AsString, such as "Min
                    // = 0".
                    parameterNode.Nodes.Add(attribute.Key + " = " + attribute.Value.AsString());
                }
            }
            // Recursion follows sub-configurations to any depth, with each level under its parent
            // configuration's node.
            foreach (IConfiguration subConfiguration in configuration.GetSubConfigurations())
            {
                AddConfiguration(configurationNode.Nodes, subConfiguration);
            }
        }
    }
}
