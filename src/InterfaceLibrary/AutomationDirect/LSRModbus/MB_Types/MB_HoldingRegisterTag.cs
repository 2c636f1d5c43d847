/*
 * Handles one read/write holding register as a ushort tag. Setting Value stores the number locally
 * and then sends it to the device. Refresh reads the register at OffsetAddress back and updates
 * the stored value whenever data is returned.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
	public class MB_HoldingRegisterTag : MB_Tag<ushort>
	{
		#region Constructors

		public MB_HoldingRegisterTag()
		{
			CommonInit();
		}
		public MB_HoldingRegisterTag(string PLCAddres, string NewTagName = "", string NewCommonName = "")
			: base(PLCAddres, NewTagName, NewCommonName)
		{
			CommonInit();
		}

		private void CommonInit()
		{
			ModbusType = MBTypes.HOLDING_REGISTERS;
			TagType = TagElement.TagTypes.USHORT;
		}

		#endregion Constructors

		#region Public Methods

		public override void WriteValue(ushort Value2Write)
		{
			
			// MB_Conn must be non-null here. When it is not connected, the write is skipped
			// without any log entry or error.
			if (MB_Conn.IsConnected)
			{
				MB_Conn.WriteHoldingRegister(OffsetAddress, Value2Write);
			}
			 
		}

	 
		#endregion Public Methods

		#region Public Properties

		public override ushort Value
		{
			get
			{

				return base.Value;
			}
			set
			{
				// The local value changes before the device write, so it shows the requested
				// number even if the write is skipped.
				base.Value = value;
				WriteValue(value);
			}
		}

		#endregion Public Properties

		#region refresh

		public override void Refresh()
		{
			// Does not check IsConnected. A null reply keeps the previous value.
			ushort[] t = MB_Conn.ReadHoldingRegisters(OffsetAddress, 1);
			if (t != null)
			{ UpdateValue(t[0]); }
			return;
		}
		#endregion refresh
	}
}
