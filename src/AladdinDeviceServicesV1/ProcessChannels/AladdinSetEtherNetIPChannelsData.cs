/*
 * Writes two timing values, taken from a two-string argument, into the device's IO scanning
 * configuration. The constructor keeps the owner as a DeviceBrick. BeforeExecute looks up the
 * "IOScanningConfiguration" of the "DeviceParameters" model and allows execution only when that
 * lookup succeeds and the base check passes. DoExecute divides each value by 1000 and writes the
 * results into the Value attributes of "IOScanning_RPI" and "IOScanning_RPI2".
 */
using System;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using ParametersManager.Valorizations.Configurations;

namespace AladdinDeviceServicesV1.ProcessChannels
{
    public class AladdinSetEtherNetIPChannelsData : SynchronousService
    {
        #region Private Fields

        private const string SERVICE_ID = "SetEtherNetIPChannelsData";
        private readonly DeviceBrick deviceBrick;         
        private IConfiguration ioScanningConfiguration;
        /// <summary>
        /// Once set to true, this flag is never cleared, so later failed lookups in Initialize do
        /// not block execution.
        /// </summary>
        private bool initialized;
        
        #endregion


        #region Constructor

        public AladdinSetEtherNetIPChannelsData(IServiceOwner serviceOwner) : base(SERVICE_ID, serviceOwner)
        {
            // The `as` cast yields null when the owner is not a DeviceBrick; Initialize then
            // leaves initialized false and BeforeExecute returns false.
            deviceBrick = serviceOwner as DeviceBrick;
        }

        #endregion


        #region Public Methods

        public override bool BeforeExecute()
        {
            Initialize();

            // Because of short-circuiting, base.BeforeExecute is only consulted after the
            // configuration has been found.
            return initialized && base.BeforeExecute();
        }        

        #endregion


        #region Private Methods

        private void Initialize()
        {
            if (deviceBrick != null && deviceBrick.ParametersManager != null)
            {
                var parameterModel = deviceBrick.ParametersManager.GetModel("DeviceParameters");

                if (parameterModel != null)
                {
                    ioScanningConfiguration = parameterModel.GetConfiguration("IOScanningConfiguration");
                    if (ioScanningConfiguration != null)
                    {
                        initialized = true;
                    }
                }
            }
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            // The result is a one-element array holding the string "false" until at least one
            // attribute write succeeds.
            var result = new object[]
            {
                "false"
            };

            #region Validate input Arguments

            if (arguments != null && arguments.Length > 0)
            {                
                var t2oInMilli = 0;
                var o2tInMilli = 0;
                var channelArgument = arguments[0] as string[];

                // Any other argument shape leaves both values at 0, and those zeros are still
                // written below; a non-numeric string makes Convert.ToInt32 throw.
                if (channelArgument != null && channelArgument.Length == 2)
                {
                    // Integer division truncates, so "2500" becomes 2 and "999" becomes 0.
                    t2oInMilli = Convert.ToInt32(channelArgument[0])/1000;
                    o2tInMilli = Convert.ToInt32(channelArgument[1])/1000;
                }
                #endregion

                #region Fetch the inputIOScanGroup and set the RPI.

                var parameterModel = deviceBrick.ParametersManager.GetModel("DeviceParameters");

                if (parameterModel != null)
                {
                    // The configuration is fetched again here, replacing the value Initialize
                    // stored.
                    ioScanningConfiguration = parameterModel.GetConfiguration("IOScanningConfiguration");

                    if (ioScanningConfiguration != null)
                    {
                        var parameter = ioScanningConfiguration.GetParameter("IOScanning_RPI");

                        if (parameter != null)
                        {
                            var valueAttribute = parameter.GetAttribute("Value");

                            if (valueAttribute != null)
                            {
                                valueAttribute.ChangeFrom(this,
                                    t2oInMilli.ToString(),
                                    true);

                                result[0] = "true";
                            }
                        }

                        // The second parameter is handled independently, so the result is "true"
                        // if either write succeeds.
                        parameter = ioScanningConfiguration.GetParameter("IOScanning_RPI2");

                        if (parameter != null)
                        {
                            var valueAttribute = parameter.GetAttribute("Value");

                            if (valueAttribute != null)
                            {
                                valueAttribute.ChangeFrom(this,
                                  o2tInMilli.ToString(), true);

                                result[0] = "true";
                            }
                        }
                    }
                }
                #endregion
            }
            return result;
        }

        #endregion
    }
}
