/*
 * A read-only list dialog. The constructor builds a four-column details list that fills the
 * dialog. SetUserData refills that list from a List<ModifiedParametersInfo>, one row per
 * parameter. No Result is set here, since OK is the only button.
 */
namespace DtmCommonPanels.Dialogs
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using GUILibraryInterfaces.DataObjects.Common;
    using GUILibraryInterfaces.DialogBox;

    /// <summary>
    /// The project's modified parameters, which the device view's status bar shows (gui id "ModifiedParameterDialog", opened by
    /// 054 StatusBarBusinessPresenter with the parameters manager's list): each parameter's code, label, current and persisted
    /// values. OK closes it; its caller reads no answer.
    /// </summary>
    public class ModifiedParameterDialog : PSDialogBoxStandard
    {
        private readonly ListView modifiedParametersListView = new ListView();

        public ModifiedParameterDialog()
        {
            this.DialogBoxStyle = DialogBoxStyle.Ok;
            this.modifiedParametersListView.Name = "modifiedParametersListView";
            this.modifiedParametersListView.View = View.Details;
            this.modifiedParametersListView.FullRowSelect = true;
            this.modifiedParametersListView.Dock = DockStyle.Fill;
            this.modifiedParametersListView.Columns.Add("Code", 70);
            this.modifiedParametersListView.Columns.Add("Parameter", 190);
            this.modifiedParametersListView.Columns.Add("Current value", 100);
            this.modifiedParametersListView.Columns.Add("Persisted value", 100);
            this.Controls.Add(this.modifiedParametersListView);
            // Index 0 puts the list at the front of the z-order, so docking lays it out last. It
            // then fills only the space left by the base dialog's other docked controls.
            this.Controls.SetChildIndex(this.modifiedParametersListView, 0);
            this.Size = new Size(480, 300);
        }

        public override void SetUserData(params object[] userData)
        {
            // Cleared first, so a second call replaces the rows instead of appending to them. With
            // no usable data the list stays empty.
            this.modifiedParametersListView.Items.Clear();
            // Anything that is not a List<ModifiedParametersInfo>, such as an array of the same
            // items, is ignored.
            if (userData != null && userData.Length > 0 && userData[0] is List<ModifiedParametersInfo>)
            {
                foreach (ModifiedParametersInfo modified in (List<ModifiedParametersInfo>)userData[0])
                {
                    // The cell order must match the columns added in the constructor: code, long
                    // label, current value, persisted value.
                    this.modifiedParametersListView.Items.Add(new ListViewItem(
                        new[] { modified.Code, modified.LongLabel, modified.CurrentValue, modified.PersistedValue }));
                }
            }

            base.SetUserData(userData);
        }
    }
}
