using LoringLoggingStatic;
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.Legacy;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.InterfaceLibrary.Beijer;
using roaster_core.InterfaceLibrary.LSRConnections;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net;

namespace roaster_core.InterfaceLibrary.Device
{
	/// <summary>
	/// Base for roaster and panel devices. Equality goes by the IP of the IP connection, and
	/// ordering by Name.
	/// </summary>
	public abstract class DeviceInterface : IComparable<DeviceInterface>, IEquatable<DeviceInterface>, IDisposable
	{
		private bool _disposed_value;

		protected DeviceTypes _devType;

		// Something like IP UDP, TCP, MODBUSTCP, COM, IEEE_488, etc
		protected ConnectionBase _lsrConn;  // 2021-02-08 changed from IRoasterDriver to ConnectionBase, allows flexible interface

		public abstract bool IsConnected { get; }

		public DeviceInterface()
		{
		}

		/// <summary>
		/// The single source of transmission
		/// </summary>
		public ConnectionBase Connection
		{
			get
			{
				return _lsrConn;
			}
			set
			{
				_lsrConn = value;
			}
		}

		public DeviceTypes DeviceType
		{
			get
			{
				return _devType;
			}
		}

		/// <summary>
		/// Friendly name of the device
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Now reconciles the ip address into it's type but also renders the ip address version
		/// </summary>
		/// <param name="deviceType"></param>
		/// <param name="deviceIP"></param>
		/// <returns></returns>
		internal static DeviceInterface DeviceFactory(DeviceTypes deviceType, string deviceIP)
		{

			if (string.IsNullOrEmpty(deviceIP))
			{
				// An empty string makes a device with no address rather than throwing; a malformed
				// string still throws in Parse.
				return DeviceFactory(deviceType, (IPAddress)null);
			}
			return DeviceFactory(deviceType, IPAddress.Parse(deviceIP));

		}


		/// <summary>
		/// Comparable for name
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public int CompareTo(DeviceInterface other)
		{
			// Throws if either Name is null.
			return Name.CompareTo(other.Name);
		}

		/// <summary>
		/// Connect is device specific so the parent object reference must perform the needed connect
		/// </summary>
		/// <returns></returns>
		public virtual bool Connect()
		{
			if (_lsrConn != null)
			{
				return _lsrConn.Connect(false);
			}
			return false;
		}

		/// <summary>
		/// Disconnect only the LSR portion
		/// </summary>
		public virtual void Disconnect()
		{
			if (_lsrConn != null)
			{
				_lsrConn.Disconnect();
			}
		}

		/// <summary>
		///  FOr only detecting LSR IP devices
		/// </summary>
		/// <param name="IPorCOM"></param>
		/// <returns></returns>
		public static DeviceInterface DetermineDevice(string IPorCOM)
		{
			if (string.IsNullOrEmpty(IPorCOM))
			{
				return new DeviceUnknown();
			}
			IPAddress outIP = null;
			if (IPAddress.TryParse(IPorCOM, out outIP))
			{
				// see if we can bind with it
				LLog.AppLog.Debug("Trying IP " + IPorCOM + " devices");
				if (outIP != null)
				{
					// The device must answer a ping before any protocol probe is tried; silent
					// hosts become DeviceUnknown with the address kept.
					if (IpTools.PingHost(outIP, IpTools.PINGTIMOUT, 1))
					{
						DeviceTypes beijerType = BEIJERDevice.DetermineBeijerType(outIP);
						if (beijerType == DeviceTypes.UNKNOWN)
						{
							LLog.AppLog.Debug($"IP {outIP} is not be Beijer Device.");
						}
						switch (beijerType)
						{
							case DeviceTypes.BEIJER_IX_2_0x:
								LLog.AppLog.Debug($"Trying IP {outIP} for BeijerIX 2.0x");
								var BeijerIX = new BeijerIX(outIP);
								// The Beijer type reported by DetermineBeijerType is checked again
								// by connecting; the type is read both before and after Disconnect
								// and has to match both times.
								BeijerIX.Connect();             // must test beijer by connect
								if (BeijerIX.DeviceType == DeviceTypes.BEIJER_IX_2_0x)
								{
									BeijerIX.Disconnect();
									if (BeijerIX.DeviceType == DeviceTypes.BEIJER_IX_2_0x)
									{
										return BeijerIX;
									}

								}
								BeijerIX.Disconnect();
								break;
							case DeviceTypes.BEIJER_IX_2_1:
								LLog.AppLog.Debug($"Trying IP {outIP} for BeijerIX2Dot1");
								var BeijerIX2Dot1 = new BeijerIX2Dot1(outIP);
								BeijerIX2Dot1.Connect();             // must test beijer by connect
								if (BeijerIX2Dot1.DeviceType == DeviceTypes.BEIJER_IX_2_1)
								{
									BeijerIX2Dot1.Disconnect();
									if (BeijerIX2Dot1.DeviceType == DeviceTypes.BEIJER_IX_2_1)
									{
										return BeijerIX2Dot1;
									}
								}
								BeijerIX2Dot1.Disconnect();
								break;
							case DeviceTypes.BEIJER_IX_2_4:
								LLog.AppLog.Debug($"Trying IP {outIP} for BeijerIX2Dot4");
								var BeijerIX2Dot4 = new BeijerIX2Dot4(outIP);
								BeijerIX2Dot4.Connect();             // must test Beijer by connect
								if (BeijerIX2Dot4.DeviceType == DeviceTypes.BEIJER_IX_2_4)
								{
									BeijerIX2Dot4.Disconnect();
									if (BeijerIX2Dot4.DeviceType == DeviceTypes.BEIJER_IX_2_4)
									{
										return BeijerIX2Dot4;
									}
								}
								BeijerIX2Dot4.Disconnect();
								break;
							case DeviceTypes.BEIJER_T100:
								return new BeijerT100(outIP);
							default:
								// what else could it be but automationdirect
								LLog.AppLog.Debug($"Trying IP {outIP} for H2Roaster");
								var H2Roaster = new HBRoaster(outIP);
								H2Roaster.Connect();        // must connect and ensure that it's validated.  Connectivty to AD will still happen with only a TCP connect if it's not a valid roaster 2021-02-06
								if (H2Roaster.IsConnected && H2Roaster.IsValidatedHBRoaster)
								{
									H2Roaster.Disconnect();
									return H2Roaster;
								}
								H2Roaster.Disconnect();
								break;
						}
					}
				}
				// Every failed probe falls back to an unknown device at the parsed address.
				return new DeviceUnknown(outIP);
			}
			// Strings that are not IP addresses are matched against local serial port names.
			List<string> availablePorts = new List<string>(SerialPort.GetPortNames());
			if (availablePorts.Contains(IPorCOM))
			{
				throw new NotImplementedException("COM _ftpPort devices are not yet implemented");
			}

			// established unknown
			return new DeviceUnknown(outIP);

		}

