using RalrinorLoggingStatic;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.InterfaceLibrary.Beijer;
using roaster_core.InterfaceLibrary.Device;
using roaster_core.InterfaceLibrary.LSRConnections;
using roaster_core.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text.Json.Serialization;

namespace roaster_core.Managers
{
    /// <summary>
    /// Owns three views of one device set: Devices holds every device, Groups holds named subsets
    /// of Devices, and Ungrouped is rebuilt from those two by Refresh rather than edited directly.
    /// </summary>
    public class DeviceManager : IDisposable, INotifyPropertyChanged
    {
        #region IDisposable Support

        /// <summary>
        /// To detect redundant calls to dispose()
        /// </summary>
        private bool _disposed_value = false;

        #endregion IDisposable Support

        #region Public Properties

        /// <summary>
        /// Devices maintained by manager
        /// </summary>
        public ObservableCollection<DeviceInterface> Devices { get; } = new ObservableCollection<DeviceInterface>();

        /// <summary>
        /// Grouped devices list
        /// </summary>
        public ObservableCollection<DeviceGroup> Groups { get; } = new ObservableCollection<DeviceGroup>();

        /// <summary>
        /// Devices NOT included in groups list
        /// </summary>
        public ObservableCollection<DeviceInterface> Ungrouped { get; } = new ObservableCollection<DeviceInterface>();

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Default <see cref="DeviceManager"/>
        /// </summary>
        public DeviceManager()
        {
            CommonConstructor();
        }

        /// <summary>
        /// <see cref="DeviceManager"/> initialized with loaded configuration
        /// </summary>
        /// <param name="deviceManagerConfig"></param>
        public DeviceManager(string deviceManagerConfig = null)
        {
            // Events are wired before loading, so a configuration passed in here raises
            // ConfigurationChanged during construction, before any caller can subscribe.
            CommonConstructor();
            if (!String.IsNullOrEmpty(deviceManagerConfig))
            {
                LoadConfigurationString(deviceManagerConfig);
            }
        }

        /// <summary>
        /// Apply common constructor tasks here
        /// </summary>
        void CommonConstructor()
        {
            // Ungrouped is not watched, so its rebuilds never raise ConfigurationChanged; group
            // membership edits reach it only through each group's own event.
            Devices.CollectionChanged += CollectionChanged;
            Groups.CollectionChanged += CollectionChanged;
        }

        /// <summary>
        /// Any change to the device manager triggers this event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"><see cref="NotifyCollectionChangedEventArgs"/></param>
        void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Move is left out, so reordering a collection, including Sort where it moves items,
            // does not prompt a save.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Reset:
                    ConfigurationChanged?.Invoke(this);
                    break;

