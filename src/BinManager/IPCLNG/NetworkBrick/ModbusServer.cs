/*
 * Modbus server section: the Section header plus settings holding connection and transaction
 * limits.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class ModbusServer : Section
    {
        public ModbusServerSettings ModbusServerSettings = new ModbusServerSettings();
    }
}
