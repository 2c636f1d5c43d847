/*
 * Panel type that enables the DEFAULT-directory branches in BeijerFTP's type switches.
 */
using System.Net;

namespace roaster_core.InterfaceLibrary.Beijer.FTP
{
    public class T100FTP : BeijerFTP
    {
        public T100FTP(IPAddress ip) : base(ip)
        {
            FtpUsername = "";
            FtpPassword = "";
        }
    }
}
