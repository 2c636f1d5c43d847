/*
 * Defines the contract for a connection: connect (optionally disconnecting first), disconnect,
 * report state, and raise ConnectionChanged with the new state.
 */
namespace roaster_core.InterfaceLibrary.LSRConnections
{
    public abstract class ConnectionBase
    {
        public abstract event ConnectionEvent ConnectionChanged;

        public delegate void ConnectionEvent(bool connected);

        public abstract bool Connect(bool DisconnectFirst = false);

        public abstract void Disconnect();

        public abstract bool IsConnected { get; }

        public bool CommunicationError { get; set; } = false;
    }
}
