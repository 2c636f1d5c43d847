/*
 * Handles one read-only input register as a ushort tag. Both constructors set the input-register
 * Modbus type and the USHORT tag type. Refresh reads one register at OffsetAddress. Subclasses
 * reinterpret Value as a signed number or an enum.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.LSRConnections;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
	public class MB_InputRegisterTag : MB_Tag<ushort>
	{
		#region Constructors

		public MB_InputRegisterTag()
		{ CommonInit(); }
		public MB_InputRegisterTag(string PLCAddres, string NewTagName = "", string NewCommonName = "")
			: base(PLCAddres, NewTagName, NewCommonName)
		{
			CommonInit();
		}
		private void CommonInit()
		{
			ModbusType = MBTypes.INPUT_REGSITERS;
			TagType = TagElement.TagTypes.USHORT;
		}

		#endregion Constructors

		#region refresh

		public override void Refresh()
		{
			// MB_Conn must be set, because no null or IsConnected check is made. A null reply
			// leaves the stored value as it was.
			ushort[] t = MB_Conn.ReadInputRegisters(OffsetAddress, 1);
			if (t != null)
			{ UpdateValue(t[0]); }
			return;
		}

		#endregion refresh
	}
}
