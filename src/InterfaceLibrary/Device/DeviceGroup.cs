using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.InterfaceLibrary.Beijer;
using roaster_core.InterfaceLibrary.LSRConnections;
using roaster_core.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Net;

namespace roaster_core.InterfaceLibrary.Device
{
	/// <summary>
	/// Naming convention of this is a trick of naming historical artifact.
	/// This is a group of Devices
	/// </summary>
	[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public class DeviceGroup : IList<DeviceInterface>
	{
		public delegate void DeviceGroupEventHandler(DeviceGroup sender);
		public event DeviceGroupEventHandler ConfigurationChanged;

		/// <summary>
		/// In the list at all times so you can bind elements to it (usually for CollectionView)
		/// </summary>
		ObservableCollection<DeviceInterface> Devices { get; } = new ObservableCollection<DeviceInterface>();

		/// <summary>
		/// Only possble constructor
		/// </summary>
		/// <param name="DGName"></param>
		public DeviceGroup(string DGName)
		{
			Name = DGName;
			// Any add, remove, replace or reset of the inner collection raises
			// ConfigurationChanged; moves made while sorting do not.
			Devices.CollectionChanged += Devices_CollectionChanged;    // only to determine fi we should warn the calling object that the list has been modified
		}

		/// <summary>
		/// Event handler for group modification.  We simply throw a different event to indicate that this group can be used 
		/// by the calling obkect
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Devices_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Replace:
				case NotifyCollectionChangedAction.Reset:
					if (ConfigurationChanged != null)
					{
						ConfigurationChanged(this);
					}
					break;
				default:
					break;
			}
		}

