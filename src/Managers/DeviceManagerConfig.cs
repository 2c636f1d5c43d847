/*
 * Root of the saved device configuration, holding device and group records, converted to and from
 * JSON with Newtonsoft.Json. Load returns null for empty input or a parse failure, logging the
 * exception; Serialize returns null if serialization throws.
 */
using RalrinorLoggingStatic;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace roaster_core.Managers
{
    public class DeviceManagerConfig
    {
        public List<DeviceConfig> Devices { get; set; } = new List<DeviceConfig>();
        public List<DeviceGroupConfig> Groups { get; set; } = new List<DeviceGroupConfig>();

        public static DeviceManagerConfig Load(string JSONString)
        {
            if (String.IsNullOrEmpty(JSONString))
            {
                return null;
            }
            try
            {
                DeviceManagerConfig tmp = JsonConvert.DeserializeObject<DeviceManagerConfig>(JSONString);
                // JSON text "null" deserializes to null and is returned as is.
                if (tmp != null)
                {
                    tmp.Devices = tmp.Devices
                        .GroupBy(i => i.DeviceIP)
                        .Select(d => d.First())
                        .ToList();
                }
                return tmp;
            }
            catch (Exception e)
            {
                LLog.AppLog.Error("Error loading DeviceConfig: ", e);
                return null;
            }
        }

        public string Serialize()
        {
            try
            {
                return JsonConvert.SerializeObject(this);
            }
            catch (Exception e)
            {
                LLog.AppLog.Error("Error saving DeviceConfig: ", e);
                return null;
            }
        }
    }
}
