using System;
using ArchitectureLayer.Services;
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.SysDev.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Architecture;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// Service to change the DataSet locking mode
    /// </summary>
    [DefaultService(true)]
    class OnLockDataSet : SynchronousService
    {
        #region Fields
        private readonly SystemDeviceBrick systemDevice = null;
        private const  string LOCK_DATASET  = @"MDL#Environment|CFG#ProjectInformation|ATB#LockDataSet";
        #endregion Fields

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="OnLockDataSet"/> class with all required parameters.
        /// </summary>
        /// <param name="serviceOwner">The service owner.</param>
        public OnLockDataSet(IServiceOwner serviceOwner)
            : base("OnLockDataSet", serviceOwner)
        {
            systemDevice = serviceOwner as SystemDeviceBrick;
        }

        #endregion Construction

        #region SynchronousService methods

        /// <summary>
        /// Allow to do an service execution
        /// </summary>
        /// <param name="arguments">
        /// arguments[0]: true if DataSet is locked, false if not locked
        /// </param>
        /// <returns>
        /// returns[0]: true if DataSet can be modified, false otherwise
        /// </returns>
        protected override object[] DoExecute(params object[] arguments)
        {
            bool modifyDataSet = false;
            bool datasetLocked = (bool)arguments[0];

            IAttribute EnableDeviceService = systemDevice.extraDataParametersManager.GetAttribute(LOCK_DATASET);
            if (EnableDeviceService != null)
            {
                EnableDeviceService.ChangeFrom(this, datasetLocked);
                modifyDataSet = true;
            }

            return new object[] { modifyDataSet};
        }
        #endregion Execution control

    }
}
