/*
 * Reads a sender and a Boolean active state from the positional arguments of a command-panel
 * activation request and passes both to the inherited ActivateFirstState.
 */
using System;


namespace DeviceView.CommandPanel.Commands.Standard.ActivateCommandPanel
{
    public class ActivateCommandPanelCommandDefault : ActivateCommandPanelCommandBase
    {
        #region Private constants

        private const string _FunctionNameLaunchCommand = "LaunchCommand";
        
        // Error messages
        private const string _ErrorMsgBadArgumentsCountForFunction = "{0}-{1} : Bad arguments count : found {2} and should be {3}.";                
        private const string _ErrorMsgCanNotConvertArgumentToType = "{0}-{1} : can not convert argument \"{2}\" to type \"{3}\".";

        #endregion

        #region Constructors

        /// <summary>
        /// Being protected, only derived types or code inside this class can create instances.
        /// </summary>
        protected ActivateCommandPanelCommandDefault(String commandId, ArchitectureLayer.Architecture.IKernel kernel) : base(commandId, kernel)
        {
        } // ActivateCommandPanelCommandDefault(...)

        #endregion

        #region methods

        /// <summary>
        /// Launches the command.
        /// Argument 0 : sender
        /// Argument 1 : active state
        /// </summary>
        public override void LaunchCommand(params object[] arguments)
        {            
            // Define sender object
            object activateSender = null;

            try
            {
                // Too short an array throws IndexOutOfRangeException, and a null array throws
                // NullReferenceException.
                activateSender = arguments[(int)LaunchCommandArgumentIds.Sender];
            } // try
            catch (InvalidCastException)
            {
                throw;
            } // try - catch

            // Define active state variable
            Boolean activeState = false;

            try
            {
                // Unboxing requires an actual Boolean, so a non-Boolean element throws
                // InvalidCastException and a null element throws NullReferenceException; for
                // example, arguments {panel, true} yields true.
                activeState = (Boolean)arguments[(int)LaunchCommandArgumentIds.ActiveState];
            } // try
            catch (InvalidCastException)
            {
                throw;
            } // try - catch

            ActivateFirstState(activateSender, activeState);
        } // LaunchCommand(...)


        /// <summary>
        /// These values are the array indices LaunchCommand reads, so reordering them swaps which
        /// argument is taken as the sender.
        /// </summary>
        public enum LaunchCommandArgumentIds : int 
        {
            Sender = 0,
            ActiveState = 1
        } // LaunchCommandArgumentIds

        #endregion
    } // ActivateCommandPanelCommandDefault
} // DeviceView.CommandPanel.Commands.Standard.ActivateCommandPanel
