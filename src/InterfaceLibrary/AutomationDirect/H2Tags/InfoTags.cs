/*
 * Exposes a roaster PLC's identification registers (part number, ID, major-minor, build, revision)
 * as Modbus tag properties and turns them into a version number and a readable summary.
 * SetConnection must run before the tags hold data. It binds the store and every TagElement
 * property to one connection, hands each tag to the MB_PLCIOBase type switch for its offset
 * address, and registers the tags in the store that Refresh reads. GetPLCVersion and IsV2Roaster
 * only interpret the values the tags hold at that moment.
 */
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;
using roaster_core.InterfaceLibrary.NORVIDORConnections;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace roaster_core.InterfaceLibrary.AutomationDirect.H2Tags
{
    /// <summary>
    /// The debugger shows the multi-line ToString summary, and nq drops the surrounding quotes.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class InfoTags : MB_PLCIOBase
    {
        /// <summary>
        /// Description - Part number for the software
        /// R/W             - READ Only
        /// ModBus Address: 2040 + 0 offset
        /// </summary>
        [Tag("MIR2040", "PartNumber", "Roaster Software Part Number", false)]
        public MB_StringIR PartNumber { get; set; } = new MB_StringIR(8, false);

        /// <summary>
        /// native values are all integer
        /// ModBus Address: 2045 + 0 offset
        /// </summary>
        [Tag("MIR2045", "RoasterBuild", "Roaster PLC Build Version Number", false)]
        public MB_InputRegisterTag RoasterBuild { get; set; } = new MB_InputRegisterTag();

        /// <summary>
        /// Identification number of the roaster
        /// R/W             - READ Only
        /// ModBus Address  : 2034 + 0 offset
        /// </summary>
        [Tag("MIR2034", "RoasterID", "Roaster Identification Number", false)]
        public MB_StringIR RoasterID { get; set; } = new MB_StringIR(8, false);

        /// <summary>
        /// ModBus Address: 2038 + 0 offset
        /// </summary>
        [Tag("MIR2038", "RoasterMjrMnr", "Roaster PLC Major Minor Version Number", false)]
        public MB_StringIR RoasterMjrMnr { get; set; } = new MB_StringIR(4, false);

        /// <summary>
        /// native values are all integer
        /// ModBus Address: 2044 + 0 offset
        /// </summary>
        [Tag("MIR2044", "RoasterRev", "Roaster PLC Revision Number", false)]
        public MB_InputRegisterTag RoasterRev { get; set; } = new MB_InputRegisterTag();

        public InfoTags()
        {
            // Property initializers have already run here, so the tag instances exist when
            // UpdateNames is called, and SetConnection later finds these same instances by
            // reflection.
            this.UpdateNames();
        }

        /// <summary>
        /// True when the major-minor string parses to a number from 2 up to but not including 3:
        /// "2.1" gives true, "3.0" gives false.
        /// </summary>
        public bool IsV2Roaster => this.RoasterMjrMnr.Value.ParseDouble() >= 2 && this.RoasterMjrMnr.Value.ParseDouble() < 3;

        public Version GetPLCVersion()
        {
            // Starts as 0.0, which is also what every incomplete or rejected reading returns.
            Version vers = new Version();
            if (!string.IsNullOrEmpty(this.RoasterMjrMnr.Value))
            {
                // Handle version 2.1 and later
                if (this.RoasterMjrMnr.Value.ParseDouble() >= 2.1)
                {
                    // For 2.1 and later, both build and revision must be nonzero; otherwise the
                    // result stays 0.0.
                    if (this.RoasterBuild.Value != 0 && this.RoasterRev.Value != 0)
                    {
                        if (!Version.TryParse(string.Format("{0}.{1}.{2}", this.RoasterMjrMnr.Value, this.RoasterBuild.Value, this.RoasterRev.Value), out vers))
                        {
                            // TryParse sets the out value to null on failure, so it is reset here
                            // to keep the method from returning null.
                            vers = new Version();
                        }
                    }
                }
                else
                {
                    // Handle older version numbers
                    if (this.RoasterRev.Value != 0)
                    {
                        if (!Version.TryParse(string.Format("{0}.{1}.{2}.{3}", this.RoasterMjrMnr.Text[0], this.RoasterMjrMnr.Text[2], this.RoasterMjrMnr.Text[3], this.RoasterRev.Value), out vers))
                        {
                            vers = new Version();
                        }
                    }
                }
            }
            return vers;
        }

        public override void Refresh()
        {
            // Skips the store refresh until SetConnection has supplied a connection.
            if (this.Connection != null)
            {
                this.Store?.Refresh();
            }
        }

        public override List<TagElement> SetConnection(MB_Connection newConnection)
        {
            this.Connection = newConnection;
            this.Store.SetConnection(newConnection);
            // Reflection returns every public instance property, including non-tag ones such as
            // IsV2Roaster, whose getter runs here. Each property must return non-null, because
            // GetType is called before the TagElement check.
            var props = GetType().GetProperties();
            List<TagElement> tags = new List<TagElement>();
            foreach (var p in props)
            {
                var temp = p.GetValue(this);
                var type = temp.GetType();
                if (temp is TagElement)
                {
                    // Passes the runtime type, which the base switch compares exactly, so a tag of
                    // an unlisted type throws here.
                    this.SetConnection(newConnection, temp, type);
                    tags.Add(temp as TagElement);
                }
            }
            // Tags are added to the store only after all of them are bound, and the same list is
            // returned to the caller.
            tags.ForEach(tag => this.Store.AddElement(tag));
            return tags;
        }

        public override string ToString()
        {
            string id = this.RoasterID?.Value ?? "Unknown RoasterID";
            // The device IP is shown only when the connection implements ILSR_IP.
            string ip = (this.Connection as ILSR_IP)?.DeviceIP.ToString() ?? "Unknown DeviceIP";
            string part = this.PartNumber?.Value ?? "Unknown PartNumber";
            string majorMinor = this.RoasterMjrMnr?.Value ?? string.Empty;
            // A missing tag leaves an empty part, so the version line can read "2.1.." when both
            // build and revision tags are absent.
            string build = this.RoasterBuild?.Value.ToString() ?? string.Empty;
            string rev = this.RoasterRev?.Value.ToString() ?? string.Empty;
            return $"Roaster ID: {id}\r\n DeviceIP: {ip}\r\n PartNumber: {part}\r\n Version: {majorMinor}.{build}.{rev}";
        }

        private string GetDebuggerDisplay()
        {
            return this.ToString();
        }
    }
}
