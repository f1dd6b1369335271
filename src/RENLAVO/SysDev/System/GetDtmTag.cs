/*
 * Reads the DTM tag attribute from the owning system device's extra-data parameters and returns it
 * as the only element of a one-item array. If the attribute path is not found, the element is an
 * empty string.
 */
using System;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    [DefaultService(true)]
    class GetDtmTag : SynchronousService
    {
        private SystemDeviceBrick systemDevice;
        /// <summary>
        /// This path is the same one SetDtmTag writes, so the two services read and change a single
        /// attribute.
        /// </summary>
        private string DTM_TAG = "MDL#Environment|CFG#ProjectInformation|ATB#DtmTag";

        public GetDtmTag(IServiceOwner serviceOwner) :
            base("GetDtmTag", serviceOwner)
        {
            this.systemDevice = serviceOwner as SystemDeviceBrick;
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            string result = string.Empty;

            ParametersManager.Valorizations.Attributes.IAttribute dtmTagAtt = systemDevice.extraDataParametersManager.GetAttribute(DTM_TAG);

            if (dtmTagAtt != null)
            {
                result = dtmTagAtt.AsString();
            }

            return new object[] { result };
        }
    }
}
