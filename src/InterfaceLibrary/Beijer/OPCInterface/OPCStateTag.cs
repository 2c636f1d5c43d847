/*
 * Reads an OPC tag as a RoasterState, from the last read value or through a fresh base read.
 */
using Ralrinor.Logging;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using System;
using System.Threading.Tasks;

namespace roaster_core.InterfaceLibrary.Beijer.OPCInterface
{
    public class OPCStateTag: LSROPCTag
    {
        public RoasterState State
        {
            get
            {
                // Only OValue is used, and without it the state is INIT0. The value is cast
                // directly with no Convert step, so a boxed value of another integer type throws
                // InvalidCastException.
                if (OValue == null)
                {
                    return RoasterState.INIT0;
                }
                else
                {
                    return (RoasterState)this.OValue.Value;
                }
            }
        }
      
        public RoasterState ReadState()
        {
            return (RoasterState)base.Read();
        }
        public async Task<RoasterState> ReadStateAsync()
        {
            return (RoasterState)await base.ReadAsync();
        }


    }
}
