namespace DtmCommonPanels.Dialogs
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using AladdinSystemServices.Common;

    using GUILibraryInterfaces.DialogBox;

    /// <summary>
    /// The dialog box the parameters manager's services ask before an apply writes to the device online (gui id
    /// "ReconcileDialog"): it lists the modified parameters it is opened with (avatar, parameter, old and new values) and
    /// answers OK, or Cancel (also when it is closed otherwise), which leaves the device unwritten.
    /// </summary>
    public class ReconcileDialog : PSDialogBoxStandard
    {
        private readonly ListView modifiedParametersListView = new ListView();

        public ReconcileDialog()
        {
            this.modifiedParametersListView.Name = "modifiedParametersListView";
            this.modifiedParametersListView.View = View.Details;
            this.modifiedParametersListView.FullRowSelect = true;
            this.modifiedParametersListView.Dock = DockStyle.Fill;
            this.modifiedParametersListView.Columns.Add("Avatar", 120);
            this.modifiedParametersListView.Columns.Add("Parameter", 160);
            this.modifiedParametersListView.Columns.Add("Old value", 90);
            this.modifiedParametersListView.Columns.Add("New value", 90);
            this.Controls.Add(this.modifiedParametersListView);
            this.Controls.SetChildIndex(this.modifiedParametersListView, 0);
            this.Size = new Size(480, 300);
        }

        public override void SetUserData(params object[] userData)
        {
            this.Result[0] = DialogBoxResult.Cancel;
            this.modifiedParametersListView.Items.Clear();
            if (userData != null && userData.Length > 0 && userData[0] is List<ModifiedParameterInfo>)
            {
                foreach (ModifiedParameterInfo modified in (List<ModifiedParameterInfo>)userData[0])
                {
                    this.modifiedParametersListView.Items.Add(new ListViewItem(
                        new[] { modified.AvatarName, modified.ParameterName, modified.OldValue, modified.NewValue }));
                }
            }

            base.SetUserData(userData);
        }
    }
}
