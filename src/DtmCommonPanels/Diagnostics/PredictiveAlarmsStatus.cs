using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DtmCommonPanels.Common;

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// Predictive alarm inputs of an avatar: the inputs in use are shown, the panel hides when no input is used
    /// </summary>
    public class PredictiveAlarmsStatus : DtmCommonPanel
    {
        private readonly FlowLayoutPanel inputsPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
        private readonly Dictionary<string, Label> inputs = new Dictionary<string, Label>();

        public PredictiveAlarmsStatus()
        {
            Controls.Add(inputsPanel);
            Size = new Size(270, 130);
        }

        public override void DestroyLayout()
        {
            inputsPanel.Controls.Clear();
            inputs.Clear();
            base.DestroyLayout();
        }

        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetInfo(infoId, newValue)));
                return;
            }

            if ("UPDATE_PREDICTIVE_ALARMS_INPUT".Equals(infoId))
            {
                var values = newValue as object[];
                Visible = values != null;
                if (values != null)
                {
                    // pairs of input name and whether the input is used
                    for (int i = 0; i + 1 < values.Length; i += 2)
                    {
                        string inputName = values[i] as string;
                        Label input;
                        if (!inputs.TryGetValue(inputName, out input))
                        {
                            input = new Label { AutoSize = true, Text = inputName };
                            inputs[inputName] = input;
                            inputsPanel.Controls.Add(input);
                        }

                        input.Visible = values[i + 1] is bool && (bool)values[i + 1];
                    }
                }
            }
        }
    }
}
