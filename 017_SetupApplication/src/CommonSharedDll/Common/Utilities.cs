namespace DtmCommonShared.Common
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Helpers shared by the avatar model.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Copies a dictionary, each value being cloned.
        /// </summary>
        public static Dictionary<TKey, TValue> CloneDictionaryCloningValues<TKey, TValue>(Dictionary<TKey, TValue> original)
            where TValue : ICloneable
        {
            var clone = new Dictionary<TKey, TValue>(original.Count, original.Comparer);
            foreach (var entry in original)
            {
                clone.Add(entry.Key, (TValue)entry.Value.Clone());
            }

            return clone;
        }

        /// <summary>
        /// Whether the avatar is a standard load avatar (its id is L001, L002, ...).
        /// </summary>
        public static bool IsStandardLoadAvatar(this string avatarId)
        {
            return avatarId != null && avatarId.StartsWith("L", StringComparison.Ordinal);
        }

        /// <summary>
        /// Whether the avatar is an application avatar (its id is A001, A002, ...).
        /// </summary>
        public static bool IsApplicationAvatar(this string avatarId)
        {
            return avatarId != null && avatarId.StartsWith("A", StringComparison.Ordinal);
        }

        /// <summary>
        /// Gets the greatest of the values.
        /// </summary>
        public static int Max(params int[] values)
        {
            int max = int.MinValue;
            foreach (var value in values)
            {
                max = Math.Max(max, value);
            }

            return max;
        }
    }
}
