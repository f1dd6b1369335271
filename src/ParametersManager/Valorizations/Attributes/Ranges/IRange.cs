/*
 * Contract for a value range: lists of allowed and forbidden value ranges, a switch for range
 * checking, a default-range flag, and a membership test.
 */
using System.Collections.Generic;

namespace ParametersManager.Valorizations.Attributes.Ranges
{
    public interface IRange
    {
        IList<IValueRange> AllowedValues { get; }

        IList<IValueRange> ForbiddenValues { get; }

        bool CheckRangeEnabled { get; set; }

        bool IsDefaultRange { get; }

        /// <summary>
        /// Takes an untyped object, so callers pass boxed values.
        /// </summary>
        bool IsInRange(object valueToCheck);

        void AddAllowedValue(object allowedValue);

        void AddForbiddenValue(object forbiddenValue);

        void AddAllowedRange(IValueRange range);

        void AddForbiddenRange(IValueRange range);

        void Clear();
    }
}
