/*
 * Reports whether the current user's Software Update registry key holds a
 * KeepFilesWithBadSignature string equal to "true" in any letter case; a missing key or value, any
 * other text, or an error while reading all give false.
 */
using System;
using System.Linq;
using Microsoft.Win32;

namespace JaldeMex.SesuBrick
{
    public class SharedBrickHelpers
    {
        /// <summary>
        /// determines if files with bad signature (= not from the vendor) must be kept or not
        /// </summary>
        public static bool KeepFilesWithBadSignature()
        {
            bool keep = false;
            try
            {
                using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\JaldeMex\Software Update"))
                {
                    if (regKey != null)
                    {
                        // A value stored as a non-string type such as a DWORD makes this cast
                        // throw, which the catch turns into false.
                        string keepFilesWithBadSignature = (string)regKey.GetValue("KeepFilesWithBadSignature");
                        if (keepFilesWithBadSignature != null)
                        {
                            if (string.Equals(keepFilesWithBadSignature, "true", StringComparison.OrdinalIgnoreCase))
                            {
                                keep = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }
            return keep;
        }
    }
}
