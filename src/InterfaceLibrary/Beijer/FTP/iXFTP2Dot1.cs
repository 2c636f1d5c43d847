/*
 * Same login and directory set as iXFTP, matched as its own case in BeijerFTP's type switches.
 */
using System.Net;

namespace roaster_core.InterfaceLibrary.Beijer.FTP
{
    public class iXFTP2Dot1 : BeijerFTP
    {
        public iXFTP2Dot1(IPAddress ip) : base(ip)
        {
            this.FtpUsername = BEIJER_FTPUSER;
            this.FtpPassword = BEIJER_FTPPASS;
        }
    }
}
