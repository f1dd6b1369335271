using System.Collections.Generic;

namespace ScopeCommon
{
    /// <summary>
    /// Helpers shared by the scope controllers.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Tells whether two lists of enumerated items hold the same items in the same order (so a combo box need not be refilled).
        /// </summary>
        public static bool AreEnumItemsEqual(IList<string> items1, IList<string> items2)
        {
            if (items1 == null || items2 == null)
            {
                return items1 == items2;
            }

            if (items1.Count != items2.Count)
            {
                return false;
            }

            for (int i = 0; i < items1.Count; i++)
            {
                if (items1[i] != items2[i])
                {
                    return false;
                }
            }

            return true;
        }
    }
}
