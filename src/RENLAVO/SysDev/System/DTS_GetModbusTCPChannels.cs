using System.IO;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using Tools.Xml;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// Implements the GetModbusTCPChannels service. This service loads the channels
    /// from the file <em>ModbusTCPChannels.xml</em> and returns its content.
    /// </summary>
    public class GetModbusTCPChannels : SynchronousService
    {
        #region Fiels

        private const string SERVICE_ID = "GetModbusTCPChannels";

        /// <summary>
        /// Hold the SystemDevice service owner.
        /// </summary>
        private readonly SystemDeviceBrick systemDevice;

        #endregion Fiels

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GetModbusTCPChannels"/> class.
        /// </summary>
        /// <param name="serviceOwner">The owner of the service.</param>
        public GetModbusTCPChannels(IServiceOwner serviceOwner)
            : base(SERVICE_ID, serviceOwner)
        {
            this.systemDevice = (SystemDeviceBrick)(serviceOwner);
        }

        #endregion Constructor

        #region SynchronousService methods.

        /// <summary>
        /// Load the <em>ModbusTCPChannels.xml</em> file and retrns its content or <b>null</b>
        /// if the file does not exists.
        /// </summary>
        /// <param name="arguments">No parameters are expected.</param>
        /// <returns>
        ///     Retruns one string containing the file content or <b>null</b> if the file does not exists.
        /// </returns>
        protected override object[] DoExecute(params object[] arguments)
        {
            object[] res = new object[1];

            string path = this.systemDevice.Kernel.GetFullAbsoluteBinPath(@"./protocols/ModbusTCPChannels.xml");
            string content = null;
            if (File.Exists(path))
            {
                content = File.ReadAllText(path);
            }

            res[0] = content;
            return res;
        }

        #endregion SynchronousService methods.
    }
}
