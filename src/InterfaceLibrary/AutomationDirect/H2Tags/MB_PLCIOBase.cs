using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using NORVIDORModbus = roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus;
using Tag = roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using System;
namespace roaster_core.InterfaceLibrary.AutomationDirect.H2Tags
{
    /// <summary>
    /// Binds Modbus tag objects to a connection and owns the store that refreshes them.
    /// </summary>
    public abstract class MB_PLCIOBase : GenericIOBase<MB_Connection>
    {
        /// <summary>
        /// Matching uses exact type equality, not inheritance: a subclass of a listed tag type
        /// falls through to the exception. A new tag type needs its own branch here, otherwise
        /// SetConnection on any IO class holding it fails.
        /// </summary>
        protected override void SetConnection(MB_Connection newConnection, object objectOfinterest, Type typeOfInterest)
        {
            // Each branch sets the connection and turns the tag's Modbus address into the offset
            // used on the wire; the true argument is passed to MBAddress the same way in every
            // branch.
            if (typeOfInterest == typeof(NORVIDORModbus.MB_Types.MB_InputTag))
            {
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_InputTag).MB_Conn = newConnection;
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_InputTag).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as NORVIDORModbus.MB_Types.MB_InputTag).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(NORVIDORModbus.MB_Types.MB_CoilTag))
            {
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_CoilTag).MB_Conn = newConnection;
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_CoilTag).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as NORVIDORModbus.MB_Types.MB_CoilTag).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(NORVIDORModbus.MB_Types.MB_InputRegisterTag))
            {
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_InputRegisterTag).MB_Conn = newConnection;
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_InputRegisterTag).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as NORVIDORModbus.MB_Types.MB_InputRegisterTag).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(NORVIDORModbus.MB_Types.MB_HoldingRegisterTag))
            {
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_HoldingRegisterTag).MB_Conn = newConnection;
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_HoldingRegisterTag).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as NORVIDORModbus.MB_Types.MB_HoldingRegisterTag).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(NORVIDORModbus.MB_Types.MB_StringIR))
            {
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_StringIR).MB_Conn = newConnection;
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_StringIR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as NORVIDORModbus.MB_Types.MB_StringIR).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(NORVIDORModbus.MB_Types.MB_StringHR))
            {
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_StringHR).MB_Conn = newConnection;
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_StringHR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as NORVIDORModbus.MB_Types.MB_StringHR).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(NORVIDORModbus.MB_Types.MB_TemperatureArrayIR))
            {
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_TemperatureArrayIR).MB_Conn = newConnection;
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_TemperatureArrayIR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as NORVIDORModbus.MB_Types.MB_TemperatureArrayIR).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(NORVIDORModbus.MB_Types.MB_RoasterState))
            {
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_RoasterState).MB_Conn = newConnection;
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_RoasterState).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as NORVIDORModbus.MB_Types.MB_RoasterState).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(NORVIDORModbus.MB_Types.NORVIDORModbusSignedShort))
            {
                (objectOfinterest as NORVIDORModbus.MB_Types.NORVIDORModbusSignedShort).MB_Conn = newConnection;
                (objectOfinterest as NORVIDORModbus.MB_Types.NORVIDORModbusSignedShort).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as NORVIDORModbus.MB_Types.NORVIDORModbusSignedShort).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(NORVIDORModbus.MB_Types.MB_ScreenState))
            {
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_ScreenState).MB_Conn = newConnection;
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_ScreenState).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as NORVIDORModbus.MB_Types.MB_ScreenState).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(NORVIDORModbus.MB_Types.MB_ScreenStateRW))
            {
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_ScreenStateRW).MB_Conn = newConnection;
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_ScreenStateRW).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as NORVIDORModbus.MB_Types.MB_ScreenStateRW).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(NORVIDORModbus.MB_Types.MB_TemperatureArrayHR))
            {
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_TemperatureArrayHR).MB_Conn = newConnection;
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_TemperatureArrayHR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as NORVIDORModbus.MB_Types.MB_TemperatureArrayHR).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(NORVIDORModbus.MB_Types.MB_UshortArrayHR))
            {
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_UshortArrayHR).MB_Conn = newConnection;
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_UshortArrayHR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as NORVIDORModbus.MB_Types.MB_UshortArrayHR).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(NORVIDORModbus.MB_Types.MB_UshortArrayIR))
            {
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_UshortArrayIR).MB_Conn = newConnection;
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_UshortArrayIR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as NORVIDORModbus.MB_Types.MB_UshortArrayIR).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(NORVIDORModbus.MB_Types.MB_DWBCDHR))
            {
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_DWBCDHR).MB_Conn = newConnection;
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_DWBCDHR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as NORVIDORModbus.MB_Types.MB_DWBCDHR).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(NORVIDORModbus.MB_Types.MB_BCDHR))
            {
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_BCDHR).MB_Conn = newConnection;
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_BCDHR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as NORVIDORModbus.MB_Types.MB_BCDHR).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(NORVIDORModbus.MB_Types.MB_TemperatureTagHR))
            {
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_TemperatureTagHR).MB_Conn = newConnection;
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_TemperatureTagHR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as NORVIDORModbus.MB_Types.MB_TemperatureTagHR).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(NORVIDORModbus.MB_Types.MB_TemperatureTagIR))
            {
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_TemperatureTagIR).MB_Conn = newConnection;
                (objectOfinterest as NORVIDORModbus.MB_Types.MB_TemperatureTagIR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as NORVIDORModbus.MB_Types.MB_TemperatureTagIR).ModbusAddress, true);
            }
            else
            {
                // Reached for any unlisted tag type; the tags bound earlier in the same pass keep
                // their new connection.
                throw new Exception("Tag type is not included in list");
            }
        }

        /// <summary>
        /// Backing field so that the base constructor path and later assignments both go through
        /// Store; it can be replaced or set to null through the setter.
        /// </summary>
        Tag.TagStore io;
        public override Tag.TagStore Store {
            get
            {
                return io;
            }
            set { io = value; }
        }

        /// <summary>
        /// Every derived IO class starts with a fresh MB_Store, so Store is non-null until
        /// something assigns it otherwise.
        /// </summary>
        protected MB_PLCIOBase():base()
        {
            io = new MB_Store();
        }
    }
}
