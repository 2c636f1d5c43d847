/*
 * Defines a holding-register tag whose single 16-bit value is marked as BCD. Each constructor
 * first runs the holding-register setup of the base, which sets the tag type to USHORT, and then
 * replaces that type with BCD.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;
using roaster_core.InterfaceLibrary.LSRConnections;
using roaster_core.Utils;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
	public class MB_BCDHR : MB_HoldingRegisterTag
	{
		public MB_BCDHR()
			: base()
		{
			// This assignment has to run after the base constructor; the base sets USHORT, and the
			// BCD type only holds because it is written last.
			TagType = TagElement.TagTypes.BCD;
		}
		/// <summary>
		/// This constructor, like the parameterless one, marks the tag as BCD.
		/// </summary>
		public MB_BCDHR(string PLCAddres, string NewTagName = "", string NewCommonName = "")
			: base(PLCAddres, NewTagName, NewCommonName)
		{
		   
			TagType = TagElement.TagTypes.BCD;
		}

	}
}
