/*
 * Handles one Modbus coil as a boolean tag. Value, Toggle, Set, Reset and Pulse all write through
 * WriteValue, which does nothing when the connection is missing or down. The stored value changes
 * only when Refresh reads the coil back.
 */
using System.Threading;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
   public class MB_CoilTag : MB_Tag<bool>
   {

		#region Constructors
		
		public MB_CoilTag()
			: this(string.Empty, "", "")
		{ }
		public MB_CoilTag(string PLCAddres, string NewTagName = "", string NewCommonName = "")
			: base(PLCAddres, NewTagName, NewCommonName)
		{
			

			ModbusType = MBTypes.COILS;
			TagType = TagElement.TagTypes.COIL;
		}

		#endregion Constructors

		#region Public Methods

		public override void WriteValue(bool Value2Write)
		{
			if ( MB_Conn== null )
			{ return; }
			if (!MB_Conn.IsConnected)
			{ return; }
			
			MB_Conn.WriteCoil(OffsetAddress, Value2Write);
		}

		#endregion Public Methods


		public override bool Value
		{
			get
			{
				return base.Value;
			}
			set
			{
				// The setter only writes to the device and never assigns base.Value, so reading
				// Value right after setting it still returns the last value that was read.
				WriteValue(value);
			}
		}

		public void Toggle()
		{
			// Toggle inverts base.Value as it stands, and this class changes base.Value only in
			// Refresh. If the device changed since the last Refresh, the written level is based on
			// the older reading.
			WriteValue(!Value);
		}
		public void Set()
		{
			WriteValue(true);
		}
		public void Reset()
		{
			WriteValue(false);
		}
		/// <summary>
		/// Pulses the tag, default time is 200ms.
		/// </summary>
		/// <param name="timeMs">The time ms.</param>
		public void Pulse(int timeMs = 200)
		{
			// Resetting first gives a rising edge even when the coil was already on. The sleep
			// then blocks the calling thread for timeMs before the final reset; with the default,
			// the coil is held on for 200 ms.
			Reset();
			Set();

			Thread.Sleep(timeMs);

			Reset();
		}
	   
		#region refresh

        public override void Refresh()
        {
            if (MB_Conn == null)
            { return; }
            // Reads one coil at OffsetAddress without checking IsConnected. A null reply leaves
            // the stored value unchanged.
            bool[] t = MB_Conn.ReadCoils(OffsetAddress, 1);
            if (t != null)
            {
                  UpdateValue(t[0]);
            }
            return ;
        }
		#endregion refresh
	}
}
