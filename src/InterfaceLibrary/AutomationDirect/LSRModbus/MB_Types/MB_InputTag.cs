/*
 * Handles one read-only discrete input as a boolean tag. Both constructors set the INPUTS Modbus
 * type and the INPUT_STATUS tag type. Refresh reads one input at OffsetAddress.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
	public class MB_InputTag : MB_Tag<bool>
	{
		#region Constructors

		public MB_InputTag()
		{ CommonInit(); }
		public MB_InputTag(string PLCAddres, string NewTagName = "", string NewCommonName = "")
			: base(PLCAddres, NewTagName, NewCommonName)
		{
			CommonInit();
		}
		private void CommonInit()
		{
			ModbusType = MBTypes.INPUTS;
			TagType = TagElement.TagTypes.INPUT_STATUS;
		}

		#endregion Constructors

		#region refresh

		public override void Refresh()
		{
			// No connection check is made, so MB_Conn must be set. A null reply keeps the previous
			// value.
			bool[] t = MB_Conn.ReadInputs(OffsetAddress, 1);
			if (t != null)
			{
				UpdateValue(t[0]);
			}
			return;
		}

		#endregion refresh
	}
}
