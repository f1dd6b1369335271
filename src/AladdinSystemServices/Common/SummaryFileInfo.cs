/*
 * Holds one file's name, raw bytes, slot id and hash as settable properties.
 */
namespace AladdinSystemServices.Common
{
   public class SummaryFileInfo
    {
        public string FileName { get; set; }
        public byte[] FileData { get; set; }
        public string SlotId { get; set; }
        public string FileHash { get; set; }
    }
}
