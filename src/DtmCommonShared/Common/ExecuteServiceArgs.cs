namespace DtmCommonShared.Common
{
    using DtmCommonShared.Diagnostics;

    /// <summary>
    /// Arguments of a device service run for an avatar (force command, test command, locate).
    /// </summary>
    public class ExecuteServiceArgs
    {
        /// <summary> Gets or sets the id of the service to run. </summary>
        public string ServiceId { get; set; }

        /// <summary> Gets or sets the id of the avatar owning the device. </summary>
        public string OwnerId { get; set; }

        /// <summary> Gets or sets the command ("OPEN", "CLOSE", "SET", "RESET"). </summary>
        public string Command { get; set; }

        /// <summary> Gets or sets the type of the command. </summary>
        public CommandType CommandType { get; set; }

        /// <summary> Gets or sets the register address written. </summary>
        public ushort Address { get; set; }

        /// <summary> Gets or sets the value written. </summary>
        public ushort Value { get; set; }

        /// <summary> Gets or sets the first bit of the command in the register, if the command is written bit-wise. </summary>
        public int? StartingBit { get; set; }

        /// <summary> Gets or sets the forced state written at the starting bit. </summary>
        public ToggleState? ForceCommand { get; set; }
    }
}
