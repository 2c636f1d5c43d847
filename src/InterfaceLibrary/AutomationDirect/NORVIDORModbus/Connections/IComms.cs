/*
 * Contract for a device link: connect, optionally disconnecting first, disconnect, and report
 * connected and error state.
 */
namespace roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections
{
    public interface IComms
    {
        bool Connect(bool DisconnectFirst = false);
        void Disconnect();

        bool IsConnected { get; set; }
        bool CommunicationError { get; set; }
    }
}
