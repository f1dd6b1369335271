namespace SYSATIX.PrintManager.Services
{
    /// <summary>
    /// A set of printable datas: the root group of its printable data elements.
    /// </summary>
    public class PrintableDataSet
    {
        public PrintableDataSet(string title)
        {
            this.IsEnabled = true;
            this.RootPrintableDataElement = new PrintableDataGroup(this, title);
        }

        public bool IsEnabled { get; set; }

        public PrintableDataGroup RootPrintableDataElement { get; private set; }

        /// <summary>True when the root group holds printable datas.</summary>
        public bool HasPrintableDatas
        {
            get { return this.RootPrintableDataElement.Childs.Count > 0; }
        }
    }
}
