/*
 * Exposes an OPC tag as a double, reading and writing through the base tag in blocking and async
 * forms.
 */
using Ralrinor.Logging;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.Globals;
using System;
using System.Threading.Tasks;

namespace roaster_core.InterfaceLibrary.Beijer.OPCInterface
{
    public class OPCFloatTag:LSROPCTag
    {
        public async Task<double> ReadFloatAsync()
        {
            await base.ReadAsync();
            return this.FloatValue;
        }
        public double ReadFloat()
        {
            base.Read();
            return this.FloatValue;
        }
        public async Task<bool> WriteFloatAsync(double fval)
        {
            
            return await base.WriteAsync(fval);
        }
        public bool WriteFloat(double fval)
        {
            
            return base.Write(fval);
        }

        public double FloatValue
        {
            get
            {
                if (OValue != null)
                {
                    return Convert.ToDouble(this.OValue.Value);
                }
                else
                {
                    if (ObjectValue!=null)
                    {
                        return Convert.ToDouble(ObjectValue);
                    }
                }

                return 0;
            }
            set
            {
                // The setter discards WriteFloat's success flag, so a failed write goes unnoticed
                // by the caller.
                this.WriteFloat(value);
            }
        }
        
    }
}
