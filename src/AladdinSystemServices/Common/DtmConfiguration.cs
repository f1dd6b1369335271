/*
 * Holds configuration flags and one string setting as an IAccessible element; context existence
 * and upload from device default to true.
 */
using ArchitectureLayer.Architecture.ElementsProvider;

namespace AladdinSystemServices.Common
{
    public class DtmConfiguration : IAccessible
    {
        public bool ContextExists { get; set; } = true;
        public bool UploadFromDevice { get; set; } = true;
        public bool ShowExtendedParamInfo { get; set; }
        public string PreSaleEnergyMonitoring { get; set; }
    }
}
