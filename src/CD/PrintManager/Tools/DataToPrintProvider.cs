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

        /// <summary>
        /// Gives the data of a data source no provider is registered for (a device: the table of its parameter group).
        /// </summary>
        public GetDataToPrintFunction DefaultProvider { get; set; }

        public void RegisterProvider(string dataSourceId, GetDataToPrintFunction getDataToPrintFunction)
        {
            this.providers[dataSourceId] = getDataToPrintFunction;
        }

        /// <summary>
        /// The data to print of the data source, as its provider (or the default provider) gives it (empty without either).
        /// </summary>
        public string GetDataToPrint(string title, string dataSourceId, string representationId, Dictionary<string, string> filters)
        {
            GetDataToPrintFunction getDataToPrint;
            if (!this.providers.TryGetValue(dataSourceId, out getDataToPrint))
            {
                getDataToPrint = this.DefaultProvider;
            }
            return getDataToPrint != null ? getDataToPrint(title, dataSourceId, representationId, filters) : string.Empty;
        }
    }
}
