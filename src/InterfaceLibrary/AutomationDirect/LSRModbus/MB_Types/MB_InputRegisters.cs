/*
 * Polls a contiguous run of input registers in one read. The addresses are limited to 0 through
 * 9999, and a block is capped at CoreCommon.MAXUSHORTGRP_SIZE. BlockPollDevice fills _elementArray
 * from _blockStartAddr for BlockAddressSpan registers and returns true only if the connection
 * reports no communication error.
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
	public class MB_InputRegisters : MB_UshortBlock
	{
		public MB_InputRegisters(MB_Connection LSRConnection)
			: base(LSRConnection, 0)
		{
			_startAddrRange = 0;
			_endAddrRange = 9999;
			_maxAddrRange = CoreCommon.MAXUSHORTGRP_SIZE;
			// The block cap equals the ushort group limit, so a single poll never asks for more
			// registers than one group holds.
			_maxBlockRange = _maxAddrRange;

		   
		}
		protected override bool BlockPollDevice()
		{
			if (_lconn == null)
			{
				LLog.AppLog.Error("MB_InputRegisters-BlockPollDevice: Comms Connection is null.");
				return false;
			}
			MB_Connection lsrmbConn = _lconn;
			if (lsrmbConn == null || !lsrmbConn.IsConnected)
			{
				// A disconnected link is logged and reported as a failed poll, and _elementArray
				// keeps its previous contents.
				LLog.AppLog.Error("MB_InputRegisters-BlockPollDevice read input registers is not connected.");
				return false;
			}
			
			// The block result follows the connection's error flag.
			_elementArray = lsrmbConn.ReadInputRegisters(_blockStartAddr, BlockAddressSpan);

			// Returns true only when CommunicationError is clear after the read.
			return !lsrmbConn.CommunicationError;
		   
		}
	}
}
