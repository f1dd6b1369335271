/*
 * Builds a settings view that creates one parameter control for each entry the presenter returns
 * for the group, places them by hand at fixed offsets inside panel, and sizes the view to fit.
 * BuildLayout clears and recreates the controls before the base layout runs, and DestroyLayout and
 * Unload clear them before their base calls. Both setters recompute Enabled from AllowModification
 * and testModeActive. When called from another thread, they first re-enter themselves on the UI
 * thread.
 */
#region Using Directive
using System;
using System.Windows.Forms;


using GUILibraryInterfaces.Common.PropertyModel;

using KernelInterfaces;
using DtmCommonPanels.Common;
using DtmCommonShared.Common;
#endregion

namespace DtmCommonPanels.Settings
{
    public partial class SettingsGroupInfoView : DtmCommonPanel
    {
        #region public Methods

        /// <summary>
        /// Create Instance Of <see cref="SettingsGroupInfoView" />
        /// </summary>
        public SettingsGroupInfoView()
        {
            InitializeComponent();
        }

        #region BuildLayout

        /// <summary>
        /// Building of layout
        /// </summary>
        public override void BuildLayout(string context)
        {
            // The flag is set first, so it is already in place when base.BuildLayout runs.
            isTooltipNeeded = true;
            // Controls are rebuilt before the base call, so each build starts from the presenter's
            // current parameter list rather than from earlier children.
            InitializeParameterControls();
            base.BuildLayout(context);
        }

        /// <summary>
        /// Destroys the controls when layout is destroyed.
        /// </summary>
        public override void DestroyLayout()
        {
            // Children are removed before the base teardown, and a later BuildLayout recreates
            // them from scratch.
            panel.Controls.Clear();
            base.DestroyLayout();
        }

        /// <summary>
        /// Unload of custom group info view
        /// </summary>
        public override void Unload()
        {
            panel.Controls.Clear();
            base.Unload();
        }

        #endregion

        #region Set Values
        /// <summary>
        /// Method used to set the allowing modification state for this group info.
        /// </summary>
        /// <param name="allowModification"></param>
        public override void SetAllowModificationValue(bool allowModification)
        {

            // From a non-UI thread the call is passed to the UI thread with Invoke, which blocks
            // until the re-entered call finishes; the return keeps the body from also running on
            // the calling thread.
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
            // The view is enabled only while modification is allowed and test mode is off, so
            // allowing modification during test mode still leaves it disabled.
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
            // This uses the same rule as the other setter, so whichever value changes last,
            // Enabled reflects both.
            Enabled = (AllowModification && !testModeActive);
        }
        #endregion
        #endregion

        #region Private methods
        /// <summary>
        /// Method used to initialize the controls according parameterDetail's Info inside the settingsInfo
        /// </summary>
        private void InitializeParameterControls()
        {
            panel.Controls.Clear();
            // The as-cast gives null when the presenter returns anything other than an
            // IList<ParameterControlInfo>; no controls are added and the view height stays at the
            // starting 15.
            var infoList = hmiPresenter.GetInfo("GetParameterListForGroup") as System.Collections.Generic.IList<ParameterControlInfo>;
            int count = 0;
            int leftMargin = 70;
            int topMargin = 15;
            if (infoList != null)
            {
                foreach (var info in infoList)
                {
                    // Incremented before use, so names run dtmParameterUserControl1,
                    // dtmParameterUserControl2 and so on.
                    count++;

                    DtmParameterUserControl userControl = new DtmParameterUserControl()
                    {
                        Name = "dtmParameterUserControl" + count,
                        LinkedParameterName = info.ParameterCode,
                        LinkParameterType = LinkParameterType.Single,
                        LinkedParameterFullPath = info.FullPath,
                        ValueControlType = info.ValueControlType,
                        MaxValue = info.MaxValue,
                        Size = new System.Drawing.Size(550, 32),
                        LabelWidth = 290, // 270 + 20
                        HideModifySymbol = false,
                        ValueControlWidth = 200,
                        Location = new System.Drawing.Point(leftMargin, topMargin),
                        Visible = info.ValueControlVisible,
                        CreatedDynamically = true
                    };
                    // Each control is placed 3 pixels below the previous one, hidden ones
                    // included; with the 32 pixel height from Size, rows start at 15, 50 and 85.
                    topMargin = topMargin + userControl.Height + 3;
                    panel.Controls.Add(userControl);
                }
            }
            // The view height ends where a next row would start: three controls give 15 + 3 × 35 =
            // 120.
            Height = topMargin;
        }
        #endregion
    }
}
