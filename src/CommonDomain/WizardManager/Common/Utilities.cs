/*
 * Finds the value paired with an id in a '|'-separated list of '#'-separated pairs, where the id
 * may come before or after its value.
 */
using System;
using System.Collections.Generic;
using ParametersManager.Valorizations;

namespace CommonDomain.WizardManager.Common
{
    public static class Utilities
    {
        public static string GetAttributeValue(string FullPath, string AttribId)
        {
            if (!string.IsNullOrEmpty(FullPath))
            {
                string[] PathList = FullPath.Split('|');
                foreach (string path in new List<string>(PathList))
                {
                    String[] StringSeparators = new String[] { "#" };

                    List<string> info = new List<string>(path.Split(StringSeparators, StringSplitOptions.None));

                    if (info.Contains(AttribId))
                    {
                        // For "A#1|2#B", id "B" is found at index 1 of the second part, which
                        // returns "2", while id "A" returns "1". A part holding the id at a later
                        // position is skipped, and the search goes on.
                        if (info.IndexOf(AttribId) == 0)
                            return info[1];
                        else if (info.IndexOf(AttribId) == 1)
                            return info[0];
                    }
                }
            }
            // Returned for a null or empty path, or when no part holds the id first or second.
            return string.Empty;
        }
    }
}
