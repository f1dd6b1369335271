using ArchitectureLayer.Architecture;
using RENLAVO.ProtMgr.Communication;

namespace RENLAVO.EtherNetIPProtocol.Requests
{
    /// <summary>
    /// Implementation of EthernetIP Data Exchange request
    /// </summary>
    internal class DataExchangeRequest : SimpleRequestForPhysical
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="kernel">The instance of the kernel.</param>
        /// <param name="protocolOwner">The owner of the <see cref="Protocol"/>.</param>
        public DataExchangeRequest(IKernel kernel, Protocol protocolOwner)
            : base(REQUEST_ID, kernel, protocolOwner)
        {
            _protocol = protocolOwner as EtherNetIPProtocol;
        }

        /// <summary>
        /// Encodes in PS3 format.
        /// </summary>
        /// <param name="arguments">The communication reference, the frame to exchange and the time out.</param>
        /// <returns></returns>
        public override string EncodeInPS3Format(object[] arguments)
        {
            return EtherNetIPProtocol.EncodeDataExchangeRequest(Utilities.ConvertIntoString(arguments[0]), (byte[])arguments[1],
                                                                Utilities.ConvertIntoInt(arguments[2]));
        }

        /// <summary>
        /// Decodes from PS3 format.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The frame received.</returns>
        public override object[] DecodePS3Format(string response)
        {
            return new object[] { EtherNetIPProtocol.DecodeDataExchangeRequest(response) };
        }

        #region private members

        private const string REQUEST_ID = "EIP_DataExchange";
        private readonly EtherNetIPProtocol _protocol;

        #endregion
    }
}
