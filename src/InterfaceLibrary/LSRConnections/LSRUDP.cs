using LoringLoggingStatic;
using System;
using System.ComponentModel;
using System.Net;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Collections.Generic;
using roaster_core.InterfaceLibrary.NetworkUtils;
using System.Threading;
using System.Diagnostics;

namespace roaster_core.InterfaceLibrary.LSRConnections
{
	/// <summary>
	/// Static helpers ping hosts, test TCP and UDP reachability and read MAC addresses by ARP; an
	/// instance only holds one device IP and its last ping result.
	/// </summary>
	public class LSRUDP
	{
		#region Statics
		static readonly LoringLogging.ILoringLogger _Log = LoringLoggingStatic.LLog.AppLog;
		static Exception socketexception;
		static private bool IsConnectionSuccessful = false;
		static ManualResetEvent TimeoutObject = new ManualResetEvent(false);
		static object _lockList = new object();
		static TcpClient _pendingTcp;

		public const int PINGTIMOUT = 1000; // Valid time such that you believe the connection is still valid

		[DllImport("Iphlpapi.dll", EntryPoint = "SendARP")]
		internal static extern int SendArp(Int32 destIpAddress, Int32 srcIpAddress, byte[] macAddress, ref Int32 macAddressLength);
		#endregion

		#region Object Data and Properties
		protected UdpClient _udpClient;

		protected IPAddress _ipAddress;
		protected bool _lastPing;
		#endregion

		/// <summary>
		/// Determines of a UDP exchange is possible
		/// </summary>
		/// <returns></returns>
		public static bool IsUDPServerUp(IPAddress ipaddr, int port, int timeout)
		{
			// The event, the exception and the success flag are shared statics, so two concurrent
			// checks would overwrite each other's result.
			TimeoutObject.Reset();
			socketexception = null;
			UdpClient client = new UdpClient();
			client.Client.SendTimeout = timeout;
			client.Client.ReceiveTimeout = timeout;
			client.Connect(ipaddr, port);
			Byte[] senddata = Encoding.UTF8.GetBytes("TEST");
			client.Send(senddata, senddata.Length);
			try
			{
				IPEndPoint anyIP = new IPEndPoint(IPAddress.Any, 0);
				client.Receive(ref anyIP);
				return true;
			}
			catch (SocketException sx)
			{
				// Error 10060 is a receive timeout: the datagram went out without an ICMP refusal,
				// so the host counts as up. Any other socket error falls through to false.
				if (sx.ErrorCode == 10060)
				{
					return true;
				}
			}
			return false;
		}

		public static bool IsTCPServerUp(string ipaddr, int port, int timeout)
		{
			return IsTCPServerUp(IPAddress.Parse(ipaddr), port, timeout);
		}


		/// <summary>
		/// Check TCP Service Connection works
		/// </summary>
		/// <param name="ipaddr"></param>
		/// <param name="port"></param>
		/// <param name="timeout"></param>
		/// <returns></returns>
		public static bool IsTCPServerUp(IPAddress ipaddr, int port, int timeout)
		{
			TcpClient tcp = new TcpClient();
			lock (_lockList)
			{
				TimeoutObject.Reset();
				socketexception = null;
				_pendingTcp = tcp;
			}
			IAsyncResult ar = tcp.BeginConnect(ipaddr, port, new AsyncCallback(CallBackMethod), tcp);

			// WaitOne returns true only once CallBackMethod has set the event, and the callback's
			// flag then holds the outcome.
			if (TimeoutObject.WaitOne(timeout, false))
			{
				if (IsConnectionSuccessful)
				{
					tcp.Close();
					return true;
				}
			}
			else
			{
				// On timeout the pending connect still owns the socket, so a background thread
				// waits for it to finish and closes it without blocking the caller.
				Thread closer = new Thread(new ThreadStart(() => WaitToCloseConnect(tcp, ar)));
				closer.IsBackground = true;
				closer.Start();
			}
			return false;
		}

