/*
 * Wraps an OPC tag holding text of a fixed size: writes are cut to StringSize first, and reads
 * return the value as a string.
 */
using Ralrinor.Logging;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.Globals;
using System;
using roaster_core.InterfaceLibrary.Common;
using System.Threading.Tasks;

namespace roaster_core.InterfaceLibrary.Beijer.OPCInterface
{
    public class OPCStringTag: LSROPCTag
    {
        public OPCStringTag(int stringSize)
        {
            // StringSize is set only here or through the public setter; it limits every write
            // through WriteString, WriteStringAsync and Text.
            this.StringSize = stringSize;
        }


        public bool WriteString(string String2Write)
        {
            string valuetoWrite = String2Write.Truncate(StringSize);
            
            return base.Write(valuetoWrite);
        }
        public async Task<bool> WriteStringAsync(string String2Write)
        {
            string valuetoWrite = String2Write.Truncate(StringSize);

            return await base.WriteAsync(valuetoWrite);
        }

        public string ReadString()
        {
            return (string)base.Read();
        }
        public async Task<string >ReadStringAsync()
        {
            return (string)await base.ReadAsync();
        }

        public string Text
        {
            get
            {
                // Text reads ObjectValue only, not OValue, and gives an empty string rather than
                // null when it is unset.
                if (ObjectValue==null)
                {
                    return string.Empty;
                   
                }
                else
                {
                    return ObjectValue.ToString();
                }
                 
            }
            set
            {
                 
                // The setter goes through WriteString, so the text is truncated too, and the
                // write's result is dropped.
                this.WriteString(value);
               
            }
        }
        public int StringSize { get; set; }
    }
}
