/*
 * A parser contract: load raw bytes, list sections keyed by string id, decode one section on
 * request, and report device type and subtype.
 */
using System.Collections.Generic;
using BinManagerShared.BinarySections;

using BinManager.Helpers;

namespace BinManagerShared.Interfaces
{
    public interface IBinaryParser
    {
        bool Load(byte[] data);
        Dictionary<string, Mx80BinarySection> GetSections();
        Mx80BinarySection GetDecodedSection(string sectionId);
        DeviceTypes DeviceType { get; }
        CPUSubTypes DeviceSubType { get; }
    }
}
