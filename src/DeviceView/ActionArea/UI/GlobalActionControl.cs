/*
 * Shows OK, Cancel and Apply buttons whose initial state comes from, and whose clicks go to, a
 * GlobalActionsPresenter. BuildLayout reads flags through the presenter that CreateHMIPresenter
 * creates, so that call has to come first. A click disables the whole control, maps the button to
 * a GlobalActions value and sends it synchronously. Later enable changes arrive through
 * SetActionState, which may be called off the UI thread and reposts itself there.
 */
using System;
using System.Windows.Forms;
using DeviceView.ActionArea.UI.ActionControls;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.UIPresenter;
using DeviceView.ActionArea.Common;

namespace DeviceView.ActionArea.UI
{
    public partial class GlobalActionControl : FunctionalPanel
    {
        /// <summary>
        /// Null until CreateHMIPresenter runs; the same instance is reused afterwards.
        /// </summary>
        private GlobalActionsPresenter globalActionsPresenter;
        /// <summary>
        /// Holds the action most recently sent; each click overwrites it.
        /// </summary>
        private GlobalActions globalAction;

        public GlobalActionControl()
        {
            this.InitializeComponent();
        }

        public override HMIPresenter CreateHMIPresenter(string id)
        {
            // The first call creates the presenter with the given id. Later calls return that same
            // instance and ignore their id argument.
            return globalActionsPresenter ?? (globalActionsPresenter = new GlobalActionsPresenter(id, this));
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            // The GetInfo result is unboxed, so it must be a bool, and a null throws. When the
            // flag is set, OK takes Cancel's old position, then Cancel takes Apply's, while Apply
            // keeps its own. Swapping the two lines would give OK Apply's position.
            bool isPS3FDT = (bool)globalActionsPresenter.GetInfo("GetIsPS3FDT");
            if (isPS3FDT)
            {
                btnOK.Location = btnCancel.Location;
                btnCancel.Location = btnApply.Location;
            }

            // Each state is a flags value: the Value bit enables the button and the Visibility bit
            // shows it. For example, a state with only Visibility set gives a visible but disabled
            // button. Actions missing from the dictionary keep their designer settings.
            var initialStateOfActions = globalActionsPresenter.GetInitialStateOfActions();
            if (initialStateOfActions.ContainsKey(GlobalActions.Ok))
            {
                btnOK.Enabled = (initialStateOfActions[GlobalActions.Ok] & GlobalActionsState.Value) ==
                                GlobalActionsState.Value;
                btnOK.Visible = (initialStateOfActions[GlobalActions.Ok] & GlobalActionsState.Visibility) ==
                                GlobalActionsState.Visibility;
            }

            if (initialStateOfActions.ContainsKey(GlobalActions.Cancel))
            {
                btnCancel.Enabled = (initialStateOfActions[GlobalActions.Cancel] & GlobalActionsState.Value) ==
                                    GlobalActionsState.Value;
                btnCancel.Visible = (initialStateOfActions[GlobalActions.Cancel] & GlobalActionsState.Visibility) ==
                                    GlobalActionsState.Visibility;
            }

            if (initialStateOfActions.ContainsKey(GlobalActions.Apply))
            {
                btnApply.Enabled = (initialStateOfActions[GlobalActions.Apply] & GlobalActionsState.Value) ==
                                   GlobalActionsState.Value;
                btnApply.Visible = (initialStateOfActions[GlobalActions.Apply] & GlobalActionsState.Visibility) ==
                                   GlobalActionsState.Visibility;
            }
        }

        /// <summary>
        /// Disabling the whole control while the synchronous request runs keeps a second click from
        /// starting another request. The control is enabled again once the call returns.
        /// </summary>
        private void action_Click(object sender, EventArgs e)
        {
            // The cast holds because the designer wires this handler only to the three buttons.
            var clickedButton = (Button) sender;
            this.Enabled = false;
            if (clickedButton == btnOK)
            {
                ExecuteOKAction();
            }
            else if (clickedButton == btnCancel)
            {
                ExecuteCancelAction();
            }
            else if (clickedButton == btnApply)
            {
                ExecuteApplyAction();
            }
            this.Enabled = true;
        }

        private void ExecuteOKAction()
        {
            globalAction = GlobalActions.Ok;
            globalActionsPresenter.ExecuteAction(globalAction);
        }

        private void ExecuteCancelAction()
        {
            globalAction = GlobalActions.Cancel;
            globalActionsPresenter.ExecuteAction(globalAction);
        }

        private void ExecuteApplyAction()
        {
            globalAction = GlobalActions.Apply;
            globalActionsPresenter.ExecuteAction(globalAction);
        }

        /// <summary>
        /// When called off the UI thread, the method queues itself with BeginInvoke and returns at
        /// once, so the button changes later on the UI thread. newValue must be a boxed bool.
        /// Unknown IDs, the help ID among them, leave every button unchanged.
        /// </summary>
        internal void SetActionState(string infoId, object newValue)
        {
            if (InvokeRequired)
            {
                MethodInvoker d = () => SetActionState(infoId, newValue);
                BeginInvoke(d);
                return;
            }

            bool isEnabled = false;
            switch (infoId)
            {
                case "SetOkActionState":
                    isEnabled = (bool) newValue;
                    btnOK.Enabled = isEnabled;
                    break;
                case "SetCancelActionState":
                    isEnabled = (bool)newValue;
                    btnCancel.Enabled = isEnabled;
                    break;
                case "SetApplyActionState":
                    isEnabled = (bool)newValue;
                    btnApply.Enabled = isEnabled;
                    break;
            }
        }
    }
}
