using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DeviceView.ActionArea.Common;
using DeviceView.ActionArea.UI;
using DeviceView.ActionArea.UI.ActionControls;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;
using Xunit;

namespace DriveDtm.Tests.DeviceViewActionAreaUI
{
    /// <summary>
    /// The OK/Cancel/Apply strip of the action area (011) talks to the global actions business presenter (040) in
    /// the enum spellings 040 writes (OKAction, ENABLED, CHECKED...). The request handler is wired as the HMI
    /// manager wires it and answers as GlobalActionsBusinessPresenter does.
    /// </summary>
    public class GlobalActionControlTests
    {
        private const string PanelId = "GlobalActions";

        private static Button Find(Control panel, string name)
        {
            return (Button)panel.Controls.Find(name, true).Single();
        }

        private static GlobalActionsPresenter CreatePresenter(GlobalActionControl control, List<PerformActionRqst> actions, PerformActionRspExt actionAnswer)
        {
            var presenter = (GlobalActionsPresenter)control.CreateHMIPresenter(PanelId);
            presenter.SendSyncUIRequestHandler += (sender, requests) =>
            {
                var info = requests[0] as GetInfoRqst;
                if (info != null)
                {
                    object value = false;
                    if (info.InfoId == Constants.GetInitialStateOfActions)
                    {
                        // non-blocked mode, not editing: as GlobalActionsBusinessPresenter.GetInitialStateOfActions
                        value = new Dictionary<GlobalActions, GlobalActionsState>
                        {
                            { GlobalActions.ApplyAction, GlobalActionsState.ENABLED },
                            { GlobalActions.OKAction, GlobalActionsState.ENABLED | GlobalActionsState.CHECKED },
                            { GlobalActions.CancelAction, GlobalActionsState.ENABLED | GlobalActionsState.CHECKED },
                        };
                    }

                    return new UiResponseMessage[] { new GetInfoRsp(PanelId) { InfoId = info.InfoId, Value = value } };
                }

                actions.Add((PerformActionRqst)requests[0]);
                return new UiResponseMessage[] { actionAnswer };
            };
            return presenter;
        }

        [Fact]
        public void OkCancelApplyReachThePresenterAndItsStateComesBackOnTheButtons()
        {
            var actions = new List<PerformActionRqst>();
            using (var form = new Form())
            {
                var control = new GlobalActionControl();
                var presenter = CreatePresenter(control, actions, new PerformActionRspExt(PanelId) { Success = true });
                form.Controls.Add(control);
                control.BuildLayout("");
                form.Show();

                Assert.True(Find(control, "btnOK").Visible && Find(control, "btnOK").Enabled);
                Assert.True(Find(control, "btnApply").Visible);
                Assert.False(Find(control, "btnApply").Enabled);
                presenter.SetMessagesFromExternal(new UiEventMessage[] { new EventInfo(PanelId) { InfoId = Constants.SetApplyActionState, Value = true } });
                Assert.True(Find(control, "btnApply").Enabled);

                Find(control, "btnOK").PerformClick();
                Find(control, "btnCancel").PerformClick();
                Find(control, "btnApply").PerformClick();
            }

            Assert.All(actions, a => Assert.Equal(Constants.ExecuteGlobalAction, a.ActionId));
            Assert.Equal(new object[] { GlobalActions.OKAction, GlobalActions.CancelAction, GlobalActions.ApplyAction }, actions.Select(a => a.Arguments));
        }

        [Fact]
        public void RefusedActionReturnsTheReasonTheBusinessPresenterGave()
        {
            var control = new GlobalActionControl();
            var presenter = CreatePresenter(control, new List<PerformActionRqst>(), new PerformActionRspExt(PanelId) { Success = false, Result = "Motor running" });

            var result = presenter.ExecuteAction(GlobalActions.Cancel);

            Assert.Equal(new object[] { false, "Motor running" }, result);
        }
    }
}
