/*
 * Contract for a change-notifying point of type T that compares itself, re-raises its
 * notifications and exposes a result value.
 */
using System.ComponentModel;

namespace roaster_core.FileFormats
{
    public interface IValueAtMarker<T> : INotifyPropertyChanged
    {
        bool Matches(T other);

        void RefreshResultValue();
        void RefreshTime();
        string ToString();

        T ResultValue { get; set; }
    }
}
