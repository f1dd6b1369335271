/*
 * Defines the graphical contract for a trigger command with a single control. It carries colors, a
 * label, a picture and enabled and visible flags. ActivateTrigger and TriggerIsActivated drive and
 * read it, and it raises TriggerLaunched and TriggerReleased. The command mode comes from
 * TriggerCommand.CommandModes.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DeviceView.CommandPanel.Commands.Generic.Trigger
{
    /// <summary>
    /// Both trigger events share this signature and pass a bool state.
    /// </summary>
    public delegate void TriggerCommandStateEventHandler(object sender, bool state);

    public interface ITriggerCommandGraphicalInterface : ICommandBaseGraphicalInterface
    {
        #region Command mode

        TriggerCommand.CommandModes CommandMode
        {
            get;
            set;
        }

        #endregion

        #region Trigger

        Color TriggerBackColor
        {
            get;
            set;
        }

        Color TriggerForeColor
        {
            get;
            set;
        }

        string TriggerLabel
        {
            get;
            set;
        }

        Image TriggerPicture
        {
            get;
            set;
        }

        bool TriggerPictureVisible
        {
            get;
            set;
        }

        bool TriggerEnabled
        {
            get;
            set;
        }

        bool TriggerVisible
        {
            get;
            set;
        }

        /// <summary>
        /// The bool chooses between activating and deactivating, and the sender is passed as well.
        /// </summary>
        void ActivateTrigger(object sender, bool activate);

        bool TriggerIsActivated();

        event TriggerCommandStateEventHandler TriggerLaunched;
        
        event TriggerCommandStateEventHandler TriggerReleased;
        
        #endregion
    }
}
