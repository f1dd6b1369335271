namespace SYSATIX.PrintManager.Services
{
    /// <summary>
    /// The print manager's contexts of printable data sets; the activated one is offered to the user for printing.
    /// </summary>
    public class PrintableDataSetContextManager
    {
        public PrintableDataSetContext ActivatedContext { get; set; }
    }
}
