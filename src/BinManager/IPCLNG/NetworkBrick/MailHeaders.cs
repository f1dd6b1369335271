/*
 * Holds SMTP mail headers; Count reads the list's current length each time it is read.
 */
using System.Collections.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class MailHeaders
    {
        public List<Header> Header = new List<Header>();
        public int Count { get { return Header.Count; } }
    }
}
