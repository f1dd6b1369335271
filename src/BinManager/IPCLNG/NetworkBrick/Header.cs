/*
 * One mail header: sender, receivers and subject strings.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class Header
    {
        public string senderMailAddress, receiversMailAddress, subject;
    }
}
