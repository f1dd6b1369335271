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
        /// Whether the avatar id names an avatar a user can put in the island: a device (Dnnn), standard load (Lnnn)
        /// or application (Annn) avatar.
        /// </summary>
        public static bool IsAvatarValid(this string avatarId)
        {
            if (avatarId == null || avatarId.Length != 4 || "DLA".IndexOf(avatarId[0]) < 0)
            {
                return false;
            }

            for (int i = 1; i < avatarId.Length; i++)
            {
                if (!char.IsDigit(avatarId[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the id of the device module (as set in a topology slot) of the device of the given commercial reference,
        /// and its type: starters and power interface modules are devices, TPRAN/TPRDG modules IO devices.
        /// Unknown references give an empty id.
        /// </summary>
        public static string GetIdFromComRef(this string comRef, out DeviceType deviceType)
        {
            deviceType = DeviceType.DEVICE;
            switch (comRef)
            {
                case "TPRST009":
                case "TPRST025":
                case "TPRST038":
                case "TPRST065":
                case "TPRST080":
                    return "Switch";
                case "TPRSS009":
                case "TPRSS025":
                case "TPRSS038":
                case "TPRSS065":
                case "TPRSS080":
                    return "SafeSwitch";
                case "TPRPM009":
                case "TPRPM038":
                case "TPRPM080":
                    return "PIM";
                case "TPRAN2X1":
                    deviceType = DeviceType.IO;
                    return "AnalogIO";
                case "TPRDG4X2":
                    deviceType = DeviceType.IO;
                    return "DigitalIO";
                case "TPRSM001":
                    deviceType = DeviceType.SIM;
                    return "SIM";
                case "TPRVM001":
                    deviceType = DeviceType.VIM;
                    return "VIM";
                default:
                    return string.Empty;
            }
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
