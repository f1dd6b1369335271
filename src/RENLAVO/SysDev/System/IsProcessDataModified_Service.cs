using System;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using ParametersManager.Valorizations.Attributes;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// Service used to know if the applicative data have been modified.
    /// </summary>
    [DefaultService(false)]
    class IsProcessDataModified : SynchronousService
    {
        private readonly IDeviceBrick deviceBrick = null;
        private const string serviceId = "IsProcessDataModified";

        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="serviceOwner">The owner of the service.</param>
        public IsProcessDataModified(IServiceOwner serviceOwner)
            : base(serviceId, serviceOwner)
        {
            this.deviceBrick = (IDeviceBrick)serviceOwner;
        }

        #endregion Constructor

        #region ExecutionControl

        /// <summary>
        /// Execute the main functionnality of the service.
        /// </summary>
        /// <param name="arguments">Service arguments.</param>
        /// <returns>Return a list containing a single string containing the flag value.</returns>
        protected override object[] DoExecute(params object[] arguments)
        {
            IAttribute attr = this.deviceBrick.ExtraDataParametersManager.GetAttribute(
                "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ProcessParameterModified");

            object[] res = attr != null ? new object[] { attr.AsString() } : new object[] { "false" };

            if (attr != null)
            {
                attr.ChangeFrom(this, "false");
            }

            return res;
        }

        #endregion
    }
}
