/*
 * Wraps a TcpClient for one device endpoint (DeviceIP, Port) behind ConnectionBase. IsConnected
 * reads the client's Connected flag and is false whenever the client is null. Connect builds a new
 * client for each attempt and raises ConnectionChanged after it connects. Disconnect closes and
 * drops the client, raising the event only if it had been connected. Both methods log errors
 * instead of throwing them.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;


namespace roaster_core.InterfaceLibrary.NORVIDORConnections
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class LSRTCP : ConnectionBase, ILSR_IP, IDisposable
    {

        public LSRTCP(IPAddress ipaddr, int ipport)
        {
            Port = ipport;
            DeviceIP = ipaddr;
            Client = CreateTCPClient();
        }
        public TcpClient Client { get; set; }
        public IPAddress DeviceIP { get; set; }

        public override bool IsConnected
        {
            get
            {
                return (Client?.Connected ?? false);
            }
        }

        public int Port { get; set; }
        internal TcpClient CreateTCPClient()
        {
            try
            {
                // On failure the error is logged and null is returned, so Client can be null.
                // Connect checks for that and tries to create the client again.
                return new TcpClient();
            }
            catch (Exception ex)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("LSRTCP CreateTCPClient", ex);
                return null;
            }
        }
        /// <summary>
        /// Returns IsConnected at the end, so a failed connect is logged and yields false. An
        /// exception from Connect skips the ConnectionChanged call.
        /// </summary>
        public override bool Connect(bool disconnectFirst = false)
        {
            if (IsConnected)
                return true;

            try
            {
                // A client left over from a dropped connection cannot connect again, so it is
                // released and replaced below.
                if (disconnectFirst || Client != null)
                    Disconnect();
                if (Client == null)
                    Client = CreateTCPClient();

                IPEndPoint deviceEndPoint = new IPEndPoint(DeviceIP, Port);
                this.Client.Connect(deviceEndPoint);
                ConnectionChanged?.Invoke(IsConnected);
            }
            catch (Exception ex)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("LSRTCP Connect " + ex.Message);
            }
            return IsConnected;
        }

        public override void Disconnect()
        {
            try
            {
                if (Client != null)
                {
                    // Captured before Close, because after the close IsConnected reports false and
                    // a change could no longer be detected.
                    bool wasConnected = IsConnected;
                    Client?.Close();
                    Client = null;
                    if (wasConnected)
                        ConnectionChanged?.Invoke(IsConnected);
                }
            }
            catch (Exception ex)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("LSRTCP Disconnect " + ex.Message);
            }
        }

        public override string ToString()
        {
            return string.Format("TCP:{0} with _ftpPort {1}.", this.DeviceIP, this.Port);
        }

        private string GetDebuggerDisplay()
        {
            return this.ToString();
        }


        #region IDisposable Support
        private bool _disposed_value = false;

        public override event ConnectionEvent ConnectionChanged;

        /// <summary>
        /// Closes and disposes the client without raising ConnectionChanged and without setting
        /// Client to null. The _disposed_value flag makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed_value)
            {
                if (disposing)
                {
                    if (Client != null)
                    {
                        Client.Close();
                        Client.Dispose();
                    }

                }
                _disposed_value = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
