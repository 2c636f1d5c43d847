/*
 * Holds the HMI screen in a holding register, so it can be read and written. State casts the
 * stored value to HMIScreens, ToString shows its description, and SetScreen writes a new screen
 * number after a bounds check.
 */
using RalrinorLoggingStatic;
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using static roaster_core.InterfaceLibrary.AutomationDirect.Roasters.HBRoaster;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.LSRConnections;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
	public class MB_ScreenStateRW : MB_HoldingRegisterTag
	{
		public MB_ScreenStateRW()
			: base()
		{ }
		public MB_ScreenStateRW(string PLCAddres, string NewTagName = "", string NewCommonName = "")
			: base(PLCAddres, NewTagName, NewCommonName)
		{ }
		
		public HMIScreens State { get {return (HMIScreens) Value; } }

		public override string ToString()
		{
			return CoreCommon.GetEnumDescription(State);
		}
		
		public void SetScreen(HMIScreens SetScreenTo)
		{
			// After the ushort cast, only the upper limit of 100 can reject a value. A member
			// numbered 150 is logged as an error and nothing is written.
			if ((ushort)SetScreenTo >= 0 && (ushort)SetScreenTo <= 100)
			{
				// This goes through WriteValue rather than Value, so State keeps the last value
				// read until Refresh runs again.
				LLog.AppLog.Info($"Setting Screen to: {SetScreenTo}");

				//// write the value to the screen reg
				WriteValue((ushort)SetScreenTo);

			}
			else
			{
				LLog.AppLog.Error($"Invalid Set Screen State: {SetScreenTo}");
			}
		}
	}
}
