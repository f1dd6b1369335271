using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.DialogBox;
using Syncfusion.Windows.Forms.Tools;

namespace GUILibrary.Dialogs
{
    /// <summary>
    ///     Parameter selection dialog
    /// </summary>
    public partial class PSParameterSelectionDialogExtended : PSDialogBoxGeneric
    {
        #region Fields & Constructor

        /// <summary>
        ///     Is Search By Address
        /// </summary>
        protected bool SearchByAddress;

        /// <summary>
        ///     Parameter found by address search
        /// </summary>
        protected string Addressparameter = "";

        /// <summary>
        ///     Selected Node
        /// </summary>
        private readonly Color _selectedNodeColor = SystemColors.GrayText;

        /// <summary>
        ///     Last Searched Item
        /// </summary>
        private string _lastSearchedItem;

        /// <summary>
        ///     Search Items
        /// </summary>
        private List<TreeNodeAdv> _searchItems;

        /// <summary>
        ///     Last Searched Item Index
        /// </summary>
        private int _lastSearchedItemIndex;

        /// <summary>
        ///     Supported Parameters by the device
        /// </summary>
        private IList<string> _supportedParameters;

        /// <summary>
        ///     Existing Parameters at the time of invoking the parameter selection dialog
        /// </summary>
        private IList<string> _currentParameters;

        /// <summary>
        ///     Is duplicate allowed
        /// </summary>
        private bool _isDuplicateAllowed;

        /// <summary>
        ///     Max number of parameters selected
        /// </summary>
        private int _maxSelectedParameter;

        /// <summary>
        /// Custom Selection
        /// </summary>
        private bool _isCustomSelectionAllowed = true;

        /// <summary>
        ///     Initializes a new instance of the ParameterSelectionDialog form
        /// </summary>
        public PSParameterSelectionDialogExtended()
        {
            InitializeComponent();
        }

        #endregion

        #region Overrides

