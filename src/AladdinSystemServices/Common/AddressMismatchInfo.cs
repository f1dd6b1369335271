namespace AladdinSystemServices.Common
{
    /// <summary>
    /// The device address and name given by the communication settings and those of the project (DTM), shown in the
    /// address mismatch warning dialog.
    /// </summary>
    public class AddressMismatchInfo
    {
        public string ComAddress { get; set; }
        public string DtmAddress { get; set; }
        public string ComDeviceName { get; set; }
        public string DtmDeviceName { get; set; }
    }
}
