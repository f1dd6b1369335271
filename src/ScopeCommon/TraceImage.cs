using System.Drawing.Imaging;

namespace ScopeCommon
{
    /// <summary>
    /// Request to the scope panel to save the trace view as an image: file and image format.
    /// </summary>
    public class TraceImage
    {
        public TraceImage(string fileName, ImageFormat format)
        {
            this.FileName = fileName;
            this.Format = format;
        }

        public string FileName { get; private set; }

        public ImageFormat Format { get; private set; }
    }
}
