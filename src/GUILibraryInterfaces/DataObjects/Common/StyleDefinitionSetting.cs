/*
 * Describes one style sent from the business side, with a bitmap loaded on first use and then
 * kept, and a static helper that blends a colour toward the system highlight colour.
 */
using System;
using System.Drawing;
using System.IO;

namespace GUILibraryInterfaces.DataObjects.Common
{
    /// <summary>
    /// Presentation of a cell or a node area as the business side sends it to the HMI side.
    /// </summary>
    [Serializable]
    public class StyleDefinitionSetting
    {
        public string StyleDefinationId { get; set; }

        public eStyleType StyleType { get; set; }

        public string FontName { get; set; }

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public short FontSize { get; set; }

        public Color FontColor { get; set; }

        public Color BackColor { get; set; }

        public string BitmapPath { get; set; }

        public int BitmapDisplayWidth { get; set; }

        public eBitmapDisplayMode BitmapDisplayMode { get; set; }

        public Image BitMapImage { get; set; }

        /// <param name="bitmapPath">The full path of the bitmap file.</param>
        /// <returns>The bitmap image</returns>
        public Image GetBitmapImage(string bitmapPath)
        {
            // The image loads only once; later calls return the kept image even when given another
            // path. A missing file yields the exclamation icon, and a file GDI+ cannot read
            // (OutOfMemoryException) or a bad path argument (ArgumentException) yields the error
            // icon; any other exception propagates.
            if (BitMapImage == null)
            {
                try
                {
                    BitMapImage = Image.FromFile(bitmapPath);
                }
                catch (OutOfMemoryException)
                {
                    BitMapImage = Bitmap.FromHicon(SystemIcons.Error.Handle);
                }
                catch (FileNotFoundException)
                {
                    BitMapImage = Bitmap.FromHicon(SystemIcons.Exclamation.Handle);
                }
                catch (ArgumentException)
                {
                    BitMapImage = Bitmap.FromHicon(SystemIcons.Error.Handle);
                }
            }

            return BitMapImage;
        }

        public static Color _GetSelectionBackColor(Color cellBackColor)
        {
            // Weights the cell colour two to one against SystemColors.Highlight with integer
            // division, and the alpha becomes 255. With white and a highlight of (0,120,215):
            // R=(510+0)/3=170, G=(510+120)/3=210, B=(510+215)/3=241.
            return Color.FromArgb((cellBackColor.R * 2 + SystemColors.Highlight.R) / 3, (cellBackColor.G * 2 + SystemColors.Highlight.G) / 3, (cellBackColor.B * 2 + SystemColors.Highlight.B) / 3);
        }
    }
}
