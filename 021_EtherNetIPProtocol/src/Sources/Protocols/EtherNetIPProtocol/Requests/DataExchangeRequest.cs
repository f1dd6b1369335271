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

        #region private members

        private const string REQUEST_ID = "EIP_DataExchange";
        private readonly EtherNetIPProtocol _protocol;

        #endregion
    }
}
