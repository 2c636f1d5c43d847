/*
 * Treats an OPC tag as a single bit, with set, reset, write, read and timed-pulse helpers in
 * blocking and async forms, all going through the base tag's Read and Write.
 */
using Ralrinor.Logging;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.Globals;
using System;
using System.Threading.Tasks;

namespace roaster_core.InterfaceLibrary.Beijer.OPCInterface
{
    public class OPCBoolTag : LSROPCTag
    {
        public bool Set()
        {
            // Set and Reset write the integers 1 and 0, while WriteBit writes a bool.
            return base.Write(1);
        }
        public async Task<bool> SetAsync()
        {
            return await base.WriteAsync(1);
        }
        public bool Reset()
        {
            return base.Write(0);
        }
        public async Task<bool> ResetAsync()
        {
            return await base.WriteAsync(0);
        }
        public bool ReadBit()
        {
            base.Read();
            return this.Bit;
        }
        public async Task<bool> ReadBitAsync()
        {
             await base.ReadAsync();
            return this.Bit;
        }
        
        public bool WriteBit(bool bit)
        {
            
            return base.Write(bit);
        }
        public async Task<bool> WriteBitAsync(bool bit)
        {

            return  await base.WriteAsync(bit);
        }

        /// <summary>
        /// The off write runs even if the on write failed, and the result is true only when both
        /// writes succeeded.
        /// </summary>
        public async Task<bool> PulseAsync(int Width_ms = 100)
        {
          bool rv =   await WriteBitAsync(true);
            await Task.Delay(Width_ms);
           
            bool rv2 = await WriteBitAsync(false);
            return rv && rv2;
        }

        public bool Pulse(int Width_ms = 100)
        {
            bool rv = WriteBit(true);
            // Blocks the calling thread for the pulse width, unlike PulseAsync, which awaits
            // Task.Delay.
            System.Threading.Thread.Sleep(Width_ms);
            bool rv2 = WriteBit(false);
            return rv && rv2;
        }
        public bool Bit
        {
            get
            {
                // The last OPC read value takes priority over ObjectValue; any nonzero number
                // means true, and with neither set the bit is false. The value must fit Int16, so
                // 40000 makes Convert throw.
                if (OValue != null)
                {
                    return Convert.ToInt16(this.OValue.Value) == 0 ? false : true;
                }

                else
                {
                    if (ObjectValue != null)
                    {
                        return Convert.ToInt16(ObjectValue) == 0 ? false : true;
                    }
                }

                return false;
            }
            set
            {
                base.Write(value == false ? 0 : 1);
            }
        }
    }
}
