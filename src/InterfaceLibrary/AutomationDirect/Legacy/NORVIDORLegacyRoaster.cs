/*
 * Represents a roaster reached through the Koyo PLC interface at an IP address. The constructor
 * labels it as a 1.X roaster with its device type, and ToString gives the name and device address
 * for display and the debugger.
 */
using System.Net;
using roaster_core.InterfaceLibrary.AutomationDirect.Koyo;
using roaster_core.InterfaceLibrary.NORVIDORConnections;

namespace roaster_core.InterfaceLibrary.AutomationDirect.Legacy
{
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class NORVIDORLegacyRoaster
        : KoyoInterface
        
    {
        public override string ToString()
        {
            // Expects Connection to be an ILSR_IP; any other connection type makes this cast
            // throw.
            return Name + ", " + ((ILSR_IP)this.Connection).DeviceIP.ToString();
        }

        private string GetDebuggerDisplay()
        {
            return ToString();
        }

        public NORVIDORLegacyRoaster(IPAddress ip) 
            : base(ip)
        {
            Name = $"1.X Roaster";
            _devType = Globals.DeviceTypes.DLPLC_1dotX;
        }


        
        /// <summary>
        /// Accepts every PLC without checking its identity.
        /// </summary>
        protected override bool ConfirmPLCInfo()
        {
            //stub for 3.X PLC identification
            return true;
        }
    }
}
