/*
 * Decodes a four-byte switch-port record into private fields, one byte each for byPortEnabled,
 * byPortSetting, byPhysicalPort and byLogicalPort.
 */
using System;

namespace BinManagerShared.BinarySections
{
    public class Mx80SwitchPortSection : Mx80BinarySection
    {
        #region Fields
        private byte byPortEnabled;
        private byte byPortSetting;
        private byte byPhysicalPort;
        private byte byLogicalPort;
        #endregion // Fields

        #region Constructor
        public Mx80SwitchPortSection(byte[] data, UInt64 offset) : base(data, offset) { }
        #endregion // Constructor

        #region Methods
        public override void Decode(byte[] data)
        {
            // Reads indices 0 to 3 of the given array, so it needs at least four bytes; unlike the
            // SNTP section, no section name is set here.
            UInt16 offset = 0;

            byPortEnabled = data[offset++];
            byPortSetting = data[offset++];
            byPhysicalPort = data[offset++];
            byLogicalPort = data[offset];
        }
        #endregion // Methods
    }
}
