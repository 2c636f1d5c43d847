/*
 * Declares two groups of Modbus tags for a PLC. Simulation holds coil switches and holding
 * registers for IO simulation, timing setpoints and simulated temperatures. TemperatureProbes
 * holds four thermocouple input registers. Each tag is a property initialized to a fresh tag
 * object and carries a Tag attribute giving an address string, a name and a description. Both
 * classes call UpdateNames in their constructors. Refresh does nothing while Connection is null;
 * SetConnection sets it, passes it to Store, then connects each tag property found by reflection
 * and registers the tags with Store.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;
using roaster_core.Globals;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace roaster_core.InterfaceLibrary.AutomationDirect.H2Tags
{
    /// <summary>
    /// Coil tags act as on/off simulation switches and fault triggers, and holding-register tags
    /// hold timer setpoints and temperatures. SetConnection finds tags by reflection, so declaring
    /// a new public tag property here is enough for it to be connected and added to Store.
    /// </summary>
    public class Simulation:MB_PLCIOBase
    {
    #region SimulationTags
        /// <summary>
        /// Coil addresses in this region are not contiguous: the block jumps from MC872 to MC878
        /// and also includes MC678 and MC679 further down. Check the full list before choosing an
        /// address for a new switch.
        /// </summary>
        [Tag("MC850", "sSWPlantAirOK", "Simulation Switch to toggle SWPlantAirOK IO Simulator")]
        public MB_CoilTag SWPlantAirOK { get; set; } = new MB_CoilTag();
        [Tag("MC851", "sSWLowGasOKDSI", "Simulation Switch to toggle SWLowGasOKDSI IO Simulator")]
        public MB_CoilTag SWLowGasOKDSI { get; set; } = new MB_CoilTag();
        [Tag("MC852", "sSWChafHTemp", "Simulation Switch to toggle SWChafHighTemp IO Simulator")]
        public MB_CoilTag SWChafHTemp { get; set; } = new MB_CoilTag();
        [Tag("MC853", "sSWCombPSDSI", "Simulation Switch to toggle SWCombPSDSI IO Simulator")]
        public MB_CoilTag SWCombPSDSI { get; set; } = new MB_CoilTag();
        [Tag("MC854", "sSWUtilWaterOK", "Simulation Switch to toggle SWUtilWaterOK IO Simulator")]
        public MB_CoilTag SWUtilWaterOK { get; set; } = new MB_CoilTag();
        [Tag("MC855", "sSWHighGasOKCS", "Simulation Switch to toggle SWHighGasOKCS IO Simulator")]
        public MB_CoilTag SWHighGasOKCS { get; set; } = new MB_CoilTag();
        [Tag("MC856", "sSWCircONDSI", "Simulation Switch to toggle SWCircONDSI IO Simulator")]
        public MB_CoilTag SWCircONDSI { get; set; } = new MB_CoilTag();
        [Tag("MC857", "sSWDchgeCLSD", "Simulation Switch to toggle SWDchgeCLSD IO Simulator")]
        public MB_CoilTag SWDchgeCLSD { get; set; } = new MB_CoilTag();
        [Tag("MC858", "sFLAME_ON", "Simulation Switch to toggle FLAME_ON IO Simulator")]
        public MB_CoilTag FLAME_ON { get; set; } = new MB_CoilTag();
        [Tag("MC859", "sSW_E_STOP_ON", "Simulation Switch to toggle SW_E_STOP_ON IO Simulator")]
        public MB_CoilTag SW_E_STOP_ON { get; set; } = new MB_CoilTag();
        [Tag("MC860", "sSWPrgGTCLSD", "Simulation Switch to toggle SWPrgGTCLSD IO Simulator")]
        public MB_CoilTag SWPrgGTCLSD { get; set; } = new MB_CoilTag();
        [Tag("MC861", "sSWDisch2OPN", "Simulation Switch to toggle SWDisch2OPN  IO Simulator")]
        public MB_CoilTag SWDisch2OPN { get; set; } = new MB_CoilTag();
        [Tag("MC862", "sVFDDrmDrvOK", "Simulation Switch to toggle VFDDrumDriveOK IO Simulator")]
        public MB_CoilTag VFDDrmDrvOK { get; set; } = new MB_CoilTag();
        [Tag("MC863", "sSWPrgGTOPN", "Simulation Switch to toggle SWPrgGTOPN IO Simulator")]
        public MB_CoilTag SWPrgGTOPN { get; set; } = new MB_CoilTag();
        [Tag("MC864", "sSWBCUFaulted", "Simulation Switch to toggle SWBCUFaulted IO Simulator")]
        public MB_CoilTag SWBCUFaulted { get; set; } = new MB_CoilTag();
        [Tag("MC865", "sSWPSIOk", "Simulation Switch to toggle SWPSIOk IO Simulator")]
        public MB_CoilTag sSWPSIOk { get; set; } = new MB_CoilTag();
        [Tag("MC866", "sSWTCBeanBRK", "Simulation Switch to toggle SWTCBeanBRK IO Simulator")]
        public MB_CoilTag SWTCBeanBRK { get; set; } = new MB_CoilTag();
        [Tag("MC867", "sSWTCInletBRK", "Simulation Switch to toggle SWTCInletBRK IO Simulator")]
        public MB_CoilTag SWTCInletBRK { get; set; } = new MB_CoilTag();
        [Tag("MC868", "sSWTCStckBRK", "Simulation Switch to toggle SWTCStckBRK IO Simulator")]
        public MB_CoilTag SWTCStckBRK { get; set; } = new MB_CoilTag();
        [Tag("MC869", "sSWTCRetABRK", "Simulation Switch to toggle SWTCRetABRK IO Simulator")]
        public MB_CoilTag SWTCRetABRK { get; set; } = new MB_CoilTag();

        [Tag("MC870", "sSWAGOpnSW", "Simulation Switch to toggle SWAGOpenSW IO Simulator")]
        public MB_CoilTag SWAGOpnSW { get; set; } = new MB_CoilTag();
        [Tag("MC871", "sSWAGClsSW", "Simulation Switch to toggle SWAGClosSW IO Simulator")]
        public MB_CoilTag SWAGClsSW { get; set; } = new MB_CoilTag();
        [Tag("MC872", "sSWAGAuxSW", "Simulation Switch to toggle SWAGAuxSW IO Simulator")]
        public MB_CoilTag SWAGAuxSW { get; set; } = new MB_CoilTag();

        [Tag("MC878", "sSWCombABBCU", "Simulation Switch to toggle SWCombABBCU IO Simulator")]
        public MB_CoilTag SWCombABBCU { get; set; } = new MB_CoilTag();
        [Tag("MC879", "sSWBFIgniteBCU", "Simulation Switch to toggle SWBFIgniteBCU IO Simulator")]
        public MB_CoilTag SWBFIgniteBCU { get; set; } = new MB_CoilTag();
        [Tag("MC880", "sSWCircOnBCU", "Simulation Switch to toggle SWCircOnBCU IO Simulator")]
        public MB_CoilTag SWCircOnBCU { get; set; } = new MB_CoilTag();
        [Tag("MC881", "sSWBFClosedBCU", "Simulation Switch to toggle SWBFClosedBCU IO Simulator")]
        public MB_CoilTag SWBFClosedBCU { get; set; } = new MB_CoilTag();
        [Tag("MC882", "sSWLowGasOKBCU", "Simulation Switch to toggle SWLowGasOKBCU IO Simulator")]
        public MB_CoilTag SWLowGasOKBCU { get; set; } = new MB_CoilTag();
        [Tag("MC885", "sSWBFOpenBCU", "Simulation Switch to toggle SWBFOpenBCU IO Simulator")]
        public MB_CoilTag SWBFOpenBCU { get; set; } = new MB_CoilTag();

        [Tag("MC886", "sSWBCUBFState", "Simulation BCU Valve On to Off to On Check")]
        public MB_CoilTag SWBCUBFState { get; set; } = new MB_CoilTag();
        [Tag("MC887", "sSWBCUFault", "Simulation BCU random Fault")]
        public MB_CoilTag SWBCUFault { get; set; } = new MB_CoilTag();
        [Tag("MC888", "SWBCULowGas", "Simulator Cooler Paddle Fault")]
        public MB_CoilTag SWBCULowGas { get; set; } = new MB_CoilTag();

        [Tag("MC889","sDSSTRTBtn","Simulator Destoner Start Button")]
        public MB_CoilTag sDSSTRTBtn { get; set; } = new MB_CoilTag();
        [Tag("MC890","sDSSTOPBtn","Simulator Destoner Stop Button")]
        public MB_CoilTag sDSSTOPBtn { get; set; } = new MB_CoilTag();
        [Tag("MC891","sDSSELLo","Simulator destoner select lo speed")]
        public MB_CoilTag sDSSELLo { get; set; } = new MB_CoilTag();
        [Tag("MC892","sDSSELMed","Simulator destoner select med speed")]
        public MB_CoilTag sDSSELMed { get; set; } = new MB_CoilTag();
        [Tag("MC893","sDSSELHigh","Simulator destoner select high speed")]
        public MB_CoilTag sDSSELHigh { get; set; } = new MB_CoilTag();

        [Tag("MC678", "sPDLFault", "Simulation BCU Low Gas IO Trigger")]
        public MB_CoilTag sPDLFault { get; set; } = new MB_CoilTag();
        [Tag("MC679", "sStkCtrlFault", "Simulation Stack Controller (WATLOW) Fault")]
        public MB_CoilTag sStkCtrlFault { get; set; } = new MB_CoilTag();

        /// <summary>
        /// Setpoints are holding registers, which Modbus allows to be both read and written, unlike
        /// the input registers used by TemperatureProbes.
        /// </summary>
        [Tag("MHR851", "BCUtESP", "Simulation BCU tE typ 0 seconds P22")]
        public MB_HoldingRegisterTag BCUtESP { get; set; } = new MB_HoldingRegisterTag();
        [Tag("MHR852", "BCUtGVSP", "Simulation BCU Tgv typ 3 seconds P20")]
        public MB_HoldingRegisterTag BCUtGVSP { get; set; } = new MB_HoldingRegisterTag();
        [Tag("MHR853", "BCUTpvSP", "Simulation BCU Tpv typ 20 seconds P18")]
        public MB_HoldingRegisterTag BCUTpvSP { get; set; } = new MB_HoldingRegisterTag();
        [Tag("MHR854", "BCUTvzSP", "Simulation BCU Tvz typ 1 second P21")]
        public MB_HoldingRegisterTag BCUTvzSP { get; set; } = new MB_HoldingRegisterTag();
        [Tag("MHR855", "BCUTsa1SP", "Simulation BCU Tsa1  typ 2 seconds P12")]
        public MB_HoldingRegisterTag BCUTsa1SP { get; set; } = new MB_HoldingRegisterTag();
        [Tag("MHR856", "BCUtFS1SP", "Simulation BCU tFS1 typ 20 seconds P13")]
        public MB_HoldingRegisterTag BCUtFS1SP { get; set; } = new MB_HoldingRegisterTag();
        [Tag("MHR857", "BCUTsa2SP", "Simulation BCU Tsa2  typ 2 seconds P13")]
        public MB_HoldingRegisterTag BCUTsa2SP { get; set; } = new MB_HoldingRegisterTag();
        [Tag("MHR858", "BCUtFS2SP", "Simulation BCU tFS2 typ2 seconds P14")]
        public MB_HoldingRegisterTag BCUtFS2SP { get; set; } = new MB_HoldingRegisterTag();
        [Tag("MHR859", "BCUtRFSP", "Simulation BCU tRF typ0 seconds P29")]
        public MB_HoldingRegisterTag BCUtRFSP { get; set; } = new MB_HoldingRegisterTag();
        [Tag("MHR860", "BCUtPNSP", "Simulation BCU tPN typ0 seconds P19")]
        public MB_HoldingRegisterTag BCUtPNSP { get; set; } = new MB_HoldingRegisterTag();


        [Tag("MHR861", "PRGGt2OSP", "Simulation Purge Gate Go to Open Time SP (Typ 1-2 Seconds)")]
        public MB_HoldingRegisterTag PRGGt2OSP { get; set; } = new MB_HoldingRegisterTag();
        [Tag("MHR862", "PRGGt2CSP", "Simulation Purge Gate Go to Close Time SP (Typ 1-3 Seconds)")]
        public MB_HoldingRegisterTag PRGGt2CSP { get; set; } = new MB_HoldingRegisterTag();
        [Tag("MHR863", "CFOnDlySP", "Simulation Purge Circ Fan On Delay Time Type (500 ms)")]
        public MB_HoldingRegisterTag CFOnDlySP { get; set; } = new MB_HoldingRegisterTag();

        /// <summary>
        /// These use MB_TemperatureTagHR and are scaled by ten, as their descriptions state, so a
        /// register value of 2500 stands for 250.0 deg F.
        /// </summary>
        [Tag("MHR864", "sSetBeanTemp", "Simulation set Bean Temperature Deg F x 10")]
        public MB_TemperatureTagHR sSetBeanTemp { get; set; } = new MB_TemperatureTagHR();
        [Tag("MHR865", "sSetInletTemp", "Simulation set Inlet Temperature Deg F x 10")]
        public MB_TemperatureTagHR sSetInletTemp { get; set; } = new MB_TemperatureTagHR();
        [Tag("MHR866", "sSetStackTemp", "Simulation set Stack Temperature Deg F x 10")]
        public MB_TemperatureTagHR sSetStackTemp { get; set; } = new MB_TemperatureTagHR();
        [Tag("MHR867", "sSetReturnTemp", "Simulation set Return Temperature Deg F x 10")]
        public MB_TemperatureTagHR sSetReturnTemp { get; set; } = new MB_TemperatureTagHR();

    #endregion

        /// <summary>
        /// Property initializers run before this constructor body, so UpdateNames sees every tag
        /// object already created.
        /// </summary>
        public Simulation(): base()
        {
            this.UpdateNames();
        }

        /// <summary>
        /// Store is null-checked here, so a missing store is skipped rather than throwing, but only
        /// once a connection exists.
        /// </summary>
        public override void Refresh()
        {
            if (this.Connection != null)
            {
                this.Store?.Refresh();
            }
        }

        /// <summary>
        /// Connects each public TagElement property to newConnection, adds them to Store and
        /// returns the list of tags handled. Store is used without a null check, so it must already
        /// exist when this is called.
        /// </summary>
        public override List<TagElement> SetConnection(MB_Connection newConnection)
        {
            this.Connection = newConnection;
            this.Store.SetConnection(newConnection);
            // GetProperties returns public properties, including inherited ones, so any public
            // TagElement property on the base class is picked up too. Properties whose values are
            // not TagElement are skipped by the test below.
            var properties = this.GetType().GetProperties();
            var setTags = new List<TagElement> { };

            foreach (var prop in properties)
            {
                var val = prop.GetValue(this);
                var type = val.GetType();
                
                if (val is TagElement)
                {
                    // The three-argument overload receives the tag object together with its
                    // runtime type.
                    SetConnection(newConnection, val, type);
                    setTags.Add(val as TagElement);
                }
            }

            // Tags are added to Store only after the whole loop has run. If the loop throws
            // partway, Store gets none of this call's tags, although Connection and the store's
            // connection have already been replaced.
            setTags.ForEach(d => this.Store.AddElement(d));
            return setTags;
        }
    }

    /// <summary>
    /// Reads four thermocouple values as Modbus input registers, which are read-only, in tenths of
    /// a degree F. A raw 2500 is 250.0 deg F, and the stated range of -2380 to 25020 covers -238.0
    /// to 2502.0 deg F.
    /// </summary>
    public class TemperatureProbes : MB_PLCIOBase
    {
    #region TemperatureProbeTags

        [Tag("MIR1", "TCBeanTCx10", "WX0 - Physical Type K Thermocouple Bean Temperature DEG F X 10  (-2380 to 25020)")]
        public MB_InputRegisterTag TCBeanTCx10 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR2", "TCInletTCx10", "WX1 - Physical Type K Thermocouple Inlet Air Temperature DEG F X 10  (-2380 to 25020)")]
        public MB_InputRegisterTag TCInletTCx10 { get; set; } = new MB_InputRegisterTag();

        /// <summary>
        /// Declaration order does not match address order: MIR4 comes before MIR3. The order of the
        /// list returned by SetConnection follows the order reflection returns the properties in,
        /// not the address.
        /// </summary>
        [Tag("MIR4", "TCReturnTCx10", "WX3 - Physical Type K Thermocouple Return Air Temperature DEG F X 10  (-2380 to 25020)")]
        public MB_InputRegisterTag TCReturnTCx10 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR3", "TCStackTCx10", "WX2 - Physical Type K Thermocouple Inlet Air Temperature DEG F X 10  (-2380 to 25020)")]
        public MB_InputRegisterTag TCStackTCx10 { get; set; } = new MB_InputRegisterTag();

        #endregion

        /// <summary>
        /// As in Simulation, the tag properties exist before UpdateNames runs.
        /// </summary>
        public TemperatureProbes() : base()
        {
            this.UpdateNames();
        }

        /// <summary>
        /// Uses the same guard as Simulation.Refresh: no connection means no refresh.
        /// </summary>
        public override void Refresh()
        {
            if (this.Connection != null)
            {
                this.Store?.Refresh();
            }
        }

        /// <summary>
        /// Follows the same steps as Simulation.SetConnection. Each class reaches its own copy
        /// through its override, so a change to one does not affect the other.
        /// </summary>
        public override List<TagElement> SetConnection(MB_Connection newConnection)
        {
            this.Connection = newConnection;
            this.Store.SetConnection(newConnection);
            var properties = this.GetType().GetProperties();
            var setTags = new List<TagElement> { };

            foreach (var prop in properties)
            {
                var val = prop.GetValue(this);
                var type = val.GetType();

                if (val is TagElement)
                {
                    SetConnection(newConnection, val, type);
                    setTags.Add(val as TagElement);
                }
            }

            setTags.ForEach(d => this.Store.AddElement(d));
            return setTags;
        }
    }
}
