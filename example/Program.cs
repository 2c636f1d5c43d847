// Detects the device at each address, keeps them in a DeviceManager, pairs panels with their
// roasters, reads each roaster's identity, state and bean temperature, and prints the layout.
// Run: dotnet run --project example -- <address>...
using System;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.InterfaceLibrary.Device;
using roaster_core.Managers;

namespace roaster_core.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            DeviceManager manager = new DeviceManager();
            foreach (string address in args)
            {
                DeviceInterface device = DeviceInterface.DetermineDevice(address);
                Console.WriteLine($"{address}: {device.DeviceType}");
                manager.SafeDeviceAdd(device);
            }
            manager.AutoGroup();
            foreach (DeviceInterface device in manager.Devices)
            {
                if (device is HBRoaster roaster && roaster.Connect())
                {
                    roaster.States.Refresh();
                    roaster.TCs.Refresh();
                    Console.WriteLine($"{roaster}: ID {roaster.Info.RoasterID.Text}, version {roaster.Info.RoasterMjrMnr.Text}, "
                        + $"state {roaster.States.RoasterState}, bean {roaster.TCs.TCBeanTCx10.Value / 10.0} °F");
                    roaster.Disconnect();
                }
            }
            Console.WriteLine(manager.ExportConfiguration());
        }
    }
}
