/*
 * SMTP section: the Section header plus settings for the server, login and mail headers.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.NetworkBrick
{
    public class SMTP : Section
    {
        public SMTPSettings SMTPSettings = new SMTPSettings();
    }
}
