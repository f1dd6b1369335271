namespace HMIDeviceLibrary.IdentifyPanel
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using GUILibraryInterfaces.DialogBox;
    using UIMessagesLibrary.UISpecificMessages;
    using KernelInterfaces.Techno;
    using GUILibrary.Controls.Syncfusion;
    using GUILibrary.Controls.WindowsForms;
    using GUILibraryInterfaces.UIPresenter;
    using HMIDeviceLibrary.Properties;
    using System.Drawing;
    using System.IO;
    using GUILibraryInterfaces.BaseClassContainer;

    /// <summary>
    /// Class which defines the IdentifyInformationPanel.
    /// This Panel is used to display the identification information
    /// of the Selected Device
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public partial class IdentifyInformationPanel : PSDialogBoxStandard
    {
        private IdentifyHMIPresenter identifyHMIPresenter;

        /// <summary>
        /// Construct a IdentifyInformationPanel.
        /// </summary>
        public IdentifyInformationPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Change the text when the button is clicked
        /// </summary>
        /// <param name="sender">button</param>
        /// <param name="e">click event info</param>
        protected void OnUpdateIndentifyButton_MouseDown(object sender, MouseEventArgs e)
        {
            this.updateIndentifyButton.Text = Resources.UpdateIdentifyButtonInProgress;
        }

        /// <summary>
        /// Change the text when the button is clicked
        /// </summary>
        /// <param name="sender">button</param>
        /// <param name="e">click event info</param>
        protected void OnUpdateIndentifyButton_Click(object sender, EventArgs e)
        {
            this.updateIndentifyButton.Text = Resources.UpdateIdentifyButton;
        }


        #region IUIPanel implementation

        /// <summary>
        ///  Allow to:
        ///  - Create the content referenced by MenuContext.Identify
        ///  This method is typically called after Activation step of the plugin.
        /// </summary>
        /// <param name="context"></param>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            referencedPanelContainer.BuildLayout("");
            if (referencedPanelContainer.HasChildren)
            {
                referencedPanelContainer.Controls[0].AutoSize = true;
            }

            referencedPanelContainer1.BuildLayout("");
            if (referencedPanelContainer1.HasChildren)
            {
                referencedPanelContainer1.Controls[0].AutoSize = true;
            }
        }

        /// <summary>
        ///  Allow to:
        ///  - Destroy the content of the referenced panel containers
        /// </summary>
        public override void DestroyLayout()
        {
            referencedPanelContainer.DestroyLayout();
            referencedPanelContainer1.DestroyLayout();
            base.DestroyLayout();

            base.DestroyLayout();
        }

        #endregion
        
        #region HMIPanel implementation
        /// <summary>
        /// Build the presenter for HMIPanel.
        /// </summary>
        /// <param name="id">Id of the presenter</param>
        /// <returns>The presenter for HMIPanel</returns>
        public override GUILibraryInterfaces.UIPresenter.HMIPresenter CreateHMIPresenter(string id)
        {
            this.hmiPresenter = new IdentifyHMIPresenter(id, this);
            this.identifyHMIPresenter = this.hmiPresenter as IdentifyHMIPresenter;
            return this.identifyHMIPresenter;
        }

        /// <summary>
        /// Set new Values of Infos
        /// </summary>
        /// <param name="infoId">Id of the Info that we want to modify,
        /// must be the same than infoId of UpdateInfoRqst</param>
        /// <param name="newValue">The new value of the Info</param>
        public void SetInfo(string infoId, object newValue)
        {
            switch (infoId)
            {
                case "DeviceBitmap":
                    if (newValue != null && !string.IsNullOrEmpty(newValue.ToString()))
                    {
                        var image = this.ImageFromFile(newValue.ToString());

                        if (deviceBitmap.InvokeRequired)
                        {
                            deviceBitmap.BeginInvoke(new MethodInvoker(delegate
                            {
                                                                           deviceBitmap.Image = image;
                                                                       }));
                        }
                        else
                        {
                            deviceBitmap.Image = image;
                        }
                    }

                    break;

                case "Product_Range_Bitmap":
                    if (newValue != null && !string.IsNullOrEmpty(newValue.ToString()))
                    {
                        var image = this.ImageFromFile(newValue.ToString());

                        if (deviceBitmap.InvokeRequired)
                        {
                            deviceBitmap2.BeginInvoke(new MethodInvoker(delegate
                            {
                                                                            deviceBitmap2.Image = image;
                                                                        }));
                        }
                        else
                        {
                            deviceBitmap2.Image = image;
                        }
                    }

                    break;

                case "Product_Range_Name":

                    this.lblDTMRange.Text = newValue != null ? newValue.ToString() : string.Empty;

                    break;

            }
        }
        #endregion
/// <summary>
/// This function is used to load an image from the full path and filename
/// </summary>
/// <param name="filename">Full path and filename</param>
/// <returns>Image class</returns>
        private Image ImageFromFile(string filename)
        {
            Image temp = null;
            if (File.Exists(filename))
            {
                temp = Image.FromFile(filename);
                
            }
            return temp;
            
        }
    }
}
