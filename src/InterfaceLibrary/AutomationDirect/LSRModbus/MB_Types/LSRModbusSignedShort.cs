/*
 * Shows a 16-bit input register as a signed number. Both constructors mark the tag as SHORT, and
 * ToString reinterprets the stored unsigned bits.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using System.Globalization;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
	public class LSRModbusSignedShort : MB_InputRegisterTag
	{
		#region Constructors

		public LSRModbusSignedShort()
		{
			CommonConstructor();
		}
		public LSRModbusSignedShort(string PLCAddres, string NewTagName = "", string NewCommonName = "")
			: base(PLCAddres, NewTagName, NewCommonName)
		{
			CommonConstructor();
		}

		private void CommonConstructor()
		{
			TagType = TagElement.TagTypes.SHORT;
		}

		#endregion Constructors

		public override string ToString()
		{
			// The unchecked cast keeps the bit pattern, so a raw 65535 prints as -1 and 32768
			// prints as -32768, always with invariant-culture digits.
			return unchecked((short)Value).ToString(CultureInfo.InvariantCulture);
		}
	}
}
