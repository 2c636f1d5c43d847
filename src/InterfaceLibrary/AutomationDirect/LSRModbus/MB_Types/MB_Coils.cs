/*
 * Polls a contiguous run of coils from a Modbus connection in a single read. The constructor
 * limits addresses to 0 through 9999 and caps a block at CoreCommon.MAXBOOLGRP_SIZE.
 * BlockPollDevice fills _elementArray with BlockAddressSpan coils from _blockStartAddr and reports
 * success from the connection's error flag.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Blocks;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;
using RalrinorLoggingStatic;
using roaster_core.Utils;
using roaster_core.Globals;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
	public class MB_Coils : MB_BooleanBlock
	{
		public MB_Coils(MB_Connection LSRConnection)
			: base(LSRConnection, 0)
		{
			_startAddrRange = 0;
			_endAddrRange = 9999;
			_maxAddrRange = CoreCommon.MAXBOOLGRP_SIZE;
			// The block cap is set to the same value as the address-range cap, so a single poll
			// never covers more coils than one boolean group holds.
			_maxBlockRange = _maxAddrRange;

		   
		}
		protected override bool BlockPollDevice()
		{

            if (_lconn == null)
            {
                LLog.AppLog.Error("MB_Coils-BlockPollDevice: Comms Connection is null.");
                return false;
            }
            MB_Connection lsrmbConn = _lconn;
            // The null test only guards an unconnected state.
            if (lsrmbConn == null || !lsrmbConn.IsConnected)
            {
                LLog.AppLog.Error("MB_Coils-BlockPollDevice read Coils is not connected.");
                return false;
            }
			
			// _elementArray takes whatever ReadCoils returns, before the error flag is checked.
			// Callers should rely on the return value, not on the array alone.
			_elementArray = lsrmbConn.ReadCoils(_blockStartAddr, BlockAddressSpan);

			// Returns true only when CommunicationError is clear after the read.
			return !lsrmbConn.CommunicationError;
		   
		}
	}
}
