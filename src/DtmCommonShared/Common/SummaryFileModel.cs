namespace DtmCommonShared.Common
{
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using AladdinSystemServices.Common;

    /// <summary>
    /// The files a summary file lists (Summary.xml, as ContextFileHelper.BuildSummaryFileHash builds it and the island
    /// device keeps it): the name and the hash of each configuration file, in the order of the summary.
    /// </summary>
    public class SummaryFileModel
    {
        /// <summary>
        /// Gets the files of the summary.
        /// </summary>
        public List<SummaryFileInfo> FileInfos { get; private set; } = new List<SummaryFileInfo>();

        /// <summary>
        /// Reads the files of a summary file.
        /// </summary>
        /// <param name="data">The summary file</param>
        /// <returns>True if the file was read</returns>
        public bool ParseBinary(byte[] data)
        {
            this.FileInfos = new List<SummaryFileInfo>();
            if (data == null)
            {
                return false;
            }

            var document = new XmlDocument();
            try
            {
                using (var stream = new MemoryStream(data))
                {
                    document.Load(stream);
                }
            }
            catch (XmlException)
            {
                return false;
            }

            foreach (XmlElement fileElement in document.DocumentElement.SelectNodes("File"))
            {
                this.FileInfos.Add(new SummaryFileInfo { FileName = fileElement.GetAttribute("name"), FileHash = fileElement.GetAttribute("hash") });
            }

            return true;
        }
    }
}
