namespace SYSATIX.PrintManager.Services
{
    /// <summary>
    /// A printable data element grouping other printable data elements (its childs).
    /// </summary>
    public class PrintableDataGroup : PrintableDataElement
    {
        public PrintableDataGroup(PrintableDataSet owner, string title)
            : base(owner, title)
        {
        }
    }
}
