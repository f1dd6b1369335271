using System;
using System.Linq;
using ArchitectureLayer.Architecture;

namespace RENLAVO.ProtMgr.Communication
{
    /// <summary>
    /// Base class for request
    /// </summary>
    public abstract class Request
    {
		/// <summary>
		/// The protocol owner of the request
		/// </summary>
		protected Protocol requestOwner;

        /// <summary>
        /// Request identifier
        /// </summary>
        private readonly String requestId;
        /// <summary>
        /// Request identifier
        /// </summary>
        public String Id { get { return requestId; } }

        /// <summary>
        /// Kernel Interface
        /// </summary>
		protected IKernel kernel;

        /// <summary>
        /// Create a request
        /// </summary>
        /// <param name="requestId">Request Identifier</param>
        /// <param name="owner">Owner of this request</param>
        /// <param name="kernel">Kernel Access</param>
        protected Request(String requestId, Protocol owner, IKernel kernel)
		{
			this.requestOwner = owner;
            this.requestId = requestId;
            this.kernel = kernel;
		}

        /// <summary>
        /// Execute this request
        /// </summary>
        /// <param name="arguments">Arguments for this request</param>
        /// <returns>Response of this request</returns>
        public abstract object[] Execute(params object[] arguments);

        /// <summary>
        /// Encode data in native format
        /// </summary>
        /// <param name="arguments">Arguments for this request</param>
        /// <returns>Encoded data</returns>
        public abstract Byte[] EncodeInNativeFormat(params object[] arguments);

        /// <summary>
        /// Send data through the owner protocol
        /// </summary>
        /// <param name="request">The request to perform</param>
        /// <param name="arguments">Aguments to use to identify connection</param>
        /// <returns>Response to this request</returns>
        protected object[] SendData(Request request, object[] arguments)
        {
            return this.requestOwner.SendData(request, arguments);
        }

        /// <summary>
        /// Decode response from native format
        /// </summary>
        /// <param name="response">The response</param>
        /// <returns>Decoded response</returns>
        public abstract Object[] DecodeFromNativeFormat(byte[] response);
    }

    /// <summary>
    /// Base class for logical simple request
    /// </summary>
    public abstract class SimpleRequestForLogical : Request
    {
        /// <summary>
        /// Create a logical request
        /// </summary>
        /// <param name="id">Request identifier</param>
        /// <param name="kernel">Kernel Access</param>
        /// <param name="ownerProtocol">Owner Protocol</param>
        protected SimpleRequestForLogical(String id, IKernel kernel, Protocol ownerProtocol)
            : base(id, ownerProtocol, kernel)
        {
        }

        /// <summary>
        /// Execute this request
        /// </summary>
        /// <param name="arguments">Arguments for this request</param>
        /// <returns>Response of this request</returns>
        public override object[] Execute(params object[] arguments)
        {
            return this.requestOwner.SendData(this, arguments);
        }
    }

    /// <summary>
    /// Base class for physical simple request
    /// </summary>
    public abstract class SimpleRequestForPhysical : Request
    {
		/// <summary>
		/// String representation of the request to be sent to the TK
		/// </summary>
		/// <param name="arguments">Arguments for the request</param>
		/// <returns>String representation of the request</returns>
		public abstract string EncodeInPS3Format(object[] arguments);

		/// <summary>
		/// Decode the response send by the TK
		/// </summary>
		/// <param name="response">The response</param>
		/// <returns>Decoded response</returns>
		public abstract object[] DecodePS3Format(string response);

        /// <summary>
        /// A physical request travels in PS3 format: it has no native frame to encapsulate
        /// </summary>
        /// <param name="arguments">Arguments for this request</param>
        /// <returns>No encoded data</returns>
        public override Byte[] EncodeInNativeFormat(params object[] arguments)
        {
            return null;
        }

        /// <summary>
        /// A physical request travels in PS3 format: there is no native response to decode
        /// </summary>
        /// <param name="response">The response</param>
        /// <returns>No decoded response</returns>
        public override Object[] DecodeFromNativeFormat(byte[] response)
        {
            return null;
        }

        /// <summary>
        /// Create a physical request
        /// </summary>
        /// <param name="id">Request identifier</param>
        /// <param name="kernel">Kernel Access</param>
        /// <param name="protocolOwner">Owner Protocol</param>
        protected SimpleRequestForPhysical(String id, IKernel kernel, Protocol protocolOwner)
            : base(id, protocolOwner, kernel)
        {

        }

        /// <summary>
        /// Execute this request
        /// </summary>
        /// <param name="arguments">Arguments for this request</param>
        /// <returns>Response of this request</returns>
        public override object[] Execute(params object[] arguments)
		{
			return this.SendData(this, arguments);
		}
    }
}
