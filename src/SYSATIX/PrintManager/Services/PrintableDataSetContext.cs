using System.Collections.Generic;

namespace SYSATIX.PrintManager.Services
{
    /// <summary>
    /// A context of the print manager: the root printable data sets it holds.
    /// </summary>
    public class PrintableDataSetContext
    {
        private readonly List<PrintableDataSet> rootPrintableDataSetList = new List<PrintableDataSet>();

        public IList<PrintableDataSet> RootPrintableDataSetList
        {
            get { return this.rootPrintableDataSetList; }
        }
    }
}
