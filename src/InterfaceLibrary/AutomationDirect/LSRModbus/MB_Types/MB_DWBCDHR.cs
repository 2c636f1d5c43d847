/*
 * Holds a double-word BCD value in two holding registers. Refresh reads both registers into the
 * backing ushort tags and then merges them through ProcessUshortArrayToUint.
 * UpdateValueFromMetaTags runs only the merging step. CreateBackingTags must have run first,
 * because both paths index _metaUShortTags.
 */
using System;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.Utils;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
	public class MB_DWBCDHR : MB_MetaTag<uint>
	{
		public MB_DWBCDHR()
			: base(2)
		{ CommonConstructor(); }
		public MB_DWBCDHR(string PLCAddres, string NewTagName = "", string NewCommonName = "")
			: base(2, PLCAddres, NewTagName, NewCommonName)
		{ CommonConstructor(); }

		private void CommonConstructor()
		{
			TagCount = 2;
			TagType = TagElement.TagTypes.DWBCD;
			// ModbusType has to be META_HOLDING_REGISTERS, because MB_MetaTag.WriteValues returns
			// without writing for any other type. MetaTagTypes names the plain register type of
			// the backing tags.
			ModbusType = MBTypes.META_HOLDING_REGISTERS;
			MetaTagTypes = MBTypes.HOLDING_REGISTERS;
		}

		public void UpdateValueFromMetaTags()
		{
			this.UpdateValue(ProcessUshortArrayToUint());
		}


		public override void Refresh()
		{
			if (TagCount > 0)
			{
				// Reads in chunks of 120 registers. With TagCount 2 the loop runs once: i = 1 and
				// calcSize = 2, so it reads the registers at OffsetAddress and OffsetAddress+1.
				for (int i = 1; i <= TagCount; i += 120)
				{
					ushort[] _vals;
					ushort _size;
					int calcSize = _metaUShortTags.Length - i + 1;
					if (calcSize <= 120)
					{
						_size = (ushort)calcSize;
					}
					else
					{
						_size = (ushort)120;
					}
					ushort offset = (ushort)(OffsetAddress + i - 1);

					_vals = MB_Conn.ReadHoldingRegisters(offset, _size);

					// A null or short reply stops the loop and leaves the backing tags at their
					// earlier values. The merge on the last line still runs on those values.
					if (_vals == null || _vals.Length != _size)
					{ break; }
					DateTime update = DateTime.UtcNow;

					
					this.LastUpdate = update;
					for (int index = 0; index < _vals.Length; index++)
					{
						
						// Each backing tag takes the register at the same position in the reply.
						_metaUShortTags[index].UpdateValue(_vals[index]);
					}
				}
			}
			UpdateValue(ProcessUshortArrayToUint());
		}
	}
}
