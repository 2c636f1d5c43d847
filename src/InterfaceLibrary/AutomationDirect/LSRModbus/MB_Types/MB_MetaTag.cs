using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using roaster_core.Utils;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
    /// <summary>
    /// A Metatag object i.e. an object made out of several registers to make one tag.
    /// </summary>
    /// <typeparam name="T">the type of object</typeparam>
    public class MB_MetaTag<T> : MB_Tag<T>
    {
		protected List<MB_Tag<bool>> _compoundBoolTags = new List<MB_Tag<bool>>();
		public List<MB_Tag<bool>> CompoundBoolTags { get { return _compoundBoolTags; } }
		
		/// <summary>
		/// One backing tag per register, at OffsetAddress + index. It stays null until
		/// CreateBackingTags runs, and the helpers below dereference it without a check.
		/// </summary>
		protected MB_Tag<ushort>[] _metaUShortTags;

		/// <summary>
		/// Initializes a new instance of the <see cref="MB_MetaTag{T}"/> class.
		/// </summary>
		public MB_MetaTag()
		{
			CommonConstructor(0);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MB_MetaTag{T}"/> class.
		/// </summary>
		/// <param name="tagCount">The tag count.</param>
		public MB_MetaTag(ushort tagCount)
		{
			CommonConstructor(tagCount);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MB_MetaTag{T}"/> class.
		/// </summary>
		/// <param name="tagCount">The tag count.</param>
		/// <param name="PLCAddres">The PLC addres.</param>
		/// <param name="NewTagName">New name of the tag.</param>
		/// <param name="NewCommonName">New name of the common.</param>
		public MB_MetaTag(ushort tagCount, string PLCAddres, string NewTagName = "", string NewCommonName = "")
			: base(PLCAddres, NewTagName, NewCommonName)
		{
			CommonConstructor(tagCount);
		}

		/// <summary>
		/// Common constructor
		/// </summary>
		/// <param name="tagCount">The tag count.</param>
		private void CommonConstructor(ushort tagCount)
		{
			TagCount = tagCount;
		}
		/// <summary>
		/// Creates the backing tags.
		/// </summary>
		public void CreateBackingTags()
        {
			// Runs only once; later calls keep the existing backing tags.
			if (_metaUShortTags != null)
			{ return; }
			// The register kind of the backing tags depends on the concrete subtype. Other
			// subtypes get no backing tags, and _metaUShortTags stays null.
			if (this is MB_StringIR || this is MB_UshortArrayIR)
			{
				_metaUShortTags = new MB_Tag<ushort>[TagCount];
				for (int i = 0; i < TagCount; i++)
				{
					_metaUShortTags[i] = new MB_InputRegisterTag()
					{
						TagName = string.Format("{0}_{1}", TagName, i),
						DeviceDataAddress = string.Format("{0}_{1}", DeviceDataAddress, i),
						TagDescription = TagDescription + "_MetaTag",
						OffsetAddress = (ushort)(OffsetAddress + i)
					};
				}
				return;
			}
			if (this is MB_StringHR || this is MB_UshortArrayHR || this is MB_DWBCDHR)
			{
				_metaUShortTags = new MB_Tag<ushort>[TagCount];
				for (int i = 0; i < TagCount; i++)
				{
					_metaUShortTags[i] = new MB_HoldingRegisterTag()
					{
						TagName = string.Format("{0}_{1}", TagName, i),
						DeviceDataAddress = string.Format("{0}_{1}", DeviceDataAddress, i),
						TagDescription = TagDescription + "_MetaTag",
						OffsetAddress = (ushort)(OffsetAddress + i)
					};
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of the meta tag.
		/// </summary>
		/// <value>
		/// The type of the meta tag.
		/// </value>
		protected MBTypes MetaTagTypes { get; set; }

		/// <summary>
		/// Gets the meta base u short tags.
		/// </summary>
		/// <value>
		/// The meta base u short tags.
		/// </value>
		public MB_Tag<ushort>[] MetaBaseUShortTags { get { return _metaUShortTags; } }
		/// <summary>
		/// Compounds to array.
		/// </summary>
		/// <returns>The compounds as a ushort array.</returns>
		protected ushort[] Compound2Array()
		{
			if (_metaUShortTags.Length > 0)
			{
				ushort[] rawArray = new ushort[_metaUShortTags.Length];
				int idx = 0;
				_metaUShortTags.ForEach(tag => rawArray[idx++] = tag.Value);
				return rawArray;
			}
			else
			{ return null; }
		}

		/// <summary>
		/// Writes the values from bytes.
		/// </summary>
		/// <param name="Array2Write">The array2 write.</param>
		protected void WriteValuesFromBytes(byte[] Array2Write)
		{
			if (_metaUShortTags.Length > 0)
			{
				ushort[] outArray = new ushort[_metaUShortTags.Length];
				int i = Array2Write.Length;
				// Copies at most two bytes per register and leaves any extra registers zero.
				// Example: 5 bytes into 4 registers fills 2.5 registers and leaves the rest
				// zeroed.
				int copyLen = i > outArray.Length * 2 ? outArray.Length * 2 : i;
				Buffer.BlockCopy(Array2Write, 0, outArray, 0, copyLen);
				WriteValues(outArray);
			}
		}
		/// <summary>
		/// Processes the ushort array to uint.
		/// </summary>
		/// <returns></returns>
		protected uint ProcessUshortArrayToUint()
		{
			if (_metaUShortTags.Length > 0)
			{
				ushort[] outArray = new ushort[_metaUShortTags.Length];
				int i = 0;
				foreach (MB_Tag<ushort> u16 in _metaUShortTags)
				{
					outArray[i++] = u16.Value;
				}

				// Each register is read as its hex digits, treated as BCD. Example: 0x0012, 0x3456
				// gives 12*10000+3456 = 123456.
				string tbuff1 = string.Format("{0:X}", outArray[1]);
				string tbuff = string.Format("{0:X}", outArray[0]);

				return Convert.ToUInt32(Math.Round((Convert.ToDouble(tbuff1.Trim()) * 10000 + Convert.ToDouble(tbuff.Trim())) / 10, 1) * 10);
			}
			else
			{ return 0; }
		}
		/// <summary>
		/// Processes the ushorts to string bytes.
		/// </summary>
		/// <param name="swapped">if set to <c>true</c> [swapped].</param>
		/// <returns></returns>
		protected byte[] ProcessUshortsToStringBytes(bool swapped = false)
		{
			if (_metaUShortTags.Length > 0)
			{
				ushort[] outArray = _metaUShortTags.Select(t => t.Value).ToArray();
				byte[] outStringBytes = new byte[outArray.Length * 2];
				int i = 0;
				foreach (MB_Tag<ushort> u16 in _metaUShortTags)
				{
					if (!swapped)
					{
						outArray[i] = u16.Value;
					}
					else
					{
						outArray[i] = u16.Value.SwapBytes();
					}
					i++;
				}
				Buffer.BlockCopy(outArray, 0, outStringBytes, 0, outStringBytes.Length);
				return outStringBytes;
			}
			else
			{ return null; }
		}

		/// <summary>
		/// Gets the values.
		/// </summary>
		/// <value>
		/// The values.
		/// </value>
		public ushort[] Values { get { return Compound2Array(); } }


		/// <summary>
		/// Writes the values.
		/// </summary>
		/// <param name="Vals2Write">The vals2 write.</param>
		public void WriteValues(ushort[] Vals2Write)
		{
			// Only holding-register meta tags are written; others return without writing.
			if (ModbusType != MBTypes.META_HOLDING_REGISTERS)
			{ return; }

			if (_metaUShortTags.Length <= 0) return;
			
			// The loop steps 120 registers at a time but sizes each chunk up to 123.
			for (int i = 1; i <= _metaUShortTags.Length; i += 120)
			{
				ushort _size;
				int calcSize = _metaUShortTags.Length - i + 1;
                
				if (calcSize <= 123)
				{
					_size = (ushort)calcSize;
				}
				else
				{
					_size = (ushort)123;
				}
                ushort offset = (ushort)(OffsetAddress + i - 1);
				ushort[] t = new ushort[_size];
				// Vals2Write must hold at least as many values as there are backing tags, or
				// Array.Copy throws.
				Array.Copy(Vals2Write, i - 1, t, 0, _size);
				 
				MB_Conn.WriteHoldingRegisters(offset,t);
			}
        }
    }
}