		/// <summary>
		/// Support function returns the mac address of ip address.  
		/// Be sure to use ping class to prime the ARP table
		/// </summary>
		/// <param name="IP"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentException"></exception>
		/// <exception cref="Win32Exception"></exception>
		public static PhysicalAddress GetMacFromIP(IPAddress IP)
		{
			if (IP.AddressFamily != AddressFamily.InterNetwork)
			{
				throw new ArgumentException("suppoerts just IPv4 addresses");
			}
			int destIp = IpToInt(IP);
			// A zero source lets the system pick the outgoing interface.
			int srcIp = 0;
			byte[] macAddr = new byte[6];
			int macAddrLength = macAddr.Length;

			int sendARP_reply = SendArp(destIp, srcIp, macAddr, ref macAddrLength);
			// A non-zero reply is a Win32 error code, often because the ARP table holds no entry
			// for the address yet.
			if (sendARP_reply != 0)
			{
				throw new Win32Exception(sendARP_reply); // indicates error
			}
			return new System.Net.NetworkInformation.PhysicalAddress(macAddr);
		}

		/// <summary>
		/// For support the get mac process
		/// </summary>
		/// <param name="IP"></param>
		/// <returns></returns>
		private static int IpToInt(IPAddress IP)
		{
			// Reads the four IPv4 bytes in order with no byte swap, which is the layout SendARP
			// expects on little-endian Windows.
			byte[] myBytes = IP.GetAddressBytes();
			return BitConverter.ToInt32(myBytes, 0);
		}

		/// <summary>
		/// Using MAc Address Bytes[0] [1] and [2] with Beijer and AutomationDirect masks check if the mac address falls within the range of the entity
		/// 
		/// issues the Lib.NetworkUtil Scout..() to ensure that the list is unisituated at the time of the call
		/// </summary>
		/// <returns></returns>
		public static Tuple<List<IPAddress>, List<IPAddress>> LookForAllLoringIPDevices()
		{
			// The scan refreshes the MAC-to-IP map before it is read. Keys are upper-cased because
			// PhysicalAddress.Parse needs upper-case hex.
			Scout.Scan(null);
			List<IPAddress> beijers = new List<IPAddress>();
			List<IPAddress> GERs = new List<IPAddress>();
			// Returns (Beijer panels, AutomationDirect PLCs); any other prefix is only logged and
			// left out of both lists.
			foreach (var item in roaster_core.InterfaceLibrary.NetworkUtils.Scout.MacToIpaMap)
			{
				var phys = PhysicalAddress.Parse(item.Key.ToUpper());
				var ipa = IPAddress.Parse(item.Value);
				if (IsBeijer(phys))
				{
					beijers.Add(ipa);
				}
				else if (IsAutomationDirect(phys))
				{
					GERs.Add(ipa);
				}
				else
				{
					_Log.Error(string.Format("Unrecognized MAC address \"{0}\" IP address \"{1}\"", phys.ToString(), ipa.ToString()));
				}
			}

			return new Tuple<List<IPAddress>, List<IPAddress>>(beijers, GERs);
		}


		public static bool IsBeijer(PhysicalAddress pa)
		{
			if (pa != null)
			{
				byte[] pabytes = pa.GetAddressBytes();
				if (pabytes.Length == 6)
				{
					int pa0 = pabytes[0];
					int pa1 = pabytes[1];
					int pa2 = pabytes[2];
					// Matches only the first three bytes, the vendor prefix, so a MAC like
					// 00-50-6C-12-34-56 gives true. Null or non-6-byte addresses give false.
					return (pa0 == 0 && pa1 == 0x50 && pa2 == 0x6C);
				}
			}
			return false;
		}

		public static bool IsAutomationDirect(PhysicalAddress pa)
		{
			if (pa != null)
			{
				byte[] pabytes = pa.GetAddressBytes();
				if (pabytes.Length == 6)
				{
					int pa0 = pabytes[0];
					int pa1 = pabytes[1];
					int pa2 = pabytes[2];
					return (pa0 == 0 && pa1 == 0xE0 && pa2 == 0x62);
				}
			}
			return false;
		}

