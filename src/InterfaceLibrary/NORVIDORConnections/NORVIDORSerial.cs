/*
 * Holds a SerialPort behind ConnectionBase and reports IsConnected from whether that port is open.
 * The port is exposed through COM_Port.
 */
using System.IO.Ports;

namespace roaster_core.InterfaceLibrary.NORVIDORConnections
{
    public class NORVIDORSerial : ConnectionBase
    {
        protected SerialPort _sp;
        public override event ConnectionEvent ConnectionChanged;
        public string PortName { get; set; } = "COM1";

        /// <summary>
        /// Sets up the named port as 9600 baud, 8 data bits, no parity and one stop bit, without
        /// opening it.
        /// </summary>
        public NORVIDORSerial(string COM)
        {
            PortName = COM;
            _sp = new SerialPort(PortName);
            _sp.BaudRate = 9600;
            _sp.DataBits = 8;
            _sp.Parity = Parity.None;
            _sp.StopBits = StopBits.One;
        }

        /// <summary>
        /// A null port leaves _sp null, so IsConnected is false and COM_Port returns null. PortName
        /// keeps "COM1" and is not taken from the given port.
        /// </summary>
        public NORVIDORSerial(SerialPort sp)
        {
            if (sp != null)
                _sp = sp;
        }

        public SerialPort COM_Port
        {
            get { return _sp; }
        }

        public override bool Connect(bool DisconnectFirst = false)
        {
            return false;
        }

        public override void Disconnect()
        {
        }

        public override bool IsConnected
        {
            get
            {
                if (_sp == null)
                    return false;
                return _sp.IsOpen;
            }
        }

        public override string ToString()
        {
            return PortName;
        }
    }
}
