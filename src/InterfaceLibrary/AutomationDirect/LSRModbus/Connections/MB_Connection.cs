/*
 * Wraps an NModbus master so that derived connections can read and write coils, discrete inputs,
 * input registers and holding registers at one device address. It also turns text point addresses
 * into register offsets and steps them forward. Each read and write returns early while MBClient
 * is null or IsConnected is false. Otherwise it waits on one static lock, so calls from every
 * instance reach the bus one at a time. A successful request clears CommunicationError, and a
 * library exception sets it and is logged instead of rethrown; reads return null on any failure,
 * while writes just return.
 */
using System;
using System.Globalization;
using System.Threading;
using RalrinorLoggingStatic;
using NModbus;
using roaster_core.InterfaceLibrary.LSRConnections;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections 
{
    /// <summary>
    /// Holds the target device address and the Modbus client. MBClient must be assigned before any
    /// read or write does anything, because every one of them returns early while it is null.
    /// </summary>
    public abstract class MB_Connection : ConnectionBase
    {
        /// <summary>
        /// These lock waits are in milliseconds and are multiplied by TO_MULTIPLIER where used, so
        /// reads wait up to 10,000 ms and writes up to 20,000 ms for the shared lock.
        /// </summary>
        public const int MODBUSREADTIMEOUT = 1000;
        public const int MODBUSWRITETIMEOUT = 2000;
        public const int TO_MULTIPLIER = 10;
        public const int NUMTRIES = 3;

        private const string MSG_TO_EXPIRED = "Timeout Expired";
        // Keep a lockObject for the thread because only one thread at a time can read or write to the Modbus
        protected static object _lockObject = new object();

        protected MB_Connection() : base() { }
        /// <summary>
        /// DeviceAddress is narrowed to a byte, so values above 255 wrap, and 256 becomes 0. The
        /// default of 0 matches what the parameterless constructor leaves.
        /// </summary>
        public MB_Connection(int DeviceAddress = 0) : base()
        {
            this.ModbusAddress = (byte)DeviceAddress;
        }

        internal IModbusMaster MBClient{ get; set; }
        protected ModbusFactory _factory;


        public byte ModbusAddress { get; set; }

        public int ReconnectTry { get; set; }

        /// <summary>
        /// Returns the register offset for a text address, or 0xffff when the form is not
        /// recognised. Letter forms are read after uppercasing, so "mc5" is treated like "MC5".
        /// Five-character numeric forms skip the offset step entirely.
        /// </summary>
        public static ushort MBAddress(string H2TextAddress, bool _UseAddressOffset = true)
        {
            H2TextAddress = H2TextAddress.ToUpper();
            // The offset is subtracted only in letter forms, turning a one-based number in the
            // text into a zero-based offset.
            int _addroffset = _UseAddressOffset ? 1 : 0;
            if (H2TextAddress.Contains("C") || H2TextAddress.Contains("I") || H2TextAddress.Contains("H"))
            {
                // Only the character at index 1 picks the point type, and the first character is
                // not checked. Any other second character returns 0xffff. UInt32.Parse throws
                // FormatException when the text after the prefix is not all digits.
                switch (H2TextAddress.Substring(1, 1))
                {
                    case "C":
                        // Digits start at index 2, so "MC5" gives 5 - 1 = 4 with the offset on.
                        return (ushort)(UInt32.Parse(H2TextAddress.Substring(2)) - _addroffset);
                    case "I":
                        if (H2TextAddress.Substring(2, 1) == "R")
                        {
                            // "MIR3" is parsed from index 3, giving 3 - 1 = 2.
                            return (ushort)(UInt32.Parse(H2TextAddress.Substring(3)) - _addroffset);
                        }
                        // An "I" that is not followed by "R" falls out of the switch and is parsed
                        // from index 2 below, so "MI7" gives 6.
                        break;
                    case "H":
                        // Digits start at index 3 here, so "MHR10" gives 10 - 1 = 9.
                        return (ushort)(UInt32.Parse(H2TextAddress.Substring(3)) - _addroffset);
                    default:
                        return 0xffff;
                }
                return (ushort)(UInt32.Parse(H2TextAddress.Substring(2)) - _addroffset);
            }
            else
            {
                // A numeric form must be exactly five characters long, with a leading digit from 0
                // to 4. That digit is dropped and the other four are parsed as invariant-culture
                // digits with no offset, so "40010" gives 10. Any other length or lead character,
                // or a failed parse, gives 0xffff.
                if (H2TextAddress.Length == 5)
                {
                    ushort _result = 0;
                    bool canparse = false;
                    switch (H2TextAddress.Substring(0, 1))
                    {
                        case "0":
                            canparse = ushort.TryParse(H2TextAddress.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out _result);
                            break;
                        case "1":
                            canparse = ushort.TryParse(H2TextAddress.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out _result);
                            break;
                        case "2":
                            canparse = ushort.TryParse(H2TextAddress.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out _result);
                            break;
                        case "3":
                            canparse = ushort.TryParse(H2TextAddress.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out _result);
                            break;
                        case "4":
                            canparse = ushort.TryParse(H2TextAddress.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out _result);
                            break;
                    }

                    if (canparse)
                        return _result;
                    return 0xffff;
                }
            }
            return 0xffff;
        }

        /// <summary>
        /// Builds the address Count elements after the given one, in the same form, or returns
        /// string.Empty when the form is not handled. Unlike MBAddress it does not uppercase first,
        /// so lowercase letter forms go to the numeric branch and come back empty.
        /// </summary>
        public static string NextElementAddress(string CurrentElementAddress, int Count = 1)
        {
            string _newAddress = string.Empty;
            if (CurrentElementAddress.Contains("C") || CurrentElementAddress.Contains("I") || CurrentElementAddress.Contains("H"))
            {
                switch (CurrentElementAddress.Substring(1, 1))
                {
                    case "C":
                        // MBAddress has already taken 1 off, so the +1 puts it back before Count
                        // is added. For example, "MC5" with Count 1 gives 4 + 1 + 1 = 6, which is
                        // "MC6". The prefix is always rebuilt as "MC", whatever the first
                        // character was.
                        _newAddress = "MC" +  string.Format(CultureInfo.InvariantCulture, "{0:d}", MBAddress(CurrentElementAddress) + 1 + Count );
                        break;
                    case "I":
                        // The third character decides whether "MIR" or "MI" is rebuilt. In both
                        // cases the +1 again restores the subtracted offset.
                        if (CurrentElementAddress.Substring(2, 1) == "R")
                        {
                            _newAddress = "MIR" +  string.Format(CultureInfo.InvariantCulture, "{0:d}", MBAddress(CurrentElementAddress) + 1 + Count );
                        }
                        else
                        {
                            _newAddress = "MI" +  string.Format(CultureInfo.InvariantCulture, "{0:d}", MBAddress(CurrentElementAddress) + 1 + Count );
                        }
                        break;
                    case "H":
                        // The rebuilt prefix is always "MHR", matching the index-3 parse in
                        // MBAddress.
                        _newAddress = "MHR" +  string.Format("{0:d}", MBAddress(CurrentElementAddress) + 1 + Count );
                        break;
                }
            }
            else
            {
                // The numeric branch adds Count to the offset-free value and pads it to four
                // digits, so "40010" with Count 1 gives 10 + 1 = 11, which is "40011". A total
                // above 9999 prints more digits. For example, "49999" with Count 1 gives "410000",
                // and MBAddress rejects that because it is not five characters long. A leading "2"
                // has no case here, so it yields string.Empty even though MBAddress accepts it.
                if (CurrentElementAddress.Length == 5)
                {
                    ushort _result = 0;
                    switch (CurrentElementAddress.Substring(0, 1))
                    {
                        case "0":
                            // The TryParse result only checks that the digits are valid; the
                            // number appended comes from MBAddress.
                            if (ushort.TryParse(CurrentElementAddress.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out _result))
                                _newAddress = "0" +  string.Format(CultureInfo.InvariantCulture, "{0:D4}", MBAddress(CurrentElementAddress) + Count );
                            break;
                        case "1":
                            if (ushort.TryParse(CurrentElementAddress.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out _result))
                                _newAddress = "1" +  string.Format(CultureInfo.InvariantCulture, "{0:D4}", MBAddress(CurrentElementAddress) + Count );
                            break;
                        case "3":
                            if (ushort.TryParse(CurrentElementAddress.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out _result))
                                _newAddress = "3" +  string.Format(CultureInfo.InvariantCulture, "{0:D4}", MBAddress(CurrentElementAddress) + Count );
                            break;
                        case "4":
                            if (ushort.TryParse(CurrentElementAddress.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out _result))
                                _newAddress = "4" +  string.Format(CultureInfo.InvariantCulture, "{0:D4}", MBAddress(CurrentElementAddress) + Count );
                            break;
                    }
                }
            }
            return _newAddress;
        }  

        /// <summary>
        /// Reads NumPoints coils from ModbusAddress, starting at the zero-based StartAddress. It
        /// returns the array from NModbus, or null when there is no client, no connection, no lock
        /// within 10 s, no transport, or the request throws.
        /// </summary>
        public bool[] ReadCoils(ushort StartAddress, ushort NumPoints)
        {
            if (MBClient == null)
                return null;
            if (!IsConnected)
                return null;
            bool[] _coilValues = null;


            var _takenLock = false;
            try
            {
                // The ref flag becomes true only if the lock was actually taken. The finally block
                // checks it because Monitor.Exit throws SynchronizationLockException when the
                // thread does not own the lock.
                Monitor.TryEnter(_lockObject, MODBUSREADTIMEOUT * TO_MULTIPLIER, ref _takenLock);
                // A lock timeout is only logged, and CommunicationError is left as it was.
                if (!_takenLock)
                {
                    LLog.AppLog.Error(MSG_TO_EXPIRED);
                    return null;
                }

                // A null Transport counts as a communication error, and no request is sent.
                if (MBClient.Transport == null)
                {
                    CommunicationError = true;
                    return null;
                }

                try
                {
                    _coilValues = MBClient.ReadCoils(ModbusAddress, StartAddress, NumPoints);
                    // One successful exchange clears any earlier failure flag.
                    CommunicationError = false;
                }
                catch (Exception ex)
                {
                    // The exception is swallowed, and _coilValues stays null, so the caller only
                    // sees null and the raised flag.
                    LLog.AppLog.Warn("ReadCoils Failed " + ex.Message);
                    CommunicationError = true;
                }
            }
            finally
            {
                if (_takenLock)
                    Monitor.Exit(_lockObject);
            }

            return _coilValues;
        }

        /// <summary>
        /// Follows the same guard, lock and error path as ReadCoils, returning one word per holding
        /// register read, or null on any failure.
        /// </summary>
        public ushort[] ReadHoldingRegisters(ushort StartAddress, ushort NumPoints)
        {
            if (MBClient == null)
                return null;
            if (!IsConnected)
                return null;

            ushort[] _holdingValues = null;


            var _takenLock = false;
            try
            {
                Monitor.TryEnter(_lockObject, MODBUSREADTIMEOUT * TO_MULTIPLIER, ref _takenLock);
                if (!_takenLock)
                {
                    LLog.AppLog.Error(MSG_TO_EXPIRED);
                    return null;
                }

                if (MBClient.Transport == null)
                {
                    CommunicationError = true;
                    return null;
                }

                try
                {
                    _holdingValues = MBClient.ReadHoldingRegisters(ModbusAddress, StartAddress, NumPoints);
                    CommunicationError = false;
                }
                catch (Exception ex)
                {
                    LLog.AppLog.Warn("ReadHoldingRegisters " + ex.Message);
                    CommunicationError = true;
                }
            }
            finally
            {
                if (_takenLock)
                    Monitor.Exit(_lockObject);
            }

            return _holdingValues;
        }

        /// <summary>
        /// Follows the same flow as ReadCoils, but reads input registers and returns one word each,
        /// or null.
        /// </summary>
        public ushort[] ReadInputRegisters(ushort StartAddress, ushort NumPoints)
        {
            if (MBClient == null)
                return null;
            if (!IsConnected)
                return null;

            ushort[] _inputValues = null;

            var _takenLock = false;
            try
            {
                Monitor.TryEnter(_lockObject, MODBUSREADTIMEOUT * TO_MULTIPLIER, ref _takenLock);
                if (!_takenLock)
                {
                    LLog.AppLog.Error(MSG_TO_EXPIRED);
                    return null;
                }

                if (MBClient.Transport == null)
                {
                    CommunicationError = true;
                    return null;
                }

                try
                {
                    _inputValues = MBClient.ReadInputRegisters(ModbusAddress, StartAddress, NumPoints);
                    CommunicationError = false;
                }
                catch (Exception ex)
                {
                    LLog.AppLog.Warn("ReadInputRegisters " + ex.Message);
                    CommunicationError = true;
                }
            }
            finally
            {
                if (_takenLock)
                    Monitor.Exit(_lockObject);
            }

            return _inputValues;
        }

        /// <summary>
        /// Follows the same flow as ReadCoils, but reads discrete inputs and returns one bool per
        /// point, or null.
        /// </summary>
        public bool[] ReadInputs(ushort StartAddress, ushort NumPoints)
        {
            if (MBClient == null)
                return null;
            if (!IsConnected)
                return null;

            bool[] _inputValues = null;

            var _takenLock = false;
            try
            {
                Monitor.TryEnter(_lockObject, MODBUSREADTIMEOUT * TO_MULTIPLIER, ref _takenLock);
                if (!_takenLock)
                {
                    LLog.AppLog.Error(MSG_TO_EXPIRED);
                    return null;
                }

                if (MBClient.Transport == null)
                {
                    CommunicationError = true;
                    return null;
                }

                try
                {
                    _inputValues = MBClient.ReadInputs(ModbusAddress, StartAddress, NumPoints);
                    CommunicationError = false;
                }
                catch (Exception ex)
                {
                    LLog.AppLog.Warn("ReadInputs " + ex.Message);
                    CommunicationError = true;
                }
            }
            finally
            {
                if (_takenLock)
                    Monitor.Exit(_lockObject);
            }

            return _inputValues;
        }

        /// <summary>
        /// Writes one coil at the zero-based StartAddress and waits up to 20,000 ms for the lock.
        /// Nothing is returned, so a failed write shows only in the log and through
        /// CommunicationError, and a lock timeout does not change that flag.
        /// </summary>
        public void WriteCoil(ushort StartAddress, bool Value2Write)
        {
            if (MBClient == null)
                return;
            if (!IsConnected)
                return;

            var _takenLock = false;
            try
            {
                // The longer write wait lets a queued write outlast reads that are still holding
                // the lock.
                Monitor.TryEnter(_lockObject, MODBUSWRITETIMEOUT * TO_MULTIPLIER, ref _takenLock);
                if (!_takenLock)
                {
                    LLog.AppLog.Error(MSG_TO_EXPIRED);
                    return;
                }

                try
                {
                    if (!_takenLock)
                    {
                        LLog.AppLog.Error(MSG_TO_EXPIRED);
                        return;
                    }
                    MBClient.WriteSingleCoil(ModbusAddress, StartAddress, Value2Write);
                    CommunicationError = false;
                }
                catch (Exception ex)
                {
                    LLog.AppLog.Warn("WriteCoil " + ex.Message);
                    CommunicationError = true;
                }
            }
            finally
            {
                if (_takenLock)
                    Monitor.Exit(_lockObject);
            }
        }

        /// <summary>
        /// Writes a single holding register with one request. It uses the same 20,000 ms lock wait
        /// and the same null-Transport check as the reads.
        /// </summary>
        public void WriteHoldingRegister(ushort StartAddress, ushort Value2Write)
        {
            if (MBClient == null)
                return;
            if (!IsConnected)
                return;

            var _takenLock = false;
            try
            {
                Monitor.TryEnter(_lockObject, MODBUSWRITETIMEOUT * TO_MULTIPLIER, ref _takenLock);
                if (!_takenLock)
                {
                    LLog.AppLog.Error(MSG_TO_EXPIRED);
                    return;
                }

                if (MBClient.Transport == null)
                {
                    CommunicationError = true;
                    return;
                }

                try
                {
                    MBClient.WriteSingleRegister(ModbusAddress, StartAddress, Value2Write);
                    CommunicationError = false;
                }
                catch (Exception ex)
                {
                    LLog.AppLog.Warn("WriteHoldingRegister " + ex.Message);
                    CommunicationError = true;
                }
            }
            finally
            {
                if (_takenLock)
                    Monitor.Exit(_lockObject);
            }
        }

        /// <summary>
        /// Sends all of Values2Write in one request to consecutive holding registers, beginning at
        /// StartAddress. Success or failure is reported only through CommunicationError and the
        /// log.
        /// </summary>
        public void WriteHoldingRegisters(ushort StartAddress, ushort[] Values2Write)
        {
            if (MBClient == null)
                return;
            if (!IsConnected)
                return;

            var _takenLock = false;
            try
            {
                Monitor.TryEnter(_lockObject, MODBUSWRITETIMEOUT * TO_MULTIPLIER, ref _takenLock);
                if (!_takenLock)
                {
                    LLog.AppLog.Error(MSG_TO_EXPIRED);
                    return;
                }

                if (MBClient.Transport == null)
                {
                    CommunicationError = true;
                    return;
                }

                try
                {
                    // The count of registers written is taken from the array length, so nothing is
                    // passed separately.
                    MBClient.WriteMultipleRegisters(ModbusAddress, StartAddress, Values2Write);
                    CommunicationError = false;
                }
                catch (Exception ex)
                {
                    LLog.AppLog.Warn("WriteHoldingRegisters " + ex.Message);
                    CommunicationError = true;
                }
            }
            finally
            {
                if (_takenLock)
                    Monitor.Exit(_lockObject);
            }
        }
    }
}
