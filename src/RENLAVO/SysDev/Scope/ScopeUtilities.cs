/*
 * Turns a device call's raw result array into a two-element array holding a bool success flag and
 * a string message, and substitutes a formatted configure-failed message when the input can't be
 * read.
 */
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Properties;
using System;

namespace RENLAVO.SysDev.Scope
{
    public static class ScopeUtilities
    {
        public static object[] ProcessResult(string serviceId, IDeviceBrick deviceBrick, object[] rawResult)
        {
            string message = null;
            bool result = false;
            if (rawResult != null && rawResult.Length > 0)
            {
                try
                {
                    // A bool followed by a string is taken as-is; a lone bool, or a null first
                    // element, throws and lands in the catch.
                    if ((typeof(bool)).Equals(rawResult[0].GetType()) && (typeof(string)).Equals(rawResult[1].GetType()))
                    {
                        result = (bool)rawResult[0];
                        message = (string)rawResult[1];
                    }
                    else
                    {
                        result = false;
                        // A non-string first element throws InvalidCastException here.
                        message = (string)rawResult[0];
                    }
                }
                catch (Exception)
                {
                    if (serviceId != null && deviceBrick != null)
                    {
                        result = false;
                        message = string.Format(Resources.SCOPE_SYSTEM_CONFIGURE_SCOPE_FAILED, deviceBrick.SlotId, deviceBrick.DeviceId);
                    }
                    else
                    {
                        result = false;
                        message = string.Format(Resources.SCOPE_SYSTEM_CONFIGURE_SCOPE_FAILED, "Unknwon","Unknown");
                    }
                }
            }
            // Null or empty input returns { false, null }.
            return new object[] { result, message };
        }
    }
}
