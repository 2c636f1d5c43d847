/*
 * Reads an input register that holds the current HMI screen and casts it to HMIScreens. ToString
 * returns that enum's description from CoreCommon.
 */
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using static roaster_core.InterfaceLibrary.AutomationDirect.Roasters.HBRoaster;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
	public class MB_ScreenState : MB_InputRegisterTag
	{
		public MB_ScreenState()
			: base()
		{ }
		public MB_ScreenState(string PLCAddres, string NewTagName = "", string NewCommonName = "")
			: base(PLCAddres, NewTagName, NewCommonName)
		{ }
		
		/// <summary>
		/// The cast does no range check, so an unknown screen number gives an unnamed HMIScreens
		/// value.
		/// </summary>
		public HMIScreens State { get {return (HMIScreens) Value; } }

		public override string ToString()
		{
			return CoreCommon.GetEnumDescription(State);
		}
	}
}
