/*
 * Defines how a command panel's activation is asked for and watched. A manager takes activation
 * requests, reports IsEnabled and IsActive, raises ActivatedChanged, and holds a settable
 * validator for requests. A command gets the manager through its own settable property.
 */
namespace DeviceView.CommandPanel.Panels.Generic
{
    public delegate bool ActivateCommandPanelDelegate(bool state);

    /// <summary>
    /// Takes the requested direction and returns a bool, so it can give a yes or no answer for each
    /// request.
    /// </summary>
    public delegate bool ActivationRequestValidatorDelegate(bool activate);

    public interface ICommandPanelActivationManager
    {
        #region Methods

        bool RequestActivation(bool activate);

        #endregion

        #region Properties

        bool IsEnabled
        {
            get;
        }

        bool IsActive
        {
            get;
        }

        #endregion

        /// <summary>
        /// Uses the delegate declared with ICommandPanel, passing the new activation state.
        /// </summary>
        event CommandPanelActivatedChangeDelegate ActivatedChanged;

        ActivationRequestValidatorDelegate ActivationRequestValidator
        {
            get;
            set;
        }
    }

    public interface IActivateCommandPanelCommand : ICommand
    {
        ICommandPanelActivationManager CommandPanelActivationManager
        {
            get;
            set;
        }
    }
}