		/// <summary>
		/// Called back from a an asyncronous process _once_    (be sure it's not called multiple times)
		/// see BeginConnect()
		/// </summary>
		/// <param name="asyncresult"></param>
		private static void CallBackMethod(IAsyncResult asyncresult)
		{
			var tcp = asyncresult.AsyncState as TcpClient;
			// The outcome is kept locally so that a throwing EndConnect leaves it false.
			bool connected = false;
			Exception error = null;
			try
			{
				if (tcp.Client != null)			// be sure connection is still open
				{
					tcp.EndConnect(asyncresult);
					connected = true;
				}
			}
			catch (Exception ex)
			{
				error = ex;
				LLog.AppLog.Error("CallBackMethod " + ex.Message);
			}
			finally
			{
				// Set in finally so IsTCPServerUp's wait always ends, whether the connect worked
				// or not; only the connect of the check still pending publishes its outcome.
				lock (_lockList)
				{
					if (tcp == _pendingTcp)
					{
						IsConnectionSuccessful = connected;
						socketexception = error;
						TimeoutObject.Set();
					}
				}
			}
		}

		/// <summary>
		/// Releases the AsyncOperation (ar) of the connect if it has completed, and closes the connection
		/// </summary>
		/// <param name="tcp"></param>
		/// <param name="ar"></param>
		private static void WaitToCloseConnect(TcpClient tcp, IAsyncResult ar)
		{
			try
			{
				if (tcp != null)
				{
					if (ar != null)
					{
						// Wait for it ... Wait for it
						tcp.EndConnect(ar);
					}
					tcp.Close();
				}
			}
			catch
			{
				// we don't care
			}
		}

		/// <summary>
		/// Basic consturctor for objects for other purposes
		/// </summary>
		/// <param name="ipaddr"></param>
		public LSRUDP(IPAddress ipaddr)
		{
			_ipAddress = ipaddr;
		}

		/// <summary>
		/// Use this for a quick chck to see if the device is still reachable
		/// </summary>
		public bool LastPingOk
		{
			get
			{
				return _lastPing;
			}
		}

		/// <summary>
		/// Use to determine if internet is accessable for SMTP, google, and writing debug log
		/// </summary>
		/// <returns></returns>
		public static bool InternetIsConnected()
		{
			string checkHost1 = IpTools.InternetCheckHosts[0];
			string checkHost2 = IpTools.InternetCheckHosts[1];
			string checkHost3 = IpTools.InternetCheckHosts[2];
			bool returnvalue = false;
			try
			{
				// The three public resolvers are tried in turn and the first reply wins, so at
				// most three one-second pings are sent.
				if (PingHost(checkHost1))
				{
					returnvalue = true;
					return returnvalue;
				}
				if (PingHost(checkHost2))
				{
					returnvalue = true;
					return returnvalue;
				}
				if (PingHost(checkHost3))
				{
					returnvalue = true;
					return returnvalue;
				}
				// If any of the above succeed we declare that there is internet connectivity
			}
			catch (Exception ex)
			{
				LLog.AppLog.Error("Disconnect " + ex.Message);
			}
			return returnvalue;
		}

		/// <summary>
		/// Helpful to this file
		/// </summary>
		/// <param name="host"></param>
		/// <returns></returns>
		public static PingReply PingHostName(string host)
		{
			PingReply result = null;
			// TTL 128 with DontFragment set, a 32-byte payload and a PINGTIMOUT wait of one
			// second.
			PingOptions options = new PingOptions(128, true);
			Ping myPing = new Ping();
			byte[] buffer = new byte[32];
			try
			{
				result = myPing.Send(host, PINGTIMOUT, buffer, options);
				if (result != null)
				{
					System.Diagnostics.Debug.WriteLine("PingStatus:" + result.Status);
				}
			}
			catch (PingException pex)
			{
				LLog.AppLog.Error("PingException " + pex.Message);
			}
			catch (SocketException sx)
			{
				LLog.AppLog.Error("Ping SocketException " + sx.Message);
			}
			// Null when the ping threw a PingException or SocketException; a timeout still returns
			// a reply with a non-success status.
			return result;
		}

