/*
 * Layer 2 section: the Section header plus settings holding three enable flags.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class Layer2Config : Section
    {
        public Layer2Settings Layer2Settings = new Layer2Settings();
    }
}
