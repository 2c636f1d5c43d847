/*
 * Sets _is2_4 so baseline, burner and profile paths all resolve to RECIPES2_4, and selects
 * BeijerFTP's 2.4 branches.
 */
using System.Net;

namespace roaster_core.InterfaceLibrary.Beijer.FTP
{
    public class iXFTP2Dot4 : BeijerFTP
    {
        public iXFTP2Dot4(IPAddress ip) : base(ip)
        {
            this.FtpUsername = BEIJER_FTPUSER;
            this.FtpPassword = BEIJER_FTPPASS;
            this._is2_4 = true;
        }

    }
}
