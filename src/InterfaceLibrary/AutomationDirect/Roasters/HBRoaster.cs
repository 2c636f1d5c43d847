using System;
using System.ComponentModel;
using System.Net;
using RalrinorLoggingStatic;
using roaster_core.InterfaceLibrary.AutomationDirect.H2Tags;
using roaster_core.InterfaceLibrary.AutomationDirect.Koyo;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;

namespace roaster_core.InterfaceLibrary.AutomationDirect.Roasters
{
    /// <summary>
    /// The H2 roaster controller: a Koyo PLC over Modbus TCP (port 502, unit 1) whose tags are
    /// grouped by function. Each group is bound to the connection once, here; Connect reads the
    /// identity and validates the controller generation.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class HBRoaster : KoyoInterface
    {
        /// <summary>
        /// Panel screen numbers, 0 to 100, as the controller reports and takes them.
        /// </summary>
        public enum HMIScreens : ushort
        {
            [Description("First screen")]
            FIRST = 0,

            [Description("Last screen")]
            LAST = 100,
        }

        public HBRoaster(IPAddress ip)
            : base(ip)
        {
            Name = "H2 Roaster";
            _devType = Globals.DeviceTypes.HBROASTER;
            foreach (MB_PLCIOBase group in new MB_PLCIOBase[] { Info, Inputs, Outs, AOuts, TCs, States, Config, RC, API, Warnings, Faults })
            {
                group.SetConnection(MBIpInterface);
            }
        }

        public InfoTags Info { get; } = new InfoTags();
        public DigitalInputs Inputs { get; } = new DigitalInputs();
        public DigitalOutputs Outs { get; } = new DigitalOutputs();
        public AnalogOutputs AOuts { get; } = new AnalogOutputs();
        public TemperatureProbes TCs { get; } = new TemperatureProbes();
        public RoasterStates States { get; } = new RoasterStates();
        public RoasterConfiguration Config { get; } = new RoasterConfiguration();
        public RoasterControls RC { get; } = new RoasterControls();
        public APITags API { get; } = new APITags();
        public RoasterWarnings Warnings { get; } = new RoasterWarnings();
        public RoasterFaults Faults { get; } = new RoasterFaults();

        /// <summary>
        /// Set by Connect: true when the identity registers name a 2.x controller.
        /// </summary>
        public bool IsValidatedHBRoaster { get; private set; }

        public override bool Connect()
        {
            IsValidatedHBRoaster = base.Connect() && ConfirmPLCInfo();
            return IsConnected;
        }

        public override void Disconnect()
        {
            IsValidatedHBRoaster = false;
            base.Disconnect();
        }

        /// <summary>
        /// Reads the identity registers; a major/minor version in [2, 3) confirms an H2 roaster.
        /// </summary>
        protected override bool ConfirmPLCInfo()
        {
            try
            {
                Info.Refresh();
                PLCCodePartNumber = Info.PartNumber.Text;
                PLCCodeRevNumber = Info.GetPLCVersion().ToString();
                return Info.IsV2Roaster;
            }
            catch (Exception ex)
            {
                LLog.AppLog.Error($"HBRoaster ConfirmPLCInfo {MBIpInterface.DeviceIP}", ex);
                return false;
            }
        }

        public override string ToString()
        {
            return $"{Name} at {MBIpInterface.DeviceIP}";
        }

        private string GetDebuggerDisplay()
        {
            return ToString();
        }
    }
}
