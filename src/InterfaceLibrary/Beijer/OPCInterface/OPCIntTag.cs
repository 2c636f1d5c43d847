/*
 * Exposes an OPC tag as an int, with blocking and async read and write helpers over the base tag.
 */
using Ralrinor.Logging;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using System;
using System.Threading.Tasks;

namespace roaster_core.InterfaceLibrary.Beijer.OPCInterface
{
    public class OPCIntTag : LSROPCTag
    {

        public async Task<int> ReadIntAsync()
        {
          await base.ReadAsync();
            return this.IntValue;
        }
        public int ReadInt()
        {
            base.Read();
            return this.IntValue;
        }
        
        public bool WriteInt(int intval)
        {
            
            return base.Write(intval);
        }
        public async Task<bool> WriteIntAsync(int intval)
        {
            
            return await base.WriteAsync(intval);

        }

        public int IntValue
        {
            get
            {
                // Only OValue is consulted, not ObjectValue; without a read value the property is
                // 0.
                if (this.OValue == null)
                {
                    return 0;
                }

                // A floating-point value is rounded to nearest with ties to even, so 2.5 gives 2
                // and 3.5 gives 4.
                return Convert.ToInt32(this.OValue.Value);
            }
            set
            {
                 this.WriteInt(value);
            }
        }

       
    }
}
