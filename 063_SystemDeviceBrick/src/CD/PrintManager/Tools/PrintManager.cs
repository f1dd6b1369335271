namespace CD.PrintManager.Tools
{
    /// <summary>
    /// A device's print data: the file describing its printable data hierarchy and the providers of its data to print.
    /// </summary>
    public class PrintManager
    {
        private readonly DataToPrintProvider datasToPrintProvider = new DataToPrintProvider();
        private string printableDataHierarchyFilePath;

        public DataToPrintProvider DatasToPrintProvider
        {
            get { return this.datasToPrintProvider; }
        }

        public void SetPrintableDataHierarchy(string printableDataHierarchyFilePath)
        {
            this.printableDataHierarchyFilePath = printableDataHierarchyFilePath;
        }
    }
}
