/*
 * Overrides the base print service's variable mapping for one device family. An FDT print document
 * variable gets a column name only when the printed element is a parameter list data source.
 */
using System;
using RENLAVO.SysDev;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Device;
using ParametersManager.Valorizations.Attributes;

namespace AladdinDeviceServicesV1.Print
{
    internal class NeraGetParameterTableToPrint : GetParameterTableToPrint
    {
        public NeraGetParameterTableToPrint(DeviceBrick serviceOwner)
            : base(serviceOwner)
        {
        }

        protected override string GetFdtDocumentVariableMapping(eFdtDocVariable fdtDocVariable)
        {
            string fdtDocVariableMapping = null;

            // StartsWith is a prefix test, so an element nested deeper under this group path also
            // matches. Any other path leaves the mapping null.
            if (m_elementToPrint.Path.StartsWith("MDL#DeviceParameters|GRP#ParametersListDataSources"))
            {
                if (fdtDocVariable == eFdtDocVariable.eName) fdtDocVariableMapping = "Code";
                else if (fdtDocVariable == eFdtDocVariable.eLongLabel) fdtDocVariableMapping = "LongLabel";
                else if (fdtDocVariable == eFdtDocVariable.eCurrentValue) fdtDocVariableMapping = "CurrentValue";
                else if (fdtDocVariable == eFdtDocVariable.eMinValue) fdtDocVariableMapping = "MinValue";
                else if (fdtDocVariable == eFdtDocVariable.eMaxValue) fdtDocVariableMapping = "MaxValue";
                else if (fdtDocVariable == eFdtDocVariable.eUnit) fdtDocVariableMapping = "Modified";
            }

            // Null means no mapping. Variables without a branch above also end here as null.
            return fdtDocVariableMapping;
        }
    }
}
