/*
 * Panel type using the BEIJER_FTPUSER login; BeijerFTP gives it baseline, burner, profile and
 * setup directories.
 */
using System.Net;

namespace roaster_core.InterfaceLibrary.Beijer.FTP
{
    public class iXFTP : BeijerFTP
    {
        public iXFTP(IPAddress ip) : base(ip)
        {
            FtpUsername = BEIJER_FTPUSER;
            FtpPassword = BEIJER_FTPPASS;
        }
    }
}
