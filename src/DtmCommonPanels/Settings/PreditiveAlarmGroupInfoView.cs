/*
 * Builds a vertical stack of parameter controls from the list the presenter returns for
 * "GetParameterListForGroup", and keeps their enabled state in step with the first control. The
 * first control acts as a selector. When its value equals the No_Trigger_Selected_Value resource,
 * the controls after it are disabled. The multi-line text control is disabled in that case too,
 * and also while online. The whole view is enabled only when modification is allowed and test mode
 * is off. Setter calls made off the UI thread are re-run on it.
 */
#region Using Directive
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared.Common;
using GUILibraryInterfaces.Common.PropertyModel;
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
#endregion

namespace DtmCommonPanels.Settings
{
    public partial class PreditiveAlarmGroupInfoView : DtmCommonPanel
    {
        #region Private Variables

        /// <summary>
        /// The last multi-line text control created by InitializeParameterControls, or null if none
        /// was created; updateMessageBoxState does nothing while it is null.
        /// </summary>
        Control messageBoxControl;

        #endregion

        #region public Methods

        /// <summary>
        /// Create Instance Of <see cref="PreditiveAlarmGroupInfoView" />
        /// </summary>
        public PreditiveAlarmGroupInfoView()
        {
            InitializeComponent();
        }

        #region BuildLayout

        /// <summary>
        /// Building of layout
        /// </summary>
        public override void BuildLayout(string context)
        {
            isTooltipNeeded = true;
            // Controls are created before the base layout runs, so the base sees the populated
            // panel.
            InitializeParameterControls();
            base.BuildLayout(context);
        }

        /// <summary>
        /// Destroys the controls when layout is destroyed.
        /// </summary>
        public override void DestroyLayout()
        {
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

        /// <summary>
        /// Handler used when synchronized state is changed.
        /// </summary>
        /// <param name="online">Synchronized state value.</param>
        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            updateMessageBoxState();
        }

        /// <summary>
        /// Method used to set the allowing modification state for this group info.
        /// </summary>
        /// <param name="allowModification"></param>
        public override void SetAllowModificationValue(bool allowModification)
        {

            // From a worker thread, the call is re-run synchronously on the UI thread and this
            // invocation returns, so the code below only ever runs on the UI thread.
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
            // Both conditions must hold; for example, AllowModification true with test mode active
            // gives false.
            Enabled = (AllowModification && !testModeActive);
            // Runs after the base call so the text control reflects the newly applied state.
            updateMessageBoxState();
        }

        #region Set Values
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
            Enabled = (AllowModification && !testModeActive);
        }

        /// <summary>
        /// Update the Information on UI
        /// </summary>
        /// <param name="infoId">Info ID</param>
        /// <param name="newValue">New Information</param>
        public override void SetInfo(string infoId, object newValue)
        {
            // The base runs before the thread check. BeginInvoke queues the re-entry without
            // waiting, unlike the synchronous Invoke used by the setters above.
            base.SetInfo(infoId, newValue);
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    SetInfo(infoId, newValue);
                }));
                return;
            }
        }
        #endregion
        
        #endregion

        #region Private methods

        private void updateMessageBoxState()
        {
            // Nothing happens when there is no text control or the panel has not been populated.
            if (messageBoxControl != null && panel.Controls.Count > 0)
            {
                DtmParameterUserControl dtmParameterUserControl = (panel.Controls[0] as DtmParameterUserControl);
                if (dtmParameterUserControl != null)
                {
                    // For example, selector at the no-trigger value gives disabled; any other
                    // value gives enabled only while offline.
                    messageBoxControl.Enabled = !dtmParameterUserControl.Value.Equals(Resources.No_Trigger_Selected_Value) && !isOnline;
                }
            }
        }
        public override void SetControlValue(ParameterControlInfo controlInfo)
        {
            base.SetControlValue(controlInfo);
            // Skipped before the window handle exists or when the value is null, but the message
            // box state is still refreshed below.
            if (IsHandleCreated && controlInfo != null && controlInfo.Value != null && panel.Controls.Count > 0)
            {
                var preAlarmSelection = (panel.Controls[0] as DtmParameterUserControl);

                // Starts at index 1 so the selector itself stays enabled. The loop does not run if
                // the first control is not a DtmParameterUserControl.
                for (int i = 1; i < panel.Controls.Count && preAlarmSelection != null; i++)
                {
                    var userControl = (panel.Controls[i] as DtmParameterUserControl);
                    if (userControl != null)
                    {
                        userControl.Enabled = !preAlarmSelection.Value.Equals(Resources.No_Trigger_Selected_Value);
                    }
                }
            }
            updateMessageBoxState();
        }
        /// <summary>
        /// Method used to initialize the controls according parameterDetail's Info inside the settingsInfo
        /// </summary>
        private void InitializeParameterControls()
        {
            // Clearing first keeps a repeated BuildLayout from adding duplicate controls.
            panel.Controls.Clear();
            var infoList = hmiPresenter.GetInfo("GetParameterListForGroup") as System.Collections.Generic.IList<ParameterControlInfo>;
            int count = 0;
            int leftMargin = 70;
            int topMargin = 15;
            if (infoList != null)
            {
                foreach (var info in infoList)
                {
                    count++;

                    // Height is 85 for a multi-line text box and 32 otherwise, and every control
                    // starts at the same left margin.
                    DtmParameterUserControl userControl = new DtmParameterUserControl
                    {
                        Name = "dtmParameterUserControl" + count,
                        LinkedParameterName = info.ParameterCode,
                        LinkParameterType = LinkParameterType.Single,
                        LinkedParameterFullPath = info.FullPath,
                        ValueControlType = info.ValueControlType,
                        MaxValue = info.MaxValue,
                        Size = new Size(550, info.ValueControlType == ValueControlType.MultiLineTextBox ? 85 : 32),
                        LabelWidth = 290, // 270 + 20
                        HideModifySymbol = false,
                        ValueControlWidth = 200,
                        Location = new System.Drawing.Point(leftMargin, topMargin),
                        Visible = info.ValueControlVisible,
                        CreatedDynamically = true,
                        ExcludeSpecialChars = info.ValueControlType == ValueControlType.MultiLineTextBox
                    };
                    if(info.ValueControlType == ValueControlType.MultiLineTextBox)
                    {
                        // Characters matched by this class are checked by the control's
                        // validation; the last multi-line control created becomes the message box
                        // control.
                        userControl.ValidateChars = new Regex(@"[\/\\%&<>'""*?|:$\-`~,#^+‘“]");
                        messageBoxControl = userControl;
                    }
                    // Each control is placed 3 pixels below the previous one. For example: 15,
                    // then after a 32-high control 50, then after an 85-high control 138.
                    topMargin = topMargin + userControl.Height + 3;
                    panel.Controls.Add(userControl);
                }
            }
            // The view's height ends at the running top offset, e.g. 138 for the two controls
            // above, or 15 when the list is null or empty.
            Height = topMargin;
        }

        #endregion
    }
}
