/*
 * Builds a settings view that adds one parameter control for each entry the presenter returns for
 * the group to a FlowLayoutPanel, which positions them, and sets the view height from a per-row
 * sum. BuildLayout clears and recreates the controls before the base layout runs, while
 * DestroyLayout and Unload run their base calls first and then clear the children. Both setters
 * recompute Enabled from AllowModification and testModeActive. When called from another thread,
 * they first re-enter themselves on the UI thread.
 */
#region Using Directive

using System;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonShared.Common;
using GUILibraryInterfaces.Common.PropertyModel;
using KernelInterfaces;
#endregion

namespace DtmCommonPanels.Settings
{
    public partial class SettingsGroupInfoView2 : DtmCommonPanel
    {
        #region Public Methods

        /// <summary>
        /// Create Instance Of <see cref="SettingsGroupInfoView2" />
        /// </summary>
        public SettingsGroupInfoView2()
        {
            InitializeComponent();
        }

        #region BuildLayout

        /// <summary>
        /// Building of layout
        /// </summary>
        public override void BuildLayout(string context)
        {
            // The flag is set first, so it is already in place when base.BuildLayout runs after
            // the controls are rebuilt.
            isTooltipNeeded = true;
            InitializeParameterControls();
            base.BuildLayout(context);
        }

        /// <summary>
        /// Destroys the controls when layout is destroyed.
        /// </summary>
        public override void DestroyLayout()
        {
            // Here the base teardown runs before the children are removed, the reverse of the
            // order in SettingsGroupInfoView.
            base.DestroyLayout();
            flowLayoutPanel1.Controls.Clear();
        }

        /// <summary>
        /// Unload of custom group info view
        /// </summary>
        public override void Unload()
        {
            base.Unload();
            flowLayoutPanel1.Controls.Clear();
        }
        #endregion
        #region Set Values

        /// <summary>
        /// Method used to set the allowing modification state for this group info.
        /// </summary>
        /// <param name="allowModification"></param>
        public override void SetAllowModificationValue(bool allowModification)
        {
            // From a non-UI thread the call is passed to the UI thread with Invoke, which waits
            // for it; the return stops the body from also running on the calling thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                    {
                        SetAllowModificationValue(allowModification);
                    }
                ));
                return;
            }
            base.SetAllowModificationValue(allowModification);
            // Enabled stays true only while modification is allowed and test mode is off.
            Enabled = (AllowModification && !testModeActive);
        }

        /// <summary>
        /// Method used to set the test mode active for this group info.
        /// </summary>
        /// <param name="testModeValue"></param>
        public override void SetTestModeValue(bool testModeValue)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    SetTestModeValue(testModeValue);
                }
                ));
                return;
            }
            base.SetTestModeValue(testModeValue);
            // This uses the same rule as SetAllowModificationValue, so a change to either value
            // leaves Enabled consistent with both.
            Enabled = (AllowModification && !testModeActive);
        }

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Method used to initialize the controls according parameterDetail's Info inside the settingsInfo
        /// </summary>
        private void InitializeParameterControls()
        {
            flowLayoutPanel1.Controls.Clear();
            // A null or differently typed result from the presenter skips the loop, leaving no
            // controls and a view height of 25.
            var infoList = hmiPresenter.GetInfo("GetParameterListForGroup") as System.Collections.Generic.IList<ParameterControlInfo>;
            int count = 0;
            int accumulatedHeight = 0;
            if (infoList != null)
            {
                foreach (var info in infoList)
                {
                    count++;

                    // No Location is set, because the flow panel places the controls in the order
                    // they are added.
                    DtmParameterUserControl userControl = new DtmParameterUserControl
                    {
                        Name = "dtmParameterUserControl" + count,
                        LinkedParameterName = info.ParameterCode,
                        LinkParameterType = LinkParameterType.Single,
                        LinkedParameterFullPath = info.FullPath,
                        ValueControlType= info.ValueControlType,
                        MaxValue=info.MaxValue,
                        Size = new System.Drawing.Size(550, 32),
                        LabelWidth = 290, // 270 + 20
                        HideModifySymbol = false,
                        ValueControlWidth = 200,
                        Visible = info.ValueControlVisible,
                        CreatedDynamically = true
                    };

                    // Each control adds its height plus 5, whether or not it is visible; with the
                    // 32 pixel height from Size, that is 37 per row.
                    accumulatedHeight += userControl.Height + 5;
                    flowLayoutPanel1.Controls.Add(userControl);
                }
            }
            // 25 pixels are added on top of the rows: three controls give 3 × 37 + 25 = 136.
            Height = accumulatedHeight + 25;
        }
       
     #endregion
    }
}
