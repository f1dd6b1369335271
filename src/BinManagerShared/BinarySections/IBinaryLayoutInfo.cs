/*
 * Names a binary section and gives its byte size and offset.
 */
using System;

namespace BinManagerShared.BinarySections
{
    public interface IBinaryLayoutInfo
    {
        string BinSectionName { get; set; }
        UInt64 Size { get; set; }
        UInt64 Offset { get; set; }
    }
}
