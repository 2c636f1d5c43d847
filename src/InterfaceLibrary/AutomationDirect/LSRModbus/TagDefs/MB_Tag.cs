using System;
using System.Collections.Generic;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using System.Diagnostics;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;


namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs
{
    /// <summary>
    /// Debugger shows each tag as TagName=ObjectValue, so a polling block's members can be read at
    /// a glance.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class MB_Tag<T> : TagG<T>
    {
        /// <summary>
        /// EndAddr and StartAddr are not set anywhere in this class; whatever groups tags into
        /// blocks is the code that fills them.
        /// </summary>
        public uint EndAddr;
        public uint StartAddr;
        /// <summary>
        /// Defaults to 120 addresses per read; derived tags may change it through the protected
        /// setter.
        /// </summary>
        protected uint MaxAddrRead { get; set; } = 120;
        public ushort TagCount { get; set; } = 1;

        /// <summary>
        /// Empty address and names: the ModbusAddress setter is never run, so OffsetAddress stays 0
        /// until an address is assigned.
        /// </summary>
        public MB_Tag() : base("", "")
        {
        }
        public MB_Tag(string PLCAddres, string NewTagName = "", string NewCommonName = "")
            : base(PLCAddres, NewTagName, NewCommonName)
        {
            // Goes through the property setter so OffsetAddress is computed from the same string
            // the base stored.
            ModbusAddress = PLCAddres;
        }
        public MB_Tag(MB_TCPConnection mbconn, string PLCAddres, string NewTagName = "", string NewCommonName = "")
            : base(PLCAddres, NewTagName, NewCommonName)
        {
            // Set before ModbusAddress so the connection is in place once the address is assigned.
            MB_Conn = mbconn;
            ModbusAddress = PLCAddres;
        }

        /// <summary>
        /// Creates a block of MB_Tags of sequential addresses.
        /// </summary>
        /// <remarks>
        /// All of the output tags are marked as IsCompoundMember=true.</remarks>
        /// <param name="TagCount">The number of MB_Tags to create</param>
        /// <param name="PLCAddres">The starting Modbus address</param>
        /// <param name="NewTagName">Tag name given to each of the tags</param>
        /// <param name="NewCommonName">Common name given to each of the tags</param>
        /// <returns>A block of TagCount MB_Tags.</returns>
        public static List<MB_Tag<T>> CreateBlock (int TagCount, string PLCAddres, 
                                                     string NewTagName = "", string NewCommonName = "")
        {
            List<MB_Tag<T>> retVal = new List<MB_Tag<T>>();

            // Each tag takes the current address, then the cursor moves one element on, so three
            // tags from a start address cover that address and the next two.
            string nextModAddr = PLCAddres;
            for (int i = 0; i < TagCount; i++)
            {
                var nextTag = new MB_Tag<T>(nextModAddr,NewTagName,NewCommonName);
                retVal.Add(nextTag);
                nextModAddr = MB_Connection.NextElementAddress(nextModAddr, 1);
                // Marked after adding; the tag object is shared, so the flag is still set on the
                // listed member.
                nextTag.IsCompoundMember = true;
            }

            return retVal;
        }

        /// <summary>
        /// This is intended to be the sole function for writing a value to a particular PLC address.
        /// </summary>
        /// <remarks>
        /// The intention of this function is to enable overridden versions to place sanity checking 
        /// code and to be able to push the write operation to the PLC.
        /// <para>
        /// The base version does nothing.
        /// </para>
        /// </remarks>
        /// <param name="Value2Write"></param>
        public virtual void WriteValue (T Value2Write) { }

        /// <summary>
        /// String representation of the Modbus PLC address associated with a Modbus tag.
        /// </summary>
        public string ModbusAddress { get { return DeviceDataAddress; }
            set
            {
                DeviceDataAddress = value;
                if (!string.IsNullOrEmpty(value))
                {
                    // Offset is recomputed only for a non-empty address; assigning null or empty
                    // keeps the previous OffsetAddress.
                    OffsetAddress = MB_Connection.MBAddress(value, true);
                }
            }
        }

        /// <summary>
        /// Modbus communications (connection) object for which this tag is associated. 
        /// </summary>
        /// <remarks>
        /// PollingTags use a connection object they're registered to store specific parameters that
        /// are applied to all the tags using a particular connection. i.e. PLC IP address, timeouts,
        /// and Modbus Slave ID of the PLC to be connected to.
        /// </remarks>
        public virtual MB_Connection MB_Conn { get; set; }
        public MB_Types.MBTypes ModbusType { get; set; }

        public ushort OffsetAddress { get; set; }

        #region Polling Display
        private string GetDebuggerDisplay()
        {
            return $"{TagName}={ObjectValue}";
        }
        #endregion
    }

}
