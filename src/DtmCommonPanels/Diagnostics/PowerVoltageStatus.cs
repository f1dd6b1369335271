using System.Collections.Generic;
using System.Drawing;
using DtmCommonShared.Common;

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// The drive's power voltage status (016 PowerVoltageStatusPresenter): the parameters of its two voltage status groups,
    /// the voltage fluctuation status D648 with its reset
    /// </summary>
    public class PowerVoltageStatus : PowerVoltagePanel
    {
        public PowerVoltageStatus() : base(new Size(650, 110))
        {
        }

        public override void BuildLayout(string context)
        {
            var parameters = new List<ParameterControlInfo>();
            parameters.AddRange(hmiPresenter.GetInfo("GetVoltageStatusGroup1") as IEnumerable<ParameterControlInfo> ?? new List<ParameterControlInfo>());
            parameters.AddRange(hmiPresenter.GetInfo("GetVoltageStatusGroup2") as IEnumerable<ParameterControlInfo> ?? new List<ParameterControlInfo>());
            ShowParameters(parameters);
            base.BuildLayout(context);
        }

        protected override string GetResetAction(string parameterCode)
        {
            return "D648".Equals(parameterCode) ? "VoltageFluctuationStsRstCmd" : null;
        }
    }
}
