/*
 * Reads an OPC tag as a RoasterModes value, either from the cached value or by a fresh read
 * through the base tag.
 */
using Ralrinor.Logging;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.Globals;
using System;
using System.Threading.Tasks;

namespace roaster_core.InterfaceLibrary.Beijer.OPCInterface
{
    public class OPCRecipeModeTag : LSROPCTag
    {
        public RoasterModes Mode
        {
            get
            {
                if (OValue != null)
                {
                    // OValue wins over ObjectValue, with MANUAL when neither is set;
                    // Convert.ToUInt16 throws for negative values or ones above 65535.
                    return (RoasterModes)Convert.ToUInt16(OValue.Value);
                }
                else if (ObjectValue != null)
                {
                    return (RoasterModes)Convert.ToUInt16(this.ObjectValue);
                }

                return RoasterModes.MANUAL;
            }

        }

        public RoasterModes ReadMode()
        {
            
            return (RoasterModes)base.Read();
        }
        public async Task<RoasterModes> ReadModeAsync()
        {
            return (RoasterModes)await base.ReadAsync();
        }
    }
}
