/*
 * Declares the shared look and lifecycle of every command's graphical part. This covers the title
 * bar's colors, text and picture, the Enabled and Visible switches, the hosting WinForms control,
 * and Initialize and Release. The switch, trigger, text and value interfaces all build on it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DeviceView.CommandPanel.Commands.Generic
{
    public interface ICommandBaseGraphicalInterface
    {
        #region Graphical elements

        #region Title bar

        Color TitleBackColor
        {
            get;
            set;
        }

        Color TitleForeColor
        {
            get;
            set;
        }

        bool TitlePictureVisible
        {
            get;
            set;
        }

        Image TitlePicture
        {
            get;
            set;
        }

        /// <summary>
        /// Pictures for the command's enabled and disabled states are held apart from TitlePicture,
        /// which is the one currently set.
        /// </summary>
        Image CommandEnabledTitlePicture
        {
            get;
            set;
        }

        Image CommandDisabledTitlePicture
        {
            get;
            set;
        }

        bool TitlePictureAutoUpdate
        {
            get;
            set;
        }

        string Title
        {
            get;
            set;
        }

        #endregion

        bool Enabled
        {
            get;
            set;
        }

        bool Visible
        {
            get;
            set;
        }
        
        /// <summary>
        /// Read-only, so callers can host the control but cannot replace it.
        /// </summary>
        Control Control
        {
            get;
        }

        #endregion

        #region Initialization and termination methods

        void Initialize();

        void Release();

        #endregion
    }
}