                default:
                    break;
            }
        }

        #endregion Constructors

        #region Public Events

        /// <summary>
        /// Used to update GUI when changes have been applied
        /// </summary>
        public event DeviceManagerEventHandler ManagerRefreshed;

        /// <summary>
        /// Used to prompt caller WRT saving configuration
        /// </summary>
        public event DeviceManagerEventHandler ConfigurationChanged;

        #endregion Public Events

        #region Public Enums, Structs, and Delegates

        /// <summary>
        /// Delegate <see cref="DeviceManager"/> changes
        /// </summary>
        /// <param name="sender"></param>
        public delegate void DeviceManagerEventHandler(DeviceManager sender);

        #endregion Public Enums, Structs, and Delegates

        #region INotifyPropertyChanged

        // INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion INotifyPropertyChanged

        #region Worker Variables

        /// <summary>
        /// Verify that the system loaded properly
        /// </summary>
        bool loaded = false;

        /// <summary>
        /// we are loading configuration
        /// </summary>
        bool loading = false;

        #endregion Worker Variables

        #region Public Properties - worker

        /// <summary>
        /// Verify that the system loaded properly
        /// </summary>
        [JsonIgnore]
        public bool Loaded
        {
            get { return loaded; }
            set
            {
                if (loaded == value)
                    return;

                loaded = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Loaded)));
            }
        }

        /// <summary>
        /// we are loading configuration
        /// </summary>
        [JsonIgnore]
        public bool Loading
        {
            get { return loading; }
            set
            {
                if (loading == value)
                    return;

                loading = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Loading)));
            }
        }

        #endregion Public Properties - worker

        #region Workers

        /// <summary>
        /// Populates all the observable collections to their initial states
        /// </summary>
        void ClearAllManagerLists()
        {
            foreach (DeviceInterface dev in Devices)
            {
                dev.Disconnect();
                dev.Dispose();
            }
            this.Ungrouped.Clear();
            this.Devices.Clear();
            this.Groups.Clear();
        }

        /// <summary>
        /// Run through the "loaded" config devices and populate the Devices list
        /// </summary>
        /// <param name="dmc"></param>
        void CreateAllDevicesFromConfiguration(DeviceManagerConfig dmc)
        {
            // Relies on the factory for one device per config entry; duplicate IPs have already
            // been collapsed by DeviceManagerConfig.Load.
            if (dmc == null)
            {
                return;
            }
            Devices.AddRange(dmc.Devices.Select(x => DeviceInterface.DeviceFactory(x.DeviceType, x.DeviceIP)));
            Devices.Sort();
        }

        /// <summary>
        /// Creates array of <see cref="DeviceGroup"/> and populates accordingly
        /// </summary>
        /// <param name="dmc"><see cref="DeviceManagerConfig"/></param>
        void ExtractGroupsFromConfigurationWithLoadedDevices(DeviceManagerConfig dmc)
        {
            // Group membership is matched by IP text, so a config address that no loaded device
            // has is dropped silently, and non-IP devices can never be restored into a group.
            List<DeviceGroup> tmpGrpList = new List<DeviceGroup>();
            foreach (var grp_config in dmc.Groups)
            {
                DeviceGroup newgrp = new DeviceGroup(grp_config.Name);
                newgrp.AddRange(Devices.Where(x =>
                {
                    if (x.Connection is ILSR_IP ilsr_ip)
                    {
                        return grp_config.DeviceAddress.Contains(ilsr_ip.DeviceIP?.ToString() ?? string.Empty);
                    }
                    return false;
                }));
                newgrp.Sort();
                tmpGrpList.Add(newgrp);
                // Subscribed after the devices are added, so filling the group here does not
                // itself raise ConfigurationChanged.
                newgrp.ConfigurationChanged += Dg2Add_ConfigurationChanged;
            }
            // Groups are added sorted by name in one batch; with an empty Groups list in the
            // config, this adds nothing.
            Groups.AddRange(tmpGrpList.OrderBy(x => x.Name));
        }

        /// <summary>
        /// Populates the <see cref="Ungrouped"/> list.
        /// </summary>
        void GatherWhatIsLeftForTheUngroupedDevices()
        {
            Ungrouped.Clear();
            // Membership is tested by each group's Contains, so a device counts as grouped if it
            // appears in any group.
            this.Ungrouped.AddRange(Devices.Where(x => !Groups.Any(y => y.Contains(x))));
            this.Ungrouped.Sort();
        }

        /// <summary>
        /// Removes devices from any missing Device Groups
        /// Searches all devices for membership in any group
        /// Triggers ManagerRefreshed event
        /// </summary>
        void Refresh()
        {
            // Drops group entries that no longer exist in Devices before Ungrouped is rebuilt, so
            // the three lists agree when ManagerRefreshed fires.
            foreach (DeviceGroup grp in Groups)
            {
                grp.RemoveAll(x => !Devices.Contains(x));
            }
            GatherWhatIsLeftForTheUngroupedDevices();
            ManagerRefreshed?.Invoke(this);
        }

        #endregion Workers

        #region Public Methods

        /// <summary>
        /// Adds a new Group to the <see cref="Groups"/> collection
        /// </summary>
        /// <param name="GroupName"></param>
        /// <returns></returns>
        public DeviceGroup AddGroup(string GroupName)
        {
            DeviceGroup newgrp = new DeviceGroup(GroupName);
            newgrp.ConfigurationChanged += Dg2Add_ConfigurationChanged;
            Groups.Add(newgrp);
            return newgrp;
        }

        void Dg2Add_ConfigurationChanged(DeviceGroup sender)
        {
            ConfigurationChanged?.Invoke(this);
        }

        /// <summary>
        /// Adds Devices to groups based on the Roaster ID
        /// Loads devices if necessary
        /// </summary>
        public void AutoGroup()
        {
            // Keyed by roaster ID text; when two roasters report the same ID, only the first one
            // in Devices order is kept.
            var roasters = new Dictionary<string, DeviceInterface>();

            foreach (var di in this.Devices)
            {
                // Roasters are collected in a first pass so that each panel in the second pass can
                // find its roaster whatever their order in Devices.
                if (di is HBRoaster hbr)
                {
                    // Load if needed
                    if (!hbr.IsConnected)
                    {
                        hbr.Connect();
                    }

                    // Add to hashset if RoasterID is known
                    if (hbr.Info.RoasterID.LastUpdate != DateTime.MinValue
                        && !roasters.ContainsKey(hbr.Info.RoasterID.ToString())
                        )
                    {
                        roasters.Add(hbr.Info.RoasterID.ToString(), hbr);
                    }
                }
            }
            foreach (var di in this.Devices)
            {
                if (di is BEIJERDevice bdi)
                {
                    // Stays empty for panel types other than the two handled below, and those
                    // panels are never paired.
                    var ID = string.Empty;
                    // Load if needed
                    if (di is BeijerIX2Dot1 ix2d1)
                    {
                        if (!ix2d1.Modbus.Connection.IsConnected)
                        {
                            ix2d1.Connect();
                        }
                        if (ix2d1.Modbus.Info.RoasterID.LastUpdate != DateTime.MinValue)
                        {
                            ID = ix2d1.Modbus.Info.RoasterID.Text;
                        }
                    }
                    else if (di is BeijerIX2Dot4 ix2d4)
                    {
                        if (!ix2d4.Modbus.Connection.IsConnected)
                        {
                            ix2d4.Connect();
                        }
                        if (ix2d4.Modbus.Info.RoasterID.LastUpdate != DateTime.MinValue)
                        {
                            ID = ix2d4.Modbus.Info.RoasterID.Text;
                        }
                    }
                    // The group is named after the roaster ID, so running this again reuses the
                    // same group instead of making a new one.
                    if (!String.IsNullOrEmpty(ID)
                        && roasters.ContainsKey(ID)
                        )
                    {
                        HBRoaster hbr = roasters[ID] as HBRoaster;
                        DeviceGroup DG = GetGroup(ID);
                        if (DG == null)
                        {
                            DG = AddGroup(ID);
                        }
                        // Each move takes the device out of every other group first, so a device
                        // ends up in exactly one group; every move also runs Refresh.
                        MoveDeviceToGroup(DG, hbr);
                        MoveDeviceToGroup(DG, bdi);
                    }
                }
            }
        }

        /// <summary>
        /// Check if ipaddr is already in list
        /// </summary>
        /// <param name="ipaddr"></param>
        /// <returns>True if device is included somewhere in the tree</returns>
        public bool Contains(IPAddress ipaddr)
        {
            if (ipaddr == null)
            {
                return false;
            }
            // Matches only devices whose connection is IP based; other devices can never match an
            // address.
            return Devices.Any(x =>
            {
                if (x.Connection is ILSR_IP ilsr_ip)
                {
                    return ipaddr.Equals(ilsr_ip.DeviceIP);
                }
                return false;
            });
        }

        /// <summary>
        /// Check if DeviceInterface is currently in list
        /// </summary>
        /// <param name="DICandidate"><see cref="DeviceInterface"/></param>
        /// <returns>True if device is included somewhere in the tree</returns>
        public bool Contains(DeviceInterface DICandidate)
        {
            if (DICandidate == null)
            {
                return false;
            }
            return Devices.Contains(DICandidate);
        }

        /// <summary>
        /// Removed a group from the group's collection
        /// </summary>
        /// <param name="Dg2Remove"><see cref="DeviceGroup"/></param>
        public void DeleteGroup(DeviceGroup Dg2Remove)
        {
            // Matches by reference or by name, so a different group object with the same name
            // deletes the stored group.
            DeviceGroup tmp = SearchGroups(Dg2Remove);
            if (tmp != null)
            {
                Groups.Remove(tmp);
                Refresh();
            }
        }

        /// <summary>
        /// Exports the current configuration to a serialized string
        /// </summary>
        /// <returns></returns>
        public string ExportConfiguration()
        {
            // Non-IP devices are written with an empty IP; on load, all empty-IP entries collapse
            // into one because duplicates are removed by IP.
            DeviceManagerConfig tmp = new DeviceManagerConfig();
            tmp.Devices.AddRange(Devices.Select(x =>
            {
                DeviceConfig devconf = new DeviceConfig();
                if (x.Connection is ILSR_IP ilsr_ip)
                {
                    devconf.DeviceIP = ilsr_ip.DeviceIP?.ToString() ?? string.Empty;
                }
                else
                {
                    devconf.DeviceIP = string.Empty;
                }
                devconf.DeviceType = x.DeviceType;
                return devconf;
            }));
            tmp.Groups.AddRange(Groups.Select(x =>
            {
                // Select gives us a list of the Devices in the group, so we need to convert it to a list of IPs as strings.
                DeviceGroupConfig dgc = new DeviceGroupConfig
                {
                    Name = x.Name,
                    DeviceAddress = new List<string>(x.Select(y =>
                    {
                        if (y.Connection is ILSR_IP ilsr_ip)
                        {
                            return ilsr_ip.DeviceIP?.ToString() ?? string.Empty;
                        }
                        else
                        {
                            return string.Empty;
                        }
                    }))
                };
                return dgc;
            }));

            return tmp.Serialize();
        }

        /// <summary>
        /// Retrieves the <see cref="DeviceInterface"/> for a given index
        /// </summary>
        /// <param name="idx"></param>
        /// <returns>
        /// null if index out of range, 
        /// or when device is not found
        /// </returns>
        public DeviceInterface GetDevice(int idx)
        {
            return (idx < 0 || idx >= Devices.Count) ? null : Devices[idx];
        }

        /// <summary>
        /// Returns group for a given name
        /// </summary>
        /// <param name="groupname"></param>
        /// <returns></returns>
        public DeviceGroup GetGroup(string groupname)
        {
            if (String.IsNullOrEmpty(groupname))
            {
                return null;
            }
            // Takes the first match when names repeat; group names are not forced to be unique
            // when groups are added.
            return Groups.FirstOrDefault(x => x.Name == groupname);
        }

        /// <summary>
        /// Retrieves the <see cref="DeviceGroup"/> on a given index
        /// </summary>
        /// <param name="idx"></param>
        /// <returns>
        /// null if index out of range, or device not found
        /// </returns>
        public DeviceGroup GetGroup(int idx)
        {
            return (idx < 0 || idx >= Groups.Count) ? null : Groups[idx];
        }

        /// <summary>
        /// Verify if a given <see cref="DeviceInterface"/> is in a group.
        /// </summary>
        /// <param name="deviceInterface"><see cref="DeviceInterface"/></param>
        /// <returns></returns>
        public bool IsInAGroup(DeviceInterface deviceInterface)
        {
            return Groups.Any(dg => dg.Contains(deviceInterface));
        }

        /// <summary>
        /// Verify if a given IPAddress is in a group.
        /// </summary>
        /// <param name="ipaddr"></param>
        /// <returns></returns>
        public bool IsInAGroup(IPAddress ipaddr)
        {
            return Groups.Any(dg => dg.Contains(ipaddr));
        }

        /// <summary>
        /// Load configuration string
        /// </summary>
        /// <param name="jsonstring"></param>
        public void LoadConfigurationString(string jsonstring)
        {
            LLog.AppLog.Debug("Loading Configuration");

            // Empty input and unparseable JSON both return before anything is cleared, so a failed
            // load keeps the current layout.
            if (String.IsNullOrEmpty(jsonstring))
            {
                LLog.AppLog.Warn("LoadConfigurationString: No configuration string to load");
                return;
            }

            DeviceManagerConfig dmc = DeviceManagerConfig.Load(jsonstring);
            if (dmc == null)
            {
                LLog.AppLog.Error("LoadConfigurationString: Failed to load configuration");
                return;
            }

            // The flags bracket the rebuild so watchers can hold off while the lists pass through
            // their empty state.
            Loaded = false;
            Loading = true;

            // Devices must exist before groups are rebuilt, since groups are filled by matching
            // loaded devices; Ungrouped comes last because it depends on both.
            ClearAllManagerLists();
            CreateAllDevicesFromConfiguration(dmc);
            ExtractGroupsFromConfigurationWithLoadedDevices(dmc);
            GatherWhatIsLeftForTheUngroupedDevices();

            Loading = false;
            Loaded = true;

            Refresh();
        }

        /// <summary>
        /// Move device from DeviceList to DeviceGroup
        /// </summary>
        /// <param name="TargetGroup"><see cref="DeviceGroup"/> where device will be moved</param>
        /// <param name="MovingDevice"><see cref="DeviceInterface"/></param>
        public void MoveDeviceToGroup(DeviceGroup TargetGroup, DeviceInterface MovingDevice)
        {
            // A null group or device is ignored; if the target group is not in Groups, the device
            // still leaves every stored group.
            if (TargetGroup == null || MovingDevice == null)
            {
                return;
            }
            foreach (DeviceGroup grp in Groups)
            {
                grp.Remove(MovingDevice);
            }
            TargetGroup.Add(MovingDevice);
            Refresh();
        }

        /// <summary>
        /// Remove device from group based upon IP address
        /// </summary>
        /// <param name="ipaddr">IP address of device being moved to root</param>
        public void MoveDeviceToRoot(string ipaddr)
        {
            if (String.IsNullOrEmpty(ipaddr))
            {
                return;
            }

            if (IPAddress.TryParse(ipaddr, out IPAddress ip))
            {
                MoveDeviceToRoot(ip);
            }
        }

        /// <summary>
        /// Remove device from group based upon IP address
        /// </summary>
        /// <param name="ip">IP address of device being moved to root</param>
        public void MoveDeviceToRoot(IPAddress ip)
        {
            if (ip == null)
            {
                return;
            }

            DeviceInterface tmp = SearchDevices(ip);
            if (tmp != null)
            {
                MoveDeviceToRoot(tmp);
            }
        }

        /// <summary>
        /// Remove device from group
        /// </summary>
        /// <param name="MovingDevice"><see cref="DeviceInterface"/> to be removed from all groups</param>
        public void MoveDeviceToRoot(DeviceInterface MovingDevice)
        {
            if (MovingDevice == null)
            {
                return;
            }

            foreach (var device_group in Groups)
            {
                device_group.Remove(MovingDevice);
            }
            Refresh();
        }

        /// <summary>
        /// Remove and disconnect device for the Device list.
        /// </summary>
        /// <param name="iPAddress">IP address of <see cref="DeviceInterface"/> to be removed</param>
        public void RemoveDevice(IPAddress iPAddress)
        {
            if (iPAddress == null)
            {
                return;
            }

            DeviceInterface candidate = SearchDevices(iPAddress);
            if (candidate != null)
            {
                RemoveDevice(candidate);
            }
        }

        /// <summary>
        /// Remove and disconnect device from the Device list.
        /// If device IP address exists and device is in device list.  The device will be removed
        /// from the list and the device will be disconnected. Next each group is enumeration
        /// to remove the device from the group if it belongs to that group.
        /// </summary>
        /// <param name="Device2Remove"><see cref="DeviceInterface"/> to be removed</param>
        public void RemoveDevice(DeviceInterface Device2Remove)
        {
            if (Device2Remove == null)
            {
                return;
            }
            // Disconnects even when the device is not in the list.
            Device2Remove.Disconnect();
            if (SearchDevices(Device2Remove) != null)
            {
                Devices.Remove(Device2Remove);
                foreach (DeviceGroup DG in Groups)
                {
                    DG.Remove(Device2Remove);
                    DG.Sort();
                }
            }
            Devices.Sort();
            Refresh();
        }

        public void RemoveDeviceAt(int idx)
        {
            if (idx < 0 || idx >= Devices.Count)
            {
                return;
            }
            // Like RemoveDevice, the device is disconnected; it is not removed from groups
            // directly, as Refresh prunes the groups afterwards.
            Devices[idx].Disconnect();
            Devices.RemoveAt(idx);
            Refresh();

        }

        /// <summary>
        /// Removes the device from a group
        /// Adds to the root device list
        /// </summary>
        /// <param name="GroupName"></param>
        public void RemoveGroup(string GroupName)
        {
            DeviceGroup tmp = SearchGroups(GroupName);
            if (tmp != null)
            {
                Groups.Remove(tmp);
                Refresh();
            }
        }

        /// <summary>
        /// Remove a deviceinterface group based upon idx.
        /// </summary>
        /// <param name="index"></param>
        public void RemoveGroup(int index)
        {
            if (index < 0 || index >= Groups.Count)
            {
                return;
            }
            Groups.RemoveAt(index);
            Refresh();
        }

        /// <summary>
        /// Remove a device group data structure.
        /// </summary>
        /// <param name="dg"></param>
        public void RemoveGroup(DeviceGroup dg)
        {
            if (dg != null)
            {
                Groups.Remove(dg);
                Refresh();
            }
        }

        /// <summary>
        /// Rename group.
        /// Verifies new group name is not already in use.
        /// Selects group to be renamed and updates it if it exists.
        /// </summary>
        /// <param name="DG2Rename">Device Group to rename</param>
        /// <param name="NewName">New group name</param>
        /// <returns>true if operation completed</returns>
        public bool RenameGroup(DeviceGroup DG2Rename, string NewName)
        {
            // NewName is checked against existing names before the rename, so a group cannot take
            // a name already in use, including its own.
            DeviceGroup dg_new_name = SearchGroups(NewName);
            // DG2Rename must be non-null, because its Name is read before any check.
            DeviceGroup dg_rename = SearchGroups(DG2Rename.Name);
            if (!string.IsNullOrEmpty(NewName)
                && dg_new_name == null
                && dg_rename != null)
            {
                dg_rename.Name = NewName;
                ConfigurationChanged?.Invoke(this);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Add or replace a device depending on whether it already
        /// exists in the device list.
        /// </summary>
        /// <param name="NewDevice"></param>
        public bool SafeDeviceAdd(DeviceInterface NewDevice)
        {
            // A replacement keeps the old list position and does not run Refresh, so groups can
            // still hold the old instance until the next refresh.
            DeviceInterface DiInstance = SearchDevices(NewDevice);
            if (DiInstance == null)
            {
                this.Devices.Add(NewDevice);
                Refresh();
                return true;
            }
            try
            {
                int idx = this.Devices.IndexOf(DiInstance);
                this.Devices.RemoveAt(idx);
                this.Devices.Insert(idx, NewDevice);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Search device list for a certain device by IP
        /// </summary>
        /// <param name="ipaddr">IP address in string form</param>
        /// <returns>null if not found</returns>
        public DeviceInterface SearchDevices(string ipaddr)
        {
            if (string.IsNullOrEmpty(ipaddr))
            {
                return null;
            }

            if (IPAddress.TryParse(ipaddr, out IPAddress ipa))
            {
                return SearchDevices(ipa);
            }
            return null;
        }

        /// <summary>
        /// Searches device list for a certain device
        /// </summary>
        /// <param name="DICandidate"><see cref="DeviceInterface"/></param>
        /// <returns>null if not found</returns>
        public DeviceInterface SearchDevices(DeviceInterface DICandidate)
        {
            // Uses DeviceInterface equality, so what counts as "already present" depends on how
            // that type defines Equals.
            return Devices.FirstOrDefault(di => di.Equals(DICandidate));
        }

        /// <summary>
        /// Search device list for a certain device
        /// </summary>
        /// <param name="ipaddr"><see cref="IPAddress"/></param>
        /// <returns>null if not found</returns>
        public DeviceInterface SearchDevices(IPAddress ipaddr)
        {
            if (ipaddr == null)
            {
                return null;
            }

            return Devices.FirstOrDefault(x =>
            {
                if (x.Connection is ILSR_IP ilsr_ip)
                {
                    return ipaddr.Equals(ilsr_ip.DeviceIP);
                }
                return false;
            });
        }

        /// <summary>
        /// Search device group list for a certain device group
        /// </summary>
        /// <param name="DGCandidate"><see cref="DeviceGroup"/></param>
        /// <returns>null if not found</returns>
        public DeviceGroup SearchGroups(DeviceGroup DGCandidate)
        {
            foreach (DeviceGroup dgi in Groups)
            {
                if (dgi.Equals(DGCandidate))
                {
                    return dgi;
                }
                // DGCandidate must be non-null when Groups is not empty, because its Name is read
                // for each group.
                if (DGCandidate.Name == dgi.Name)
                {
                    return dgi;
                }
            }
            return null;
        }

        /// <summary>
        /// Search device group list for a certain device group name
        /// </summary>
        /// <param name="GroupName">Device Group Name</param>
        /// <returns>null if not found</returns>
        public DeviceGroup SearchGroups(string GroupName)
        {
            foreach (DeviceGroup dgi in Groups)
            {
                if (dgi.Name == GroupName)
                {
                    return dgi;
                }
            }
            return null;
        }

        /// <summary>
        /// Dispose managed resources
        /// </summary>
        /// <param name="disposing"><see cref="bool"/></param>
        protected virtual void Dispose(bool disposing)
        {
            // Only managed devices are released; a second call does nothing.
            if (!_disposed_value)
            {
                if (disposing)
                {
                    foreach (DeviceInterface dev in Devices)
                    {
                        dev.Disconnect();
                        dev.Dispose();
                    }
                    Devices.Clear();
                }

                _disposed_value = true;
            }
        }

        void IDisposable.Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion Public Methods
    }
}
