/*
 * PRP section, carrying only the inherited Section header fields.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class PRP : Section
    {
    }
}
