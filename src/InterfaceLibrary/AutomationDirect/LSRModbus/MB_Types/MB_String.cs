/*
 * Base for text tags stored across consecutive registers, two bytes per register. Refresh reads
 * the registers in chunks into the backing ushort tags, from input registers for MB_StringIR and
 * from holding registers for MB_StringHR. It then rebuilds the string: the bytes of each register,
 * optionally swapped, are decoded as UTF-8 and trimmed. Assigning Text calls SetText, which does
 * nothing unless a subclass overrides it.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;
using System;
using System.Text;
using roaster_core.Utils;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
    public abstract class MB_String : MB_MetaTag<string>
    {
        /// <summary>
        /// Lock object held around the UTF-8 decode in ExtractStringFromUShortArray.
        /// </summary>
        protected object _mbstringToString = new object();

        readonly bool _byteswapped;

        /// <summary>
        /// The register count is stringsize / 2 using integer division, so an odd size drops a
        /// byte: a size of 21 gives 10 registers, which is 20 bytes.
        /// </summary>
        public MB_String(int stringsize, bool ByteSwapped)
		   : base((ushort)(stringsize / 2))
        {
            _byteswapped = ByteSwapped;
        }
        public MB_String(int stringsize, string PLCAddres, bool ByteSwapped, string NewTagName = "", string NewCommonName = "")
            : base((ushort)(stringsize / 2), PLCAddres, NewTagName, NewCommonName)
        {
            _byteswapped = ByteSwapped;
        }

        private string ExtractStringFromUShortArray()
        {
            string tStr = String.Empty;

            // With _byteswapped set, each ushort is byte-swapped before Buffer.BlockCopy lays the
            // values out in memory order.
            byte[] _buff = ProcessUshortsToStringBytes(_byteswapped);
			if (_buff != null)
			{
				lock (_mbstringToString)
				{
					// Trim('\0') strips padding NULs from both ends, and Trim() then strips
					// whitespace. Registers holding "AB" followed by zero fill decode as "AB".
					tStr = Encoding.UTF8.GetString(_buff).Trim('\0').Trim();
				}
			}
			return tStr;
        }



		public void UpdateStringFromMetaTags()
        {
			string text2Update = ExtractStringFromUShortArray();
			UpdateValue(text2Update);
		}

		#region refresh

		public override void Refresh()
		{
			if (TagCount > 0)
			{
				// Walks the registers in chunks of 120. For TagCount 130, i = 1 reads 120
				// registers at OffsetAddress, then i = 121 reads 10 registers at
				// OffsetAddress+120.
				for (int i = 1; i <= TagCount; i += 120)
				{
					ushort[] _vals = null;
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
					if (this is MB_StringIR)
					{
						_vals = MB_Conn.ReadInputRegisters(offset, _size);
					}
					// If the object is neither MB_StringIR nor MB_StringHR, _vals stays null and
					// the check below ends the loop at once.
					if (this is MB_StringHR)
					{
						_vals = MB_Conn.ReadHoldingRegisters(offset, _size);
					}
					// Serial communication error.
					if (_vals == null || _vals.Length != _size)
					{ break; }

					DateTime update = DateTime.UtcNow;
					for (int index = 0; index < _vals.Length; index++)
					{
						// The index i - 1 + index maps each reply entry to its backing tag across
						// chunks. All the tags in one chunk share one timestamp.
						_metaUShortTags[i - 1 + index].UpdateValue(_vals[index], update);
					}

					LastUpdate = update;
				}
			}
			// This runs even after a failed or partial read and rebuilds the string from whatever
			// backing values remain.
			UpdateStringFromMetaTags();
		}

		#endregion refresh

		/// <summary>
		/// Does nothing here, so assigning Text has no effect unless a subclass overrides SetText.
		/// </summary>
		protected virtual void SetText(string Text2Set)
		{
			return;
		}

		public string Text
		{
			get { return ToString(); }
			set { SetText(value); }
		}
	}

}