        /// <summary>
        ///     Set data to be displayed in dialog box
        /// </summary>
        /// <param name="userData">object[] containing data to be set </param>
        public override void SetUserData(params object[] userData)
        {
            base.SetUserData(userData);
            if ((userData != null) && (userData.Length > 4))
            {
                _supportedParameters = userData[0] as List<string>;
                _currentParameters = userData[1] as List<string>;

                // Check if passed selection mode is valid or not
                if (userData[2] != null)
                {
                    string border = userData[2] as string;
                    if (string.Equals(border, TreeSelectionMode.MultiSelectAll.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        treeView.SelectionMode = TreeSelectionMode.MultiSelectAll;
                    }
                    else if (string.Equals(border, TreeSelectionMode.MultiSelectSameLevel.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        treeView.SelectionMode = TreeSelectionMode.MultiSelectSameLevel;
                    }
                    else
                    {
                        treeView.SelectionMode = TreeSelectionMode.Single;
                    }
                }

                // Is duplicate allowed
                if ((userData[3] != null)&& (userData[3] is bool))
                {
                    _isDuplicateAllowed = (bool)userData[3];
                }

                // Allowed number of parameters to be selected                
                short tempMaxcount;
                if ((userData[4] != null) && (Int16.TryParse(userData[4].ToString(), out tempMaxcount)))
                {
                    _isCustomSelectionAllowed = true;
                    _maxSelectedParameter = tempMaxcount;
                }
                else
                {
                    _isCustomSelectionAllowed = false;
                }

                PopulateTreeViewNodes();

                IList<string> supportedParams = _supportedParameters;
                IList<string> currentParams = _currentParameters;

                if ((currentParams != null) && (supportedParams != null) && currentParams.Count == supportedParams.Count)
                {
                    btnAdd.Enabled = false;
                }

                //PS heading
                if ((userData.Length > 5) && (userData[5] != null) && (userData[5] is string))
                {
                    labelHeading.Text = userData[5].ToString();
                }
            }
        }

        #endregion

        #region Local Methods

        /// <summary>
        /// Populate tree view
        /// </summary>
        private void PopulateTreeViewNodes()
        {
            if ((_supportedParameters != null) && (_currentParameters != null))
            {
                foreach (var item in _supportedParameters)
                {
                    var node = new TreeNodeAdv(item);
                    treeView.Nodes.Add(node);
                    var supportedParams = _currentParameters;
                    // Display the already used parameter in diffrent color
                    if (supportedParams.Contains(item) && !_isDuplicateAllowed)
                    {
                        node.TextColor = _selectedNodeColor;
                    }
                }

                if (treeView.Nodes.Count > 0)
                {
                    treeView.SelectedNode = treeView.Nodes[0];
                }
            }
        }

        /// <summary>
        ///     Searches the tree for matching string
        /// </summary>
        private void SearchTree()
        {
            if ((treeView.Nodes.Count > 0 && !string.IsNullOrEmpty(txtSearchBox.Text)))
            {
                if (string.IsNullOrEmpty(_lastSearchedItem) || !string.Equals(txtSearchBox.Text, _lastSearchedItem))
                {
                    if (_searchItems == null)
                    {
                        _searchItems = new List<TreeNodeAdv>(treeView.Nodes.Count);
                    }
                    else
                    {
                        _searchItems.Clear();
                    }

                    string searchString = txtSearchBox.Text.ToUpperInvariant();
                    foreach (TreeNodeAdv node in treeView.Nodes)
                    {
                        if (node.Text.ToUpperInvariant().Contains(searchString))
                        {
                            _searchItems.Add(node);
                        }
                    }

                    //----- Only if valid search results found, select them  
                    if (_searchItems.Count > 0)
                    {
                        
                            treeView.SelectedNode = _searchItems[0];
                            treeView.ActiveNode = _searchItems [0];
                            treeView.ActiveNode.TreeView.EnsureVisible(treeView.ActiveNode);
                            _lastSearchedItemIndex++;
                            txtSearchBox.ForeColor = Color.Black;
                    }
                    else
                    {
                        txtSearchBox.ForeColor = Color.Red;
                    }

                    //----- storing last searched item
                    _lastSearchedItem = txtSearchBox.Text;
                }
                else
                {
                    if (_searchItems.Count > 0 && _lastSearchedItemIndex < _searchItems.Count)
                    {
                            treeView.SelectedNode = _searchItems[_lastSearchedItemIndex];
                            treeView.ActiveNode = _searchItems[_lastSearchedItemIndex];
                            treeView.ActiveNode.TreeView.EnsureVisible(treeView.ActiveNode);
                            _lastSearchedItemIndex++;
                    }
                    else
                    {
                        //----- resetting last searched item
                        _lastSearchedItemIndex = 0;
                    }
                }


                if (_searchItems != null && _lastSearchedItemIndex == _searchItems.Count)
                {
                    _lastSearchedItemIndex = 0;
                }
            }
        }

        /// <summary>
        /// Validate
        /// </summary>
        private void ValidateDialog()
        {
            var selectedParameters = new List<string>(treeView.SelectedNodes.Count);
            if (SearchByAddress)
            {
                selectedParameters.Add(Addressparameter);
            }
            else
            {
                foreach (TreeNodeAdv selectedNode in treeView.SelectedNodes)
                {
                    var parameter = selectedNode.Text.Split(':')[0].Trim();
                    selectedParameters.Add(parameter);
                }
            }

           Result[0] = new object[] { selectedParameters, "OK" };

        }

        /// <summary>
        /// Cancel
        /// </summary>
        private void CancelDialog()
        {
            Result[0] = new object[] {"Cancel"};
        }

        #endregion

        #region Events

        #region Parameter Selection UI

        private void OnAddCancelButtonClick(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button == btnAdd)
            {
                ValidateDialog();
            }
            else if (button == btnCancel)
            {
                CancelDialog();
            }

            CloseDialogBox();
        }

        /// <summary>
        ///     Find next button clciked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnFindNextButtonClick(object sender, EventArgs e)
        {
            SearchParam();
        }

        /// <summary>
        /// Handles search by address and search by parameters
        /// </summary>
        private void SearchParam()
        {
            ushort address;

            if (ushort.TryParse(txtSearchBox.Text, out address))
            {

                string[] splitString = OnAddressSearch(address);
                bool result;
                if (splitString.Length == 3 && bool.TryParse(splitString[0], out result))
                {
                    labelAddParam.Text = $"{splitString[1]} : {splitString[2]}";
                    labelAddParam.ForeColor = result ? Color.Blue : Color.Red;
                    addressPanel.Visible = true;
                    flowLayoutPanelParent.Controls.SetChildIndex(searchPanel, 0);
                    flowLayoutPanelParent.Controls.SetChildIndex(addressPanel, 1);
                    flowLayoutPanelParent.Controls.SetChildIndex(treeView, 2);
                }
            }
            else
            {
                SearchTree();
                SearchByAddress = false;
            }
        }

        /// <summary>
        /// Enter is press in in search box
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Key event arguments</param>
        private void OnSearchBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                SearchParam();
            }
        }

        #endregion

        #region TreeView Control

        /// <summary>
        /// Before Selection of node
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="args">Node selection events</param>
        private void OnTreeViewBeforeSelect(object sender, TreeViewAdvCancelableSelectionEventArgs args)
        {
            foreach (TreeNodeAdv selectedNode in args.SelectedNodes)
            {
                if (selectedNode.HasChildren || selectedNode.TextColor == _selectedNodeColor)
                {
                    args.Cancel = true;
                }
            }
        }

        /// <summary>
        /// After selection of work item in tree view
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Key Event arguments</param>
        private void OnTreeViewAfterSelect(object sender, EventArgs e)
        {
            if (treeView.SelectedNodes.Count > 0 && treeView.SelectedNode.TextColor != _selectedNodeColor)  
            {
                if (!_isCustomSelectionAllowed)
                {
                    btnAdd.Enabled = true;
                }
                else if (treeView.SelectedNodes.Count <= _maxSelectedParameter)
                {
                    btnAdd.Enabled = true;
                }
                else
                {
                    btnAdd.Enabled = false;
                }
            }
            else
            {
                btnAdd.Enabled = false;
            }

        }

        /// <summary>
        /// Node Double click
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnTreeViewDoubleClick(object sender, EventArgs e)
        {
            SearchByAddress = false;
            ValidateDialog();
            CloseDialogBox();
        }

        #endregion

        #endregion

        /// <summary>
        /// Virtual Method for Search By Address
        /// </summary>
        /// <param name="address">Address to be searched </param>
        /// <returns>Array of string with 1. searchresult, 2. Parameter name, 3. Parameter value</returns>
        public virtual string[] OnAddressSearch(ushort address)
        {
            return new[] {"false", "Not a Valid Parameter"};
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            SearchByAddress = false;
            addressPanel.Visible = false;
        }
    }
}
