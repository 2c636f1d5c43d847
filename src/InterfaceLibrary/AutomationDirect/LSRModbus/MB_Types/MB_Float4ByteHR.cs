/*
 * Handles a float over two registers. The constructor passes a count of 2 to MB_CompoundTagHR, and
 * Value and WriteValue pass straight through to the base implementations.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
	public class MB_Float4ByteHR : MB_CompoundTagHR<float>
	{
		public MB_Float4ByteHR(MB_Connection mbconn, string PLCAddres, string NewTagName = "", string NewCommonName = "")
			: base(mbconn, 2, PLCAddres, NewTagName, NewCommonName)
		{ }

		public override float Value
		{
			get
			{
				return base.Value;
			}
			set
			{
				base.Value = value;
			}
		}

		public override void WriteValue(float Value2Write)
		{
			base.WriteValue(Value2Write);
			return;

		}
	}
}
