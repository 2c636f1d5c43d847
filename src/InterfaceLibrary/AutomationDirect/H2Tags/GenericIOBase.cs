/*
 * Abstract base for tag groups parameterized by connection type T. It holds the current Connection
 * and requires a TagStore, Refresh, and two SetConnection overloads: a public one that wires the
 * whole group and returns its tags, and a protected one that binds one object given its type.
 */
using System;
using System.Collections.Generic;
using Ralrinor.Logging;
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;

namespace roaster_core.InterfaceLibrary.AutomationDirect.H2Tags
{
    public abstract class GenericIOBase<T>
    {
        public abstract TagStore Store
        {
            get;
            set;
        }
        protected abstract void SetConnection(T newConnection, object objectOfinterest, Type typeOfInterest);
        public abstract void Refresh();
        public abstract List<TagElement> SetConnection(T newConnection);
        public T Connection { get; set; }
        protected GenericIOBase()
        {
        }
    }
}
