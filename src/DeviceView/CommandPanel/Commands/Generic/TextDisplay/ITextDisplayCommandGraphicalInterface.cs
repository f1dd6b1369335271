/*
 * Declares the graphical contract for a command that shows text. On top of the base title and
 * lifecycle members, it adds colors, enabled and visible flags for the text, and get and set
 * methods. A change event reports the new string.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DeviceView.CommandPanel.Commands.Generic.TextDisplay
{
    public delegate void TextDisplayCommandTextChangedEventHandler(object sender, string text);

    public interface ITextDisplayCommandGraphicalInterface : ICommandBaseGraphicalInterface
    {
        #region Write text

        Color TextBackColor
        {
            get;
            set;
        }

        Color TextForeColor
        {
            get;
            set;
        }

        bool TextEnabled
        {
            get;
            set;
        }

        bool TextVisible
        {
            get;
            set;
        }

        /// <summary>
        /// Takes the sender along with the text, matching the sender passed by TextValueChanged.
        /// </summary>
        void SetTextValue(object sender, string text);

        string GetTextValue();

        event TextDisplayCommandTextChangedEventHandler TextValueChanged;

        #endregion
    }
}
