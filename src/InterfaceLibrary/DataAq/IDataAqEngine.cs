/*
 * Contract for starting and stopping polling and recording as separate operations.
 */
namespace roaster_core.InterfaceLibrary.DataAq
{
    public interface IDataAqEngine
    {
        void StartPolling();
        void StartRecording();
        void StopPolling();
        void StopRecording();
    }
}
