using System.IO;
using EthernetIpEdsManager.EdsModel;

namespace EthernetIpEdsManager
{
    /// <summary>
    /// Writes an EDS model to an EDS file
    /// </summary>
    public static class EdsGenerator
    {
        public static void Generate(EthernetIpEdsModel edsModel, string edsFilePath)
        {
            File.WriteAllText(edsFilePath, edsModel.ExportValues());
        }
    }
}
