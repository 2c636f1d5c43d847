/*
 * Describes one device by its type and IP text, and a named group of devices by their IP strings;
 * these are the plain records written to and read from the saved configuration. Ordering and both
 * Equals overloads use only DeviceIP, so DeviceType plays no part in identity. Group ordering uses
 * only Name.
 */
using roaster_core.Globals;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.Json.Serialization;

namespace roaster_core.Managers
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class DeviceConfig : IComparable<DeviceConfig>, IEquatable<DeviceConfig>
    {
        public DeviceTypes DeviceType { get; set; }
        public string DeviceIP { get; set; }

        string GetDebuggerDisplay()
        {
            return this.ToString();
        }

        public override string ToString()
        {
            return String.Format("{0} at {1}", DeviceType, DeviceIP);
        }

        public int CompareTo(DeviceConfig other)
        {
            return DeviceIP.CompareTo(other.DeviceIP);
        }

        public bool Equals(DeviceConfig x, DeviceConfig y)
        {
            return x.DeviceIP == y.DeviceIP;
        }

        public int GetHashCode(DeviceConfig obj)
        {
            HashCode hash = new HashCode();
            hash.Add<string>(obj.DeviceIP);
            return hash.ToHashCode();
        }

        public bool Equals(DeviceConfig other)
        {
            // Two entries with the same IP but different DeviceType count as equal.
            return DeviceIP == other.DeviceIP;
        }
    }

    public class DeviceGroupConfig : IComparer<DeviceGroupConfig>
    {
        public List<string> DeviceAddress { get; set; } = new List<string>();
        public DeviceGroupConfig(string name = null)
        {
            // A null or empty name leaves Name null.
            if (!string.IsNullOrEmpty(name))
            {
                Name = name;
            }
        }

        public string Name { get; set; }

        public int Compare(DeviceGroupConfig x, DeviceGroupConfig y)
        {
            return x.Name.CompareTo(y.Name);
        }
    }
}
