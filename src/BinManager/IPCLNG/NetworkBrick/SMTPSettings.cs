/*
 * SMTP server address and 16-bit port (0 to 65535), an authentication flag with user name and
 * password, and the mail header list.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class SMTPSettings
    {
        public string ipAddress;
        public ushort portNumber;
        public bool authenticationRequired;
        public string userName, password;
        public MailHeaders MailHeaders = new MailHeaders();
    }
}
