using System.Collections.Generic;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonShared;

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// The event log of an avatar (business presenter EventLogsPresenter): the device's events the presenter reads
    /// (GET_EVENT_LOGS), whether the device lets them be read, and their export to a CSV file.
    /// </summary>
    public class EventLogPanel : DtmCommonPanel
    {
        private readonly DataGridView eventLogs;
        private readonly Label downloadNotAllowed;

        public EventLogPanel()
        {
            eventLogs = new DataGridView
            {
                Name = "eventLogs",
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            eventLogs.Columns.Add("DateTimeInfo", "Date");
            eventLogs.Columns.Add("AvatarNameOrSafeGroup", "Avatar");
            eventLogs.Columns.Add("DeviceNameTag", "Device");
            eventLogs.Columns.Add("EventName", "Event");
            eventLogs.Columns.Add("Description", "Description");

            downloadNotAllowed = new Label { Name = "downloadNotAllowed", Text = "The device does not allow its event log to be read.", AutoSize = true, Visible = false };
            var refresh = new Button { Name = "refresh", Text = "Refresh", AutoSize = true };
            refresh.Click += (sender, e) => LoadEventLogs();
            var export = new Button { Name = "export", Text = "Export to CSV", AutoSize = true };
            export.Click += (sender, e) => hmiPresenter.SendPerformActionRequest("ExportToCSV", null);
            var commands = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            commands.Controls.Add(refresh);
            commands.Controls.Add(export);
            commands.Controls.Add(downloadNotAllowed);

            Controls.Add(eventLogs);
            Controls.Add(commands);
            Size = new System.Drawing.Size(620, 400);
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            LoadEventLogs();
        }

        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetInfo(infoId, newValue)));
                return;
            }

            if ("DataLogDownloadAllowed".Equals(infoId) && newValue is bool)
                downloadNotAllowed.Visible = !(bool)newValue;
        }

        private void LoadEventLogs()
        {
            eventLogs.Rows.Clear();
            var logs = hmiPresenter.SendPerformActionRequest("GET_EVENT_LOGS", null) as List<EventLog>;
            foreach (EventLog log in logs ?? new List<EventLog>())
                eventLogs.Rows.Add(log.DateTimeInfo, log.AvatarNameOrSafeGroup, log.DeviceNameTag, log.EventName, log.Description);
        }
    }
}
