using System;
using ArchitectureLayer.Services;
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Device;

namespace RENLAVO.SysDev.System
{
	/// <summary>
	/// Class that represents a GetInstanceData : Service 
	/// That get the instance data of the a device
	/// </summary>
    [DefaultService(false)]
    class GetInstanceData : InputService
    {
		#region constant
        private const string GET_INSTANCE_SUB_SERVICE = "GetCurrentInstanceData";
        #endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="GetInstanceData"/> class with all required parameters.
		/// </summary>
		/// <param name="serviceOwner">The service owner.</param>
		public GetInstanceData(DeviceBrick serviceOwner)
			: base("GetInstanceData", serviceOwner)
		{
			
		}

		#endregion Construction

		#region ExecutionControl

        /// <summary>
        /// Decode parameters
        /// </summary>
        /// <param name="parameters">parameters to decode</param>
        /// <returns></returns>
        protected override object[] DecodeParameters(object[] parameters)
        {
            return parameters;
        }

        /// <summary>
        /// Allow to do an service execution 
        /// </summary>
        /// <param name="parameters">they are parameters used by the service</param>
        /// <returns>the instance data, or an empty string</returns>
        protected override object[] ExecuteService(object[] parameters)
        {
            ArchitectureLayer.Services.IServicesManager sm = this.kernel.ServicesManager;                  
            try
            {
                if (sm.SynchronousServiceRegistered(GET_INSTANCE_SUB_SERVICE))
                {
                    return sm.ExecuteInternalService(GET_INSTANCE_SUB_SERVICE, parameters);
                }
                else
                {
                    return new Object[] { "" };
                }
            }
            catch (global::System.Exception ex)
            {
                this.kernel.ServicesManager.NotifyError(ArchitectureLayer.Services.ErrorLevel.Error, "Error occured while getting instance data.\r\nMessage:" + ex.Message);
            }
            return new Object[] { "" };
        }

        /// <summary>
        /// Encode parameters
        /// </summary>
        /// <param name="parameters">parameters to encode</param>
        /// <returns></returns>
        protected override object[] EncodeResult(object[] parameters)
        {
            return parameters;
        }

        #endregion ExecutionControl

    }
}
