using roaster_core.Globals;
using roaster_core.InterfaceLibrary.LSRConnections;
using System.Net;
using System.Net.Sockets;

namespace roaster_core.InterfaceLibrary.Device
{
	/// <summary>
	/// A device found at an address that could not be identified
	/// </summary>
	public class DeviceUnknown : DeviceInterface, ILSR_IP
	{
		public IPAddress DeviceIP { get; set; }

		/// <summary>
		/// Both accessors assume the connection is an LSRTCP and throw otherwise, including on the
		/// parameterless instance with no connection.
		/// </summary>
		public TcpClient Client
		{
			get
			{
				return ((LSRTCP)_lsrConn).Client;
			}
			set
			{
				((LSRTCP)_lsrConn).Client = value;
			}
		}

		/// <summary>
		/// Defaults to 21.
		/// </summary>
		public int Port { get; set; } = 21;

		public DeviceUnknown()
		{
			ContrustorCommon();
		}

		public DeviceUnknown(IPAddress ipAddr)
		{
			// Port 1 is passed to LSRTCP; Connect and IsConnected ping DeviceIP.
			DeviceIP = ipAddr;
			_lsrConn = new LSRTCP(ipAddr, 1);
			ContrustorCommon();
		}

		/// <summary>
		/// Shared constructor setup
		/// </summary>
		private void ContrustorCommon()
		{
			Name = "UNKNOWN";
			_devType = DeviceTypes.UNKNOWN;
		}

		public override bool Connect()
		{
			return IpTools.PingHost(DeviceIP, IpTools.PINGTIMOUT, 1);
		}

		public override void Disconnect()
		{
			base.Disconnect();
		}

		public override bool IsConnected
		{
			get
			{
				// Every read sends a live ping of up to one second.
				return IpTools.PingHost(DeviceIP, IpTools.PINGTIMOUT, 1);
			}
		}

		public override string ToString()
		{
			if (_lsrConn is ILSR_IP)
			{
				return string.Format("Unknown device at IP:{0}", (Connection as ILSR_IP).DeviceIP);
			}
			return "NO COMM";
		}
	}
}
