/*
 * Writes the first argument as the new value of the DTM tag attribute that GetDtmTag reads. It
 * reports "true" when that attribute exists, and an empty string when it does not, in which case
 * nothing is changed.
 */
using System;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    [DefaultService(true)]
    class SetDtmTag : SynchronousService
    {
        private SystemDeviceBrick systemDevice;
        private string DTM_TAG = "MDL#Environment|CFG#ProjectInformation|ATB#DtmTag";

        public SetDtmTag(IServiceOwner serviceOwner) :
            base("SetDtmTag", serviceOwner)
        {
            systemDevice = serviceOwner as SystemDeviceBrick;
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            string result = string.Empty;
            // A non-string argument becomes null through the as cast and is passed on as the new
            // value; an empty argument array throws here.
            string dtmTagValue = arguments[0] as string;

            ParametersManager.Valorizations.Attributes.IAttribute dtmTagAtt = systemDevice.extraDataParametersManager.GetAttribute(DTM_TAG);

            if (dtmTagAtt != null)
            {
                dtmTagAtt.ChangeFrom(this, dtmTagValue, true);
                // Success is the string "true", not a bool.
                result = "true";
            }

            return new object[] { result };
        }
    }
}
