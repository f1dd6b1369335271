using System;

namespace RENLAVO.ProtMgr.src.CommunicationData.DTS
{
    /// <summary>
    /// Hold data necessary for performing DTS Write request
    /// </summary>
    public class DTSWriteRequestData
    {
        /// <summary>
        /// ADL Address
        /// </summary>
        public UInt16 ADLAddress;

        /// <summary>
        /// ADL type
        /// </summary>
        public ADLType ParamType;

        /// <summary>
        /// Value to write
        /// </summary>
        public byte[] Value;

    }
}
