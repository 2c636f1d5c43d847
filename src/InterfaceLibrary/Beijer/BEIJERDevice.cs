/*
 * Abstract base for the Beijer HMI device classes. It keeps the device address, opens an LSRTCP
 * connection to that address when constructed, and holds the FTP connection that each subclass
 * assigns in its own constructor. DetermineBeijerType probes TCP ports in a fixed order to tell
 * which generation answers at an address. Migrate2Latest moves recipe files on the HMI through
 * FTPConn, so FTPConn must be set before it is called.
 */
using RalrinorLoggingStatic;
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.Beijer.FTP;
using roaster_core.InterfaceLibrary.Device;
using roaster_core.InterfaceLibrary.NORVIDORConnections;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;


namespace roaster_core.InterfaceLibrary.Beijer
{
    public abstract class BEIJERDevice : DeviceInterface, ILSR_IP
    {
        #region P R O P E R T I E S
        public IPAddress DeviceIP { get; set; }
        public int Port { get; set; } = 21;
        public BeijerFTP FTPConn { get; set; }
        #endregion P R O P E R T I E S

        #region C O N S T R U C T O R S
        public BEIJERDevice(IPAddress ip = null)
        {
            // With no address the constructor logs and returns early, leaving DeviceIP and the
            // base connection unset; derived constructors still run their own bodies afterwards.
            if (ip == null)
            {
                LLog.AppLog.Error("BEIJERDevice: IP Address is null");
                return;
            }
            DeviceIP = ip;
            // Port's initializer has already run, so this connection always targets port 21;
            // changing Port later does not rebuild it.
            _lsrConn = new LSRTCP(DeviceIP, Port);
        }
        #endregion C O N S T R U C T O R S

        #region M E T H O D S
        #region static
        /// <summary>
        /// Probes run one after another, each with a 200 timeout. Example: 6001 closed, 21 open,
        /// the Modbus port open and 4841 closed gives BEIJER_IX_2_1.
        /// </summary>
        public static DeviceTypes DetermineBeijerType(IPAddress ipaddress)
        {
            if (IpTools.IsTCPServerUp(ipaddress, 6001, 200))
            {
                return DeviceTypes.BEIJER_T100;
            }
            else if (IpTools.IsTCPServerUp(ipaddress, 21, 200))
            {
                if (IpTools.IsTCPServerUp(ipaddress, MB_TCPConnection.BEIJERMODBUSPORT, 200))
                {
                    if (IpTools.IsTCPServerUp(ipaddress, 4841, 200))
                    {
                        return DeviceTypes.BEIJER_IX_2_4;
                    }
                    else
                    {
                        return DeviceTypes.BEIJER_IX_2_1;
                    }
                }
                else
                {
                    return DeviceTypes.BEIJER_IX_2_0x;
                }
            }
            return DeviceTypes.UNKNOWN;
        }
        #endregion
        public bool Migrate2Latest(DeviceTypes fromDev)
        {
            switch (fromDev)
            {
                case DeviceTypes.BEIJER_IX_2_0x:
                    bool migrationResult = true;


                    // All three listings are taken before any rename, so moving files does not
                    // change what is enumerated.
                    var baselineList = FTPConn.DirBaseline();
                    var burnerList = FTPConn.DirBurner();
                    var profileList = FTPConn.DirProfile();
                    foreach (FileInfo file in baselineList)
                    {
                        // The source joins the old directory and the FileInfo's text with a slash;
                        // the target prefixes the same text with /RECIPE/.
                        string from = string.Format("{0}/{1}", FTPConn.BaselineDirPath, file);
                        string to = string.Format("{0}{1}", "/RECIPE/", file);
                        FTPConn.Rename(from, to);
                    }

                    foreach (FileInfo file in burnerList)
                    {
                        string from = string.Format("{0}/{1}", FTPConn.BurnerRecipeDirPath, file);
                        string to = string.Format("{0}{1}", "/RECIPE/", file);
                        FTPConn.Rename(from, to);
                    }
                    foreach (FileInfo file in profileList)
                    {
                        string from = string.Format("{0}/{1}", FTPConn.ProfileRecipeDirPath, file);
                        string to = string.Format("{0}{1}", "/RECIPE/", file);
                        FTPConn.Rename(from, to);
                    }

                    // After the 2.0x moves, migration continues from the 2.1 layout, so the result
                    // also depends on that case.
                    return migrationResult && Migrate2Latest(DeviceTypes.BEIJER_IX_2_1);

                case DeviceTypes.BEIJER_IX_2_1:
                    throw new NotSupportedException("Migration from BEIJER_IX_2_1 is not implemented.");
                case DeviceTypes.BEIJER_IX_2_4:
                    throw new NotSupportedException("Migration from BEIJER_IX_2_4 is not implemented (already latest).");
            }
            return false; // not implemented
        }
        #endregion  M E T H O D S

        #region private methods

        private void _norvidorConn_DisconnectProcedure()
        {
            FTPConn?.CloseConnection();
        }

        /// <summary>
        /// Without an FTP connection this reports failure instead of throwing.
        /// </summary>
        private bool _norvidorConn_ConnectProcedure()
        {
            if (FTPConn == null)
            {
                return false;
            }
            return FTPConn.Connect(false);
        }

        #endregion private methods
        #region ILSR_IP
        /// <summary>
        /// The getter casts the base connection, which the constructor creates only when an address
        /// was given; assigning a client is not supported.
        /// </summary>
        public TcpClient Client { get => (_lsrConn as LSRTCP).Client; set => throw new NotSupportedException(); }
        public override string ToString()
        {
            return ((ILSR_IP)Connection).DeviceIP.ToString();
        }
        #endregion ILSR_IP

    }
}