		/// <summary>
		/// We could make this future proof by moving to an attribute: reflection based mechanism
		/// </summary>
		/// <param name="deviceTypes"></param>
		/// <param name="iPAddress"></param>
		/// <returns></returns>
		public static DeviceInterface DeviceFactory(DeviceTypes deviceTypes, IPAddress iPAddress = null)
		{
			switch (deviceTypes)
			{
				case DeviceTypes.BEIJER_IX_2_0x:
					return new BeijerIX(iPAddress);
				case DeviceTypes.BEIJER_IX_2_1:
					return new BeijerIX2Dot1(iPAddress);
				case DeviceTypes.BEIJER_IX_2_4:
					return new BeijerIX2Dot4(iPAddress);
				case DeviceTypes.BEIJER_T100:
					return new BeijerT100(iPAddress);
				case DeviceTypes.HBROASTER:
					return new HBRoaster(iPAddress);
				case DeviceTypes.DLPLC_1dotX:
					return new NORVIDORLegacyRoaster(iPAddress);
				case DeviceTypes.H1ROASTER:
				// H1ROASTER has no concrete class here and falls through to DeviceUnknown.
				default:
					return new DeviceUnknown(iPAddress);
			}
		}

		/// <summary>
		/// What is defined as an equal DeviceInterface ... see also override of Equal and GetHashCode()
		/// </summary>
		/// <param name="Di2Compare"></param>
		/// <returns></returns>
		public bool Equals(DeviceInterface Di2Compare)
		{
			if (Di2Compare == null)
			{
				// nulls aren't equal
				return false;
			}
			if (this == Di2Compare)
			{
				// same references are ok
				return true;
			}
			// ok if they are both the same object type, then we can start testing the critical points.  
			if ((_lsrConn is ILSR_IP) && (Di2Compare.Connection is ILSR_IP))
			{
				var tcpiface = Di2Compare.Connection as ILSR_IP;
				var tcpobj = _lsrConn as ILSR_IP;
				if (object.Equals(tcpiface.DeviceIP, tcpobj.DeviceIP))
				{
					return true;                // in this case when the IP is equals both devices are equal
				}
			}
			return false;                       // if other tests don't work, the obj is not equal
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				// nulls aren't equal
				return false;
			}
			var di2Compare = obj as DeviceInterface;
			if (di2Compare == null)
			{
				return false;	//same as in Equals
			}
			return Equals(di2Compare);
		}

		public override int GetHashCode()
		{
			// The hash is by reference while Equals goes by IP, so two equal devices can hash
			// apart and hash-based lookups can miss them.
			return base.GetHashCode();
		}


		protected virtual void Dispose(bool disposing)
		{
			if(!_disposed_value)
			{
				_disposed_value = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
