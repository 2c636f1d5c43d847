/*
 * Exercises the device layer with xUnit. DeviceManagerTests works only on the in-memory device
 * list, its groups, its change events and its JSON layout, and reaches no device. DeviceTests
 * starts StandIn processes that answer as a controller or a panel at a loopback address, then
 * checks detection, connection, tag reads and writes, and panel-to-roaster pairing. Each StandIn
 * lives in a using scope, so a device answers only inside that scope. A test that needs an address
 * to be silent simply probes it outside any scope.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.H2Tags;
using roaster_core.InterfaceLibrary.AutomationDirect.Legacy;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Beijer;
using roaster_core.InterfaceLibrary.Device;
using roaster_core.InterfaceLibrary.LSRConnections;
using roaster_core.Managers;
using Xunit;

namespace roaster_core.Tests
{
    /// <summary> The device list and its stored layout: no device is reached. </summary>
    public class DeviceManagerTests
    {
        /// <summary>
        /// Builds the loopback address 127.0.0.last, so a device object can be made without any
        /// network; for example, Ip(21) gives 127.0.0.21.
        /// </summary>
        private static IPAddress Ip(int last) => IPAddress.Parse($"127.0.0.{last}");

        [Fact]
        public void ManagerKeepsDevicesInGroupsAndRebuildsUngrouped()
        {
            DeviceManager manager = new DeviceManager();
            int refreshed = 0, changed = 0;
            manager.ManagerRefreshed += m => refreshed++;
            manager.ConfigurationChanged += m => changed++;
            DeviceUnknown other = new DeviceUnknown(Ip(22));
            Assert.True(manager.SafeDeviceAdd(new HBRoaster(Ip(21))));
            Assert.True(manager.SafeDeviceAdd(other));
            HBRoaster roaster = new HBRoaster(Ip(21));
            Assert.True(manager.SafeDeviceAdd(roaster));
            Assert.Equal(2, manager.Devices.Count);
            Assert.Same(roaster, manager.SearchDevices("127.0.0.21"));

            DeviceGroup group = manager.AddGroup("A");
            // Moving the roaster into group A takes it out of Ungrouped, leaving only the unknown
            // device there.
            manager.MoveDeviceToGroup(group, roaster);
            Assert.Equal(new DeviceInterface[] { other }, manager.Ungrouped);
            Assert.True(manager.RenameGroup(group, "B"));
            // A second rename to B, which is already the group's name, returns false.
            Assert.False(manager.RenameGroup(group, "B"));
            Assert.Same(group, manager.SearchGroups("B"));
            // MoveDeviceToRoot takes the device by its address text and puts it back among the
            // ungrouped devices.
            manager.MoveDeviceToRoot("127.0.0.21");
            Assert.Equal(2, manager.Ungrouped.Count);

            manager.MoveDeviceToGroup(group, other);
            // Removing a device by address also drops it from the group it was moved into, so the
            // group is left empty.
            manager.RemoveDevice(Ip(22));
            Assert.Empty(group);
            Assert.Equal(new DeviceInterface[] { roaster }, manager.Ungrouped);
            // Only lower bounds are checked on the event counts: the test fixes that the calls
            // above raise both events, not exactly how many times.
            Assert.True(refreshed >= 5 && changed >= 8);
        }

        [Fact]
        public void LayoutExportsAndLoadsBackWithDevicesRebuiltByType()
        {
            DeviceManager manager = new DeviceManager();
            // DeviceFactory builds a device of the given type for an address without contacting
            // it.
            manager.SafeDeviceAdd(DeviceInterface.DeviceFactory(DeviceTypes.DLPLC_1dotX, Ip(23)));
            manager.SafeDeviceAdd(DeviceInterface.DeviceFactory(DeviceTypes.HBROASTER, Ip(24)));
            manager.SafeDeviceAdd(DeviceInterface.DeviceFactory(DeviceTypes.BEIJER_T100, Ip(25)));
            // An unparseable address still yields a device, and its address exports as an empty
            // DeviceIP string, as the assertion below checks.
            manager.SafeDeviceAdd(DeviceInterface.DetermineDevice("not-an-address"));
            manager.MoveDeviceToGroup(manager.AddGroup("G"), manager.Devices[1]);
            string json = manager.ExportConfiguration();
            Assert.Contains("\"DeviceIP\":\"\"", json);

            // Loading the export gives an identical export, so the layout round-trips. Each device
            // is rebuilt from its stored type, so the DLPLC_1dotX entry comes back as a
            // NORVIDORLegacyRoaster.
            DeviceManager loaded = new DeviceManager(json);
            Assert.Equal(json, loaded.ExportConfiguration());
            Assert.IsType<NORVIDORLegacyRoaster>(loaded.SearchDevices("127.0.0.23"));
            Assert.IsType<BeijerT100>(loaded.SearchDevices("127.0.0.25"));
            Assert.Same(loaded.SearchDevices("127.0.0.24"), loaded.GetGroup("G").Single());
            Assert.Equal(3, loaded.Ungrouped.Count);
            // Text that is not JSON leaves the loaded layout as it was, as the unchanged export
            // shows.
            loaded.LoadConfigurationString("{not json");
            Assert.Equal(json, loaded.ExportConfiguration());
        }

        [Fact]
        public void UnknownDeviceConnectsAndReportsByItsAddress()
        {
            DeviceUnknown unknown = new DeviceUnknown(Ip(26));
            Assert.True(unknown.Connect() && unknown.IsConnected);
            Assert.Equal("Unknown device at IP:127.0.0.26", unknown.ToString());
            Assert.False(new DeviceUnknown().Connect());
        }
    }

    /// <summary>
    /// Detection and the devices' own jobs against the stand-ins.
    /// </summary>
    public class DeviceTests
    {

        [Fact]
        public void DetermineDeviceFindsRoasterPanelOrUnknown()
        {
            using (StandIn.Device("controller 127.0.0.26 --id R2DET001"))
            {
                Assert.IsType<HBRoaster>(DeviceInterface.DetermineDevice("127.0.0.26"));
            }
            using (StandIn.Device("controller 127.0.0.26 --version 3.00"))
            {
                Assert.IsType<DeviceUnknown>(DeviceInterface.DetermineDevice("127.0.0.26"));
            }
            using (StandIn.Device("panel 127.0.0.26 --model T100"))
            {
                Assert.IsType<BeijerT100>(DeviceInterface.DetermineDevice("127.0.0.26"));
            }
            // With nothing answering, detection still returns a device of type UNKNOWN that holds
            // the address. An unparseable address gives one whose DeviceIP is null.
            DeviceInterface silent = DeviceInterface.DetermineDevice("127.0.0.26");
            Assert.Equal(DeviceTypes.UNKNOWN, silent.DeviceType);
            Assert.Equal("Unknown device at IP:127.0.0.26", silent.ToString());
            Assert.Null(((DeviceUnknown)DeviceInterface.DetermineDevice("no-such-address")).DeviceIP);
        }

        [Fact]
        public void RoasterConnectsValidatesAndReadsEveryTagGroup()
        {
            using StandIn controller = StandIn.Device("controller 127.0.0.27 --id R2ABC123 --version 2.10");
            HBRoaster roaster = new HBRoaster(IPAddress.Parse("127.0.0.27"));
            Assert.True(roaster.Connect());
            Assert.True(roaster.IsValidatedHBRoaster);
            Assert.Equal("R2ABC123", roaster.Info.RoasterID.Text);
            Assert.Equal(new Version(2, 10, 7, 3), roaster.Info.GetPLCVersion());
            MB_PLCIOBase[] groups = { roaster.Info, roaster.Inputs, roaster.Outs, roaster.AOuts, roaster.TCs, roaster.States, roaster.Config, roaster.RC, roaster.API, roaster.Warnings, roaster.Faults };
            // Each tag group is refreshed in turn, and every tag in it must carry an update time,
            // so no tag is left out of its group's reads.
            foreach (MB_PLCIOBase group in groups)
            {
                group.Refresh();
                Assert.All(group.Store.AllTags, tag => Assert.NotEqual(DateTime.MinValue, tag.LastUpdate));
            }
            Assert.Equal(RoasterState.READY, roaster.States.RoasterState.State);
            Assert.Equal(725, roaster.TCs.TCBeanTCx10.Value);
            roaster.Disconnect();
            // Disconnect clears both the connected flag and the validated flag.
            Assert.False(roaster.IsConnected || roaster.IsValidatedHBRoaster);
        }

        [Fact]
        public void RoasterTakesControlsAndSettings()
        {
            using StandIn controller = StandIn.Device("controller 127.0.0.28");
            HBRoaster roaster = new HBRoaster(IPAddress.Parse("127.0.0.28"));
            Assert.True(roaster.Connect());
            // The pulse runs on its own thread for 1500 ms so the test can look at the coil while
            // it is high. A refresh 500 ms in reads BurnerOn true, and after the join the coil
            // reads false.
            Thread pulse = new Thread(() => roaster.RC.BurnerOn.Pulse(1500));
            pulse.Start();
            Thread.Sleep(500);
            roaster.RC.Refresh();
            Assert.True(roaster.RC.BurnerOn.Value);
            pulse.Join();
            roaster.RC.BatchSize.Value = 125;
            roaster.RC.ProdDownLoad.Text = "COLOMBIA";
            // The setter stores tenths of a degree, so 415.5 °F is written as 4155, as the refresh
            // below shows.
            roaster.RC.EORTemperature.Temperature_F = 415.5;
            roaster.RC.Refresh();
            Assert.False(roaster.RC.BurnerOn.Value);
            Assert.Equal(125, roaster.RC.BatchSize.Value);
            Assert.Equal("COLOMBIA", roaster.RC.ProdDownLoad.Text);
            Assert.Equal(4155, roaster.RC.EORTemperature.Value);
            roaster.Disconnect();
        }

        [Fact]
        public void AutoGroupPairsEachPanelWithItsRoasterByID()
        {
            using StandIn controller = StandIn.Device("controller 127.0.0.27 --id R2PAIR01");
            using StandIn panel = StandIn.Device("panel 127.0.0.28 --model 2.1 --id R2PAIR01");
            DeviceManager manager = new DeviceManager();
            manager.SafeDeviceAdd(new BeijerIX2Dot1(IPAddress.Parse("127.0.0.28")));
            manager.SafeDeviceAdd(new HBRoaster(IPAddress.Parse("127.0.0.27")));
            manager.SafeDeviceAdd(new HBRoaster(IPAddress.Parse("127.0.0.29")));
            manager.AutoGroup();
            // AutoGroup names the group after the shared id, and the test expects the roaster
            // listed before the panel even though the panel was added first.
            Assert.Equal(new[] { "127.0.0.27", "127.0.0.28" }, manager.GetGroup("R2PAIR01").Select(d => ((ILSR_IP)d.Connection).DeviceIP.ToString()));
            Assert.Equal("127.0.0.29", ((ILSR_IP)manager.Ungrouped.Single().Connection).DeviceIP.ToString());
            DeviceInterface paired = manager.SearchDevices("127.0.0.27");
            Assert.True(paired.Connect());
            // Removing a device from the manager also disconnects it.
            manager.RemoveDeviceAt(manager.Devices.IndexOf(paired));
            Assert.False(paired.IsConnected);
        }

        [Fact]
        public void LegacyRoasterConnectsAndReadsTagsAddedByAddress()
        {
            using StandIn controller = StandIn.Device("controller 127.0.0.29");
            TagDevice legacy = (TagDevice)DeviceInterface.DeviceFactory(DeviceTypes.DLPLC_1dotX, IPAddress.Parse("127.0.0.29"));
            // Elements are added by address text in lettered, lowercase and five-digit forms, with
            // an optional name. Only four values come back, in the order mir1, 30339, MC45, MHR5,
            // so V2000 adds no tag. 30339 reads the value 10, the same value the Modbus tests read
            // at MIR340.
            legacy.AddElement("mir1");
            legacy.AddElement("30339", "State");
            legacy.AddElement("MC45", "Burner");
            legacy.AddElement("V2000", "Ignored");
            legacy.AddElement("MHR5");
            Assert.True(legacy.Connect());
            legacy.TagStore.Refresh();
            Assert.Equal(new object[] { (ushort)725, (ushort)10, false, (ushort)0 }, legacy.TagStore.AllTags.Select(t => t.ObjectValue));
            ((MB_HoldingRegisterTag)legacy.TagStore.TagNameCatalog["MHR5"]).Value = 321;
            ((MB_CoilTag)legacy.TagStore.TagNameCatalog["Burner"]).Value = true;
            // A second device at the same address reads back 321 and true, so the writes above
            // reached the controller and were not just kept in the first device's tags.
            TagDevice second = (TagDevice)DeviceInterface.DeviceFactory(DeviceTypes.DLPLC_1dotX, IPAddress.Parse("127.0.0.29"));
            second.AddElement("MHR5");
            second.AddElement("MC45");
            Assert.True(second.Connect());
            second.TagStore.Refresh();
            Assert.Equal(new object[] { (ushort)321, true }, second.TagStore.AllTags.Select(t => t.ObjectValue));
            legacy.Disconnect();
            Assert.False(legacy.IsConnected);
        }
    }
}