		public int Count
		{
			get
			{
				return Devices.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// user named
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Displayed for debugger
		/// </summary>
		/// <returns></returns>
		private string GetDebuggerDisplay()
		{
			return ToString();
		}

		/// <summary>
		/// internal function for Add
		/// </summary>
		/// <param name="du"></param>
		/// <returns></returns>
		private bool SafeAdd(DeviceInterface du)
		{
			if (du != null)
			{
				Devices.Add(du);
				// The whole list is resorted after each add, so AddRange raises one change event
				// per item, each followed by a sort.
				Sort();
			}
			// Always returns false, even when the item was added.
			return false;
		}

		/// <summary>
		/// Basic IList<T> interface
		/// </summary>
		/// <param name="item"></param>
		public void Add(DeviceInterface item)
		{
			SafeAdd(item);
		}

		/// <summary>
		/// Basic IList<T> interface
		/// </summary>
		/// <param name="items"></param>
		public void AddRange(IEnumerable<DeviceInterface> items)
		{
			foreach (var item in items)
			{
				SafeAdd(item);
			}
		}

		/// <summary>
		/// Basic IList<T> interface
		/// </summary>
		public void Clear()
		{
			Devices.Clear();
		}

		public bool Contains(DeviceInterface du)
		{
			return Devices.Contains(du);
		}

		/// <summary>
		/// Extention so you can check devices by IP address
		/// </summary>
		/// <param name="ipaddr"></param>
		/// <returns></returns>
		public bool Contains(IPAddress ipaddr)
		{
			return Devices.Any(dev => (dev.Connection is ILSR_IP) && (dev.Connection as ILSR_IP).DeviceIP?.Equals(ipaddr) == true);
		}

		/// <summary>
		/// Array interface
		/// </summary>
		/// <param name="array"></param>
		/// <param name="arrayIndex"></param>
		public void CopyTo(DeviceInterface[] array, int arrayIndex)
		{
			Devices.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Loop executor
		/// </summary>
		/// <returns></returns>
		public IEnumerator<DeviceInterface> GetEnumerator()
		{
			return Devices.GetEnumerator();
		}

		/// <summary>
		/// Basic IList<T> interface
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public int IndexOf(DeviceInterface item)
		{
			return Devices.IndexOf(item);
		}

		/// <summary>
		/// Basic IList<T> interface
		/// </summary>
		/// <param name="index"></param>
		/// <param name="item"></param>
		public void Insert(int index, DeviceInterface item)
		{
			// Insert and the indexer set skip the sort, so the order can break until the next Add
			// or Sort.
			Devices.Insert(index, item);
		}

		/// <summary>
		///  Basic IList<T> interface
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public bool Remove(DeviceInterface item)
		{
			return Devices.Remove(item);
		}

		/// <summary>
		/// Basic IList<T> interface
		/// </summary>
		/// <param name="index"></param>
		public void RemoveAt(int index)
		{
			Devices.RemoveAt(index);
		}

		/// <summary>
		/// Search by device
		/// </summary>
		/// <param name="du"></param>
		/// <returns></returns>
		public DeviceInterface Search(DeviceInterface du)
		{
			// Compares by reference, not by the IP-based Equals.
			return Devices.FirstOrDefault(dev => dev == du);
		}

		/// <summary>
		/// Return a pretty string reflecting the data in the object
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return "Group: " + Name + " " + string.Join(", ", Devices);
		}

		/// <summary>
		/// Non typed List<> functions
		/// </summary>
		/// <returns></returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return Devices.GetEnumerator();
		}

		/// <summary>
		/// Basic IList<T> interface
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public DeviceInterface this[int index]
		{
			get { return Devices[index]; }
			set
			{
				Devices[index] = value;
			}
		}

		/// <summary>
		/// SortsDevices with a comparator
		/// </summary>
		public void Sort()
		{
			// Sort is a helper for ObservableCollection in roaster_core.Utils.
			Devices.Sort(DeviceCompare);
		}

		/// <summary>
		/// Tries to order the devices by type of device and by the IPAddress of the device
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		private int DeviceCompare(DeviceInterface x, DeviceInterface y)
		{
			if (x is HBRoaster)
			{
				var xBeijer = x as HBRoaster;
				if (y is HBRoaster)
				{
					var yBeijer = y as HBRoaster;
					// Two roasters are ordered by their MBIpInterface address.
					return (IPCompare(xBeijer.MBIpInterface.DeviceIP, yBeijer.MBIpInterface.DeviceIP));
				}
			}
			if (x is HBRoaster)
				return -1;
			if (y is HBRoaster)
				return 1;
			if (x is BEIJERDevice)
			{
				var xBeijer = x as BEIJERDevice;
				if (y is BEIJERDevice)
				{
					var yBeijer = y as BEIJERDevice;
					return (IPCompare(xBeijer.FTPConn.DeviceIP, yBeijer.FTPConn.DeviceIP));
				}
			}
			if (x is BEIJERDevice)
				return -1;
			if (y is BEIJERDevice)
				return 1;
			//shouldn't happen but ok
			if (x is HBRoaster)
			{
				var xBeijer = x as HBRoaster;
				if (y is HBRoaster)
				{
					var yBeijer = y as HBRoaster;
					return (IPCompare(xBeijer.MBIpInterface.DeviceIP, yBeijer.MBIpInterface.DeviceIP));
				}
			}
			if (x.Connection is ILSR_IP && y.Connection is ILSR_IP)
			{
				var xcomms = x.Connection as ILSR_IP;
				var ycomms = y.Connection as ILSR_IP;
				return IPCompare(xcomms.DeviceIP, ycomms.DeviceIP);
			}
			// Devices without IP connections count as equal, so their relative order is not
			// defined.
			return 0;
		}

		/// <summary>
		/// Subsidiary
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		private int IPCompare(IPAddress x, IPAddress y)
		{
			var a = x.GetAddressBytes();
			var b = y.GetAddressBytes();
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] < b[i])
				{
					return -1;
				}
				else if (a[i] > b[i])
				{
					return 1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Pass in the() => evaulation to conditionally remove entries from the list via RemoveAll
		/// </summary>
		/// <param name="evaluation"></param>
		internal void RemoveAll(Func<object,bool> evaluation)
		{
			Devices.RemoveAll(dev => evaluation(dev));
		}
	}
}
