/*
 * Binds individual Modbus tag objects to a connection and supplies the tag store for PLC IO groups
 * such as InfoTags. SetConnection is called once per tag with the object and its runtime type. It
 * matches that type against a fixed list, stores the connection on the tag, and derives the tag's
 * offset address from its Modbus address through MB_Connection.MBAddress. The store lives in a
 * private field that the constructor creates, so a derived group can bind and register tags
 * through Store without creating one.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using NORVIDORModbus = roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus;
using Tag = roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using System;
namespace roaster_core.InterfaceLibrary.AutomationDirect.H2Tags
{
    /// <summary>
    /// Abstract base: concrete groups declare the tag properties, and the generic argument fixes
    /// the connection type to MB_Connection.
    /// </summary>
    public abstract class MB_PLCIOBase : GenericIOBase<MB_Connection>
    {
        /// <summary>
        /// Both arguments must describe the same object. typeOfInterest picks the branch, and
        /// objectOfinterest is cast with as to that type, so a mismatched pair leaves the cast null
        /// and the assignment throws a NullReferenceException.
        /// </summary>
        protected override void SetConnection(MB_Connection newConnection, object objectOfinterest, Type typeOfInterest)
        {
            // Types are compared with ==, not by assignability, so a subclass of a listed tag type
            // matches no branch. Because each branch tests a distinct exact type, at most one
            // branch runs and their order does not matter. Every branch stores the connection on
            // the tag, then calls MBAddress with the flag set to true. MBAddress is called on the
            // type, so the offset depends only on the tag's ModbusAddress and that flag, not on
            // newConnection.
            if (typeOfInterest == typeof(MB_InputTag))
            {
                (objectOfinterest as MB_InputTag).MB_Conn = newConnection;
                (objectOfinterest as MB_InputTag).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as MB_InputTag).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(MB_CoilTag))
            {
                (objectOfinterest as MB_CoilTag).MB_Conn = newConnection;
                (objectOfinterest as MB_CoilTag).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as MB_CoilTag).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(MB_InputRegisterTag))
            {
                (objectOfinterest as MB_InputRegisterTag).MB_Conn = newConnection;
                (objectOfinterest as MB_InputRegisterTag).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as MB_InputRegisterTag).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(MB_HoldingRegisterTag))
            {
                (objectOfinterest as MB_HoldingRegisterTag).MB_Conn = newConnection;
                (objectOfinterest as MB_HoldingRegisterTag).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as MB_HoldingRegisterTag).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(MB_StringIR))
            {
                (objectOfinterest as MB_StringIR).MB_Conn = newConnection;
                (objectOfinterest as MB_StringIR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as MB_StringIR).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(MB_StringHR))
            {
                (objectOfinterest as MB_StringHR).MB_Conn = newConnection;
                (objectOfinterest as MB_StringHR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as MB_StringHR).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(MB_TemperatureArrayIR))
            {
                (objectOfinterest as MB_TemperatureArrayIR).MB_Conn = newConnection;
                (objectOfinterest as MB_TemperatureArrayIR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as MB_TemperatureArrayIR).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(MB_RoasterState))
            {
                (objectOfinterest as MB_RoasterState).MB_Conn = newConnection;
                (objectOfinterest as MB_RoasterState).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as MB_RoasterState).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(LSRModbusSignedShort))
            {
                (objectOfinterest as LSRModbusSignedShort).MB_Conn = newConnection;
                (objectOfinterest as LSRModbusSignedShort).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as LSRModbusSignedShort).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(MB_ScreenState))
            {
                (objectOfinterest as MB_ScreenState).MB_Conn = newConnection;
                (objectOfinterest as MB_ScreenState).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as MB_ScreenState).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(MB_ScreenStateRW))
            {
                (objectOfinterest as MB_ScreenStateRW).MB_Conn = newConnection;
                (objectOfinterest as MB_ScreenStateRW).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as MB_ScreenStateRW).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(MB_TemperatureArrayHR))
            {
                (objectOfinterest as MB_TemperatureArrayHR).MB_Conn = newConnection;
                (objectOfinterest as MB_TemperatureArrayHR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as MB_TemperatureArrayHR).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(MB_UshortArrayHR))
            {
                (objectOfinterest as MB_UshortArrayHR).MB_Conn = newConnection;
                (objectOfinterest as MB_UshortArrayHR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as MB_UshortArrayHR).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(MB_UshortArrayIR))
            {
                (objectOfinterest as MB_UshortArrayIR).MB_Conn = newConnection;
                (objectOfinterest as MB_UshortArrayIR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as MB_UshortArrayIR).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(MB_DWBCDHR))
            {
                (objectOfinterest as MB_DWBCDHR).MB_Conn = newConnection;
                (objectOfinterest as MB_DWBCDHR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as MB_DWBCDHR).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(MB_BCDHR))
            {
                (objectOfinterest as MB_BCDHR).MB_Conn = newConnection;
                (objectOfinterest as MB_BCDHR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as MB_BCDHR).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(MB_TemperatureTagHR))
            {
                (objectOfinterest as MB_TemperatureTagHR).MB_Conn = newConnection;
                (objectOfinterest as MB_TemperatureTagHR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as MB_TemperatureTagHR).ModbusAddress, true);
            }
            else if (typeOfInterest == typeof(MB_TemperatureTagIR))
            {
                (objectOfinterest as MB_TemperatureTagIR).MB_Conn = newConnection;
                (objectOfinterest as MB_TemperatureTagIR).OffsetAddress = MB_Connection.MBAddress((objectOfinterest as MB_TemperatureTagIR).ModbusAddress, true);
            }
            else
            {
                // Any type not listed above ends here, so a new tag type needs its own branch
                // before a group can expose it. In InfoTags this exception leaves SetConnection
                // before any tag has been added to the store, although earlier tags in the loop
                // already hold the new connection.
                throw new Exception("Tag type is not included in list");
            }
        }

        /// <summary>
        /// Backing field for Store; it is null while the base constructor runs and again only if a
        /// caller assigns null through the setter.
        /// </summary>
        Tag.TagStore io;
        /// <summary>
        /// Replaces the base store with a settable one. The setter swaps the instance outright and
        /// does nothing to move elements from the previous store.
        /// </summary>
        public override Tag.TagStore Store {
            get
            {
                return io;
            }
            set { io = value; }
        }

        /// <summary>
        /// The base constructor runs first, so Store is still null while it runs. The store exists
        /// once this body finishes, before the derived constructor body (for example InfoTags
        /// calling UpdateNames) runs.
        /// </summary>
        protected MB_PLCIOBase():base()
        {
            // Each group instance creates its own MB_Store, so tags from different groups are
            // registered in separate stores.
            io = new MB_Store();
        }
    }
}