		/// <summary>
		/// Checks that the mail server is reachable
		/// </summary>
		/// <returns></returns>
		public static bool CheckLSRSendMailServer()
		{
			try
			{
				IPHostEntry serverIPs = Dns.GetHostEntry(IpTools.MailServerHost);
				if (serverIPs != null && serverIPs.AddressList.Length != 0)
				{
					// Only the first resolved address is pinged, so a host that drops ICMP reports
					// false even if mail works.
					var ipAddr = serverIPs.AddressList[0];
					return PingHost(ipAddr);
				}
				else
					return false;
			}
			catch (Exception ex)
			{
				LLog.AppLog.Error("CheckLSRSendMailServer " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Ping host using string
		/// </summary>
		/// <param name="host"></param>
		/// <returns></returns>
		public static bool PingHost(string host)
		{
			try
			{
				// Only literal addresses are accepted; a host name fails to parse and is logged as
				// false.
				IPAddress ip = IPAddress.Parse(host);
				return PingHost(ip);
			}
			catch (Exception ex)
			{
				LLog.AppLog.Error("PingHost " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Primary use for Ping Host is for Netowrk devices.  2021-02-08: Object UDP is now implemented as a LSRConnection Object
		/// </summary>
		/// <param name="host"></param>
		/// <returns></returns>
		public static bool PingHost(IPAddress host)
		{
			bool pingresult = false;
			PingOptions options = new PingOptions(128, true);
			Ping myPing = new Ping();
			byte[] buffer = new byte[32];
			try
			{
				PingReply prObj = myPing.Send(host, PINGTIMOUT, buffer, options);

				if (prObj != null)
				{
					if (prObj.Status == IPStatus.Success)
					{
						if (prObj.Status == IPStatus.Success)
						{
							pingresult = true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				_Log.Debug("PingException:" + ex.Message);
			}
			return pingresult;
		}

		/// <summary>
		/// Essentially the same as a regular PingHost but will attempt to retrieve the MAC address of the device
		/// </summary>
		/// <param name="host"></param>
		/// <param name="phy"></param>
		/// <returns></returns>
		public static bool PingHost(IPAddress host, out PhysicalAddress phy)
		{
			bool pingresult = false;
			PingOptions options = new PingOptions(128, true);
			Ping myPing = new Ping();
			byte[] buffer = new byte[32];
			phy = null;
			try
			{
				PingReply prObj = myPing.Send(host, PINGTIMOUT, buffer, options);

				if (prObj != null)
				{
					if (prObj.Status == IPStatus.Success)
					{
						if (prObj.Status == IPStatus.Success)
						{
							pingresult = true;
							// Only a successful reply looks up the MAC, since the ping should have
							// filled the ARP table. If the lookup throws, the method still returns
							// false and phy stays null.
							phy = GetMacFromIP(prObj.Address);
						}
					}
				}
			}
			catch (Exception ex)
			{
				_Log.Debug("PingException:" + ex.Message);
			}
			return pingresult;
		}

		/// <summary>
		/// This sets the ip address which guarantees a new sequence of operation
		/// </summary>
		/// <param name="PLCIPAddress"></param>
		/// <exception cref="Exception"></exception>
		public void EstablishIPAddress(string PLCIPAddress)
		{
			try
			{
				var ipaddr = IPAddress.Parse(PLCIPAddress);
				EstablishIPAddress(ipaddr);
			}
			catch (Exception)
			{
				// Any parse failure, including null, is turned into a plain Exception and the
				// original exception is lost.
				throw new Exception("Bad IP Address");
			}
		}

		/// <summary>
		/// Setter Method for IP address (must reconnect if already connected)
		/// </summary>
		/// <param name="ipaddr"></param>
		public void EstablishIPAddress(IPAddress ipaddr)
		{
			// A null address keeps the earlier _ipAddress and only clears _lastPing.
			if (ipaddr == null)
			{
				_lastPing = false;
				return;
			}
			_ipAddress = ipaddr;
			_lastPing = PingHost(_ipAddress);				// be sure device is legit
		}

		/// <summary>
		/// Convienence
		/// </summary>
		public IPAddress DeviceIP
		{
			get
			{
				return _ipAddress;
			}
			set
			{
				_ipAddress = value;
			}
		}

		/// <summary>
		/// Displays object ip
		/// (used in HBConntroller)
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Throws if no address was ever set.
			return _ipAddress.ToString();
		}

		/// <summary>
		/// object property for raw UDP port
		/// </summary>
		public UdpClient ClientPortal
		{
			get
			{
				return _udpClient;
			}
			set
			{
				_udpClient = value;
			}
		}

		/// <summary>
		/// Returns the UDP connection status on LSRTCP object
		/// </summary>
		public bool IsConnected
		{
			get
			{
				throw new NotImplementedException();
			}
		}
	}
}
