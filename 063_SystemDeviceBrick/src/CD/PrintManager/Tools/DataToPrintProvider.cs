using System.Collections.Generic;

namespace CD.PrintManager.Tools
{
    /// <summary>
    /// The functions a device gives the print manager to build its data to print, by data source id ("Topology", …).
    /// </summary>
    public class DataToPrintProvider
    {
        public delegate string GetDataToPrintFunction(string title, string dataSourceId, string representationId, Dictionary<string, string> filters);

        private readonly Dictionary<string, GetDataToPrintFunction> providers = new Dictionary<string, GetDataToPrintFunction>();

        public void RegisterProvider(string dataSourceId, GetDataToPrintFunction getDataToPrintFunction)
        {
            this.providers[dataSourceId] = getDataToPrintFunction;
        }

        /// <summary>
        /// The data to print of the data source, as its provider gives it (empty for a data source without provider).
        /// </summary>
        public string GetDataToPrint(string title, string dataSourceId, string representationId, Dictionary<string, string> filters)
        {
            GetDataToPrintFunction getDataToPrint;
            return this.providers.TryGetValue(dataSourceId, out getDataToPrint) ? getDataToPrint(title, dataSourceId, representationId, filters) : string.Empty;
        }
    }
}
