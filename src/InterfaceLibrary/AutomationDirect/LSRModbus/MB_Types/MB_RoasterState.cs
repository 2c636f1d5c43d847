/*
 * Reads an input register that holds the roaster's state and casts the raw number to RoasterState.
 * ToString returns the enum's description from CoreCommon, and the debugger shows the enum value
 * itself.
 */
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using System.Diagnostics;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
	/// <summary>
	/// The nq specifier shows GetDebuggerDisplay's result without surrounding quotes.
	/// </summary>
	[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public class MB_RoasterState : MB_InputRegisterTag
	{
		public MB_RoasterState()
			: base()
		{ }
		public MB_RoasterState(string PLCAddres, string NewTagName = "", string NewCommonName = "")
			: base(PLCAddres, NewTagName, NewCommonName)
		{ }
		
		/// <summary>
		/// The cast does no range check. A register number that matches no RoasterState member
		/// gives an unnamed enum value rather than an error.
		/// </summary>
		public RoasterState State { get {return (RoasterState) Value; } }

		public override string ToString()
		{
			return CoreCommon.GetEnumDescription(State);
		}
		#region DebugMethods

		// This is what gets displayed in the debugger watch window
		private string GetDebuggerDisplay()
		{
			return string.Format("{0}", State);
		}
		#endregion
	}
}
