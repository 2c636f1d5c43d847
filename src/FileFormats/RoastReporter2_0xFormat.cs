/*
 * Registers the tag table for the 2.0x layout of roast report files and leaves reading to the
 * inherited loader. RoastReporter2_0xFormat fills collections inherited from RoastReporter2xBase:
 * _discreteSignals, _ushortSignals, _realSignals, _stringSignals, _boolConfigSignals,
 * _ushortConfigSignals, _warning and _faults. Each entry maps a register key such as MI1, MIR1 or
 * MHR64 to a ReportTag. The tag repeats that key and adds a short name, a description and a
 * SignalArrayType, plus optional drawing settings such as LineColor, LineThickness and IsRoR.
 * ConstructTags rebuilds every collection from empty on each call. FileTypeTestNLoad passes a
 * StreamReader to the inherited LoadReport and answers with the inherited _fileTypeCorrect flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using roaster_core.Models;
using Newtonsoft.Json;
namespace roaster_core.FileFormats
{
    /// <summary>
    /// The class overrides two members, the tag table and the load step. It never reads the Stream
    /// itself: the Stream goes to the base constructor, and report data arrives through the
    /// StreamReader handed to FileTypeTestNLoad.
    /// </summary>
    public class RoastReporter2_0xFormat : RoastReporter2xBase
    {
        /// <summary>
        /// Forwards Stream2Open unchanged to the RoastReporter2xBase constructor. The body is
        /// empty, so any setup tied to the stream is whatever the base constructor does with it.
        /// </summary>
        public RoastReporter2_0xFormat(Stream Stream2Open, string Path2Stream) : base(Stream2Open)
        {
        }

        /// <summary>
        /// Fills every tag collection from scratch. The order of the Add calls does not decide
        /// which collection a tag lands in; only the collection each call targets does. The key
        /// prefix does not decide it either: MHR783 and MC43 go to _discreteSignals, and MHR232
        /// goes to _ushortSignals.
        /// </summary>
        protected override void ConstructTags()
        {
            // The clears run before any Add, so each collection ends up holding only the entries
            // registered further down. A second call on the same instance yields the same contents
            // rather than a merged or doubled set.
            _discreteSignals.Clear();
            _ushortSignals.Clear();
            _realSignals.Clear();
            _stringSignals.Clear();
            // _timeStamps is cleared but not filled below. Whatever it held before this call does
            // not survive it.
            _timeStamps.Clear();
            // The two config collections are emptied here as well, although their entries are only
            // added near the end of the method. Clearing everything first means no collection
            // keeps leftovers from an earlier run when the method is called again.
            _boolConfigSignals.Clear();
            _ushortConfigSignals.Clear();
            // _warning and _faults get their entries only from the _warning.Add and _faults.Add
            // calls further down. Nothing else in this method writes to either collection.
            _warning.Clear();
            _faults.Clear();
            // Physical inputs MI1 to MI20 and MI25 to MI35 carry descriptions X0 to X34, so the X
            // index is the key number minus one: MI17 gives 17 - 1 = X16, and MI35 gives X34.
            // Every tag in this method is built with SignalArrayType.Double, whatever its type
            // argument, including bool and string tags. Every MI entry in _discreteSignals is
            // drawn WhiteSmoke.
            _discreteSignals.Add("MI1", new ReportTag<bool>("MI1", "SWPlantAirOK",
                "X0 - Switch input confirming that plant air pressure is on and ready for operation",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            // In every call the Add key and the tag's first constructor argument are the same
            // string, written out twice. Changing one without the other leaves a tag whose own key
            // differs from the key it is stored under. The short name and the description are free
            // text carried on the tag.
            _discreteSignals.Add("MI2", new ReportTag<bool>("MI2", "SWLowGasOKDSI",
                    "X1 - Switch on DSI systems that shows the gas pressure is NOT low.",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI3", new ReportTag<bool>("MI3", "SWChafHighTemp",
                "X2 - Switch which indicates that the Chaff barrel temperature has not exceeded its setting",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI4", new ReportTag<bool>("MI4", "SWCombPSDSI",
                    "X3 - Switch indicating that combustion air pressure is present",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI5", new ReportTag<bool>("MI5", "SWUtilWaterOK",
                    "X4 - Switch which confirms the roaster has water pressure at its utility input area.",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI6", new ReportTag<bool>("MI6", "SWHighGasOKCS",
                "X5 - Switch on DSI system that shows the gas pressure is NOT high",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI7", new ReportTag<bool>("MI7", "SWCircONDSI",
                "X6 - Switch from Circ Fan drive which indicates that it is running",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI8", new ReportTag<bool>("MI8", "SWDchgeCLSD",
                "X7 - Switch input confirming that the discharge gate is closed",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            // MI9 is named FLAME_ON. The flame also appears in warnings MI409 and MI410 and in
            // fault MI459, each in its own collection and linked to MI9 only by description text.
            _discreteSignals.Add("MI9", new ReportTag<bool>("MI9", "FLAME_ON",
                "X8 - Input Used to confirm a flame is on status.",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            // The E-Stop appears three times: input MI10 here, fault MI460, and the summary fault
            // MI284, whose description names ESTOP. Each is a separate bool tag with its own key.
            _discreteSignals.Add("MI10", new ReportTag<bool>("MI10", "SW_E_STOP_ON",
                "X9 - Switch indicating that the ESTOP has been pushed. Signaling an Emergency State",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI11", new ReportTag<bool>("MI11", "SWPrgGTCLSD",
                "X10 - Switch input confirming that the purge gate is closed",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI12", new ReportTag<bool>("MI12", "SWDisch2OPN",
                    "X11 - Switch input that allows the operator to open the door. This is an alternative to the screen switch",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI13", new ReportTag<bool>("MI13", "VFDDrumDriveOK",
                "X12 - Indicates that the drum drive is NOT faulted and is ready for operation",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI14", new ReportTag<bool>("MI14", "SWPrgGTOPN",
                    "X13 - Switch input confirming that the purge gate is open",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI15", new ReportTag<bool>("MI15", "SWBCUFaulted",
                    "X14 - Switch Indicating that the BCU is in a fault state",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            // Spare inputs are registered exactly like used ones, with the same WhiteSmoke color.
            // That covers MI16 (X15) here and MI30 and MI31 (X29 and X30) below.
            _discreteSignals.Add("MI16", new ReportTag<bool>("MI16", "DIN_15_SPARE",
                    "X15 - Input 15",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            // MI17 to MI20 are described as internal virtual switches for broken thermocouples, in
            // the order bean, inlet, stack, return. Only their description text sets them apart
            // from the physical inputs. Faults MI465 to MI468 name the same four thermocouples in
            // the same order.
            _discreteSignals.Add("MI17", new ReportTag<bool>("MI17", "SWTCBeanBRK",
                    "X16 - Internal virtual switch - indicating the Bean Thermocouple is broken",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI18", new ReportTag<bool>("MI18", "SWTCInletBRK",
                    "X17 - Internal virtual switch indicating the Inlet Air Thermocouple is broken",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI19", new ReportTag<bool>("MI19", "SWTCStckBRK",
                    "X18 - Internal virtual switch indicating the Stack Thermocouple is broken",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI20", new ReportTag<bool>("MI20", "SWTCRetABRK",
                    "X19 - Internal virtual switch indicating the Return Air Thermocouple is broken",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            // Numbering resumes at MI25 with description X24, and the key-minus-one rule still
            // holds. No tags are registered for MI21 to MI24, so X20 to X23 have no entry in
            // _discreteSignals.
            _discreteSignals.Add("MI25", new ReportTag<bool>("MI25", "SWCombABBCU",
                    "X24 - BCU Combustion Air Blower On Status",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI26", new ReportTag<bool>("MI26", "SWBFIgniteBCU",
                    "X25 - BCU Butterfly Valve Command to Ignition Position",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI27", new ReportTag<bool>("MI27", "SWCircOnBCU",
                    "X26 - BCU VFD Circ Fan Drive Is Not Faulted",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            // MI26, MI28 and MI32 describe the three butterfly valve positions (ignite, closed,
            // open). They pair with warnings MI415 to MI417 and faults MI471 and MI472 by
            // description only.
            _discreteSignals.Add("MI28", new ReportTag<bool>("MI28", "SWBFClosedBCU",
                    "X27 - BCU Butterfly Valve Command to Closed Position (90 to 0)",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI29", new ReportTag<bool>("MI29", "SWLowGasOKBCU",
                    "X28 - Switch on BCU systems that shows the gas pressure is NOT low",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI30", new ReportTag<bool>("MI30", "DIN_29_SPARE",
                    "X29 - Input 29 Spare",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI31", new ReportTag<bool>("MI31", "DIN_30_SPARE",
                    "X30 - Input 30 Spare",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI32", new ReportTag<bool>("MI32", "SWBFOpenBCU",
                    "X31 - BCU butterfly valve open position BCU output (0â†’90Â°)",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI33", new ReportTag<bool>("MI33", "SWAGIsClosed",
                    "X32 - Switch input on Auto Gate systems indicating the gate is closed",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI34", new ReportTag<bool>("MI34", "SWAGIsOpen",
                    "X33 - Switch input on Auto Gate systems indicating the gate is open",
                    SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI35", new ReportTag<bool>("MI35", "SWAGAuxSW",
                "X34 - Switch input on Auto Gate systems that allows the operator to open the auto gate. This is an alternative to the screen button",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            // Outputs use a second numbering. MI128 to MI152 carry descriptions Y0 to Y24, so the
            // Y index is the key minus 128: MI145 gives 145 - 128 = Y17. Keys MI134, MI135, MI142,
            // MI143 and MI147 (Y6, Y7, Y14, Y15, Y19) are not registered. Outputs share
            // _discreteSignals and the WhiteSmoke color with the inputs.
            _discreteSignals.Add("MI128", new ReportTag<bool>("MI128", "AfterBurnerOn",
                "Y0 - Switch output that commands the After Burner turn on",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI129", new ReportTag<bool>("MI129", "BCUBFInpos",
                "Y1 - Switch output on BCU systems that indicates the butterfly motor is in position",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI130", new ReportTag<bool>("MI130", "AHLiftGreen",
                "Y2 - Switch output on Auto Hopper systems that commands the auto hopper blower to turn on",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI131", new ReportTag<bool>("MI131", "BCUReset",
                "Y3 - Switch output on BCU systems that commands a reset of the BCU unit",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI132", new ReportTag<bool>("MI132", "CLRPaddleOn",
                "Y4 - Switch output that commands Cooler Tray Paddle turn on",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            // MI133 is described as the ignition request for both DSI and BCU systems. The choice
            // between the two is a config flag, MC457, registered in _boolConfigSignals below.
            _discreteSignals.Add("MI133", new ReportTag<bool>("MI133", "BNRReqStart",
                "Y5 - Switch output that commands that start of ignition sequence for both DSI and BCU systems",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI136", new ReportTag<bool>("MI136", "AlarmIndicator",
                "Y8 - Switch output that indicates an alarm or warning condition",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI137", new ReportTag<bool>("MI137", "PrgGate2Open",
                "Y9 - Switch output that commands the purge gate to open",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI138", new ReportTag<bool>("MI138", "DchgGate2Open",
                "Y10 - Switch output that commands the discharge door to open",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI139", new ReportTag<bool>("MI139", "AllertBuzzer",
                "Y11 - Switch output that turns on the Horn/Buzzer",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI140", new ReportTag<bool>("MI140", "EORIndicator",
                "Y12 - Switch output that indicates the roast cycle has completed",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            // MI141 (Y13) is the green drop output. MHR68 further down is described as the timer
            // for that drop, in milliseconds.
            _discreteSignals.Add("MI141", new ReportTag<bool>("MI141", "GreenDrop",
                "Y13 - Switch output that commands the drop green/charge green door to open",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI144", new ReportTag<bool>("MI144", "AuxCoolingFan",
                "Y16 - Switch output that commands Auxiliary Cooling System Upblast Fan turn on",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI145", new ReportTag<bool>("MI145", "CircFanOn",
                "Y17 - Switch output that commands the Circulation Fan to turn on",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI146", new ReportTag<bool>("MI146", "CoolFanOn",
                "Y18 - Switch output that commands the Cooler Fan to turn on",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI148", new ReportTag<bool>("MI148", "CABOn_BCUPWR",
                "Y20 - Switch output on BCU Systems that commands the Combustion Air Blower to turn on",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            // MI149 and MI151 are the two quench outputs, process and chaff. MHR71 below holds the
            // chaff quench timer setting.
            _discreteSignals.Add("MI149", new ReportTag<bool>("MI149", "QUENCH_PROC",
                "Y21 - Switch output that turns on the process quench",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI150", new ReportTag<bool>("MI150", "DrumPaddleOn",
                "Y22 - Switch output that commands the Drum Paddle to turn on",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI151", new ReportTag<bool>("MI151", "QUENCH_Chaff",
                "Y23 - Switch output that turns on the chaff quench",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            _discreteSignals.Add("MI152", new ReportTag<bool>("MI152", "AG_GO_OPEN",
                "Y24 - Switch output that commands the auto gate to open",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            // MI255 has no X or Y index in its description. It is the last discrete entry before
            // the warning block, with the same WhiteSmoke color. MC43, MC44 and MHR783 join
            // _discreteSignals later in the method.
            _discreteSignals.Add("MI255", new ReportTag<bool>("MI255", "Sim",
                "SIMULATION MODE ON - System is in Simulation",
                SignalArrayType.Double) { LineColor = Color.WhiteSmoke });
            // Warning tags go to _warning and are all drawn Yellow. MI283 is the summary flag
            // WARN_EXISTS and sits in the same collection as the individual warnings, so anything
            // walking _warning meets it as one more entry. MI400 to MI429 carry codes W500 to
            // W529, so the code is the key plus 100: MI418 gives W518. The collection ends with 31
            // entries.
            _warning.Add("MI283", new ReportTag<bool>("MI283", "WARN_EXISTS",
                    "Warnings Exist Indicator", SignalArrayType.Double) { LineColor = Color.Yellow });
            // MI400 and MI401 share their description text with faults MI450 and MI451, which
            // carry F550 and F551. The same purge gate timing condition therefore appears once in
            // _warning and once in _faults, and the collection it is added to is the only thing
            // that separates the two.
            _warning.Add("MI400", new ReportTag<bool>("MI400", "PG2OWarn",
                    "W500 Purge Gate go to open exceeded timer setpoint",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI401", new ReportTag<bool>("MI401", "PG2CWarn",
                    "W501 Purge Gate go to close exceeded timer setpoint",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            // The four temperature warnings run bean, inlet, stack, return (MI402 to MI405).
            // Faults MI474 to MI477 use the same order, so a warning key plus 72 gives its
            // matching fault: MI404 gives MI476, both for stack.
            _warning.Add("MI402", new ReportTag<bool>("MI402", "BeanTmpWRN",
                "W502 Bean Temperature High Limit Range Warning",
                SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI403", new ReportTag<bool>("MI403", "InletTmpWRN",
                "W503 Inlet Air Temperature High Limit Range Warning",
                SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI404", new ReportTag<bool>("MI404", "StackTmpWRN",
                "W504 Stack Temperature High Limit Range Warning",
                SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI405", new ReportTag<bool>("MI405", "ReturnTmpWRN",
                "W505 Return Air Temperature High Limit Range Warning",
                SignalArrayType.Double) { LineColor = Color.Yellow });
            // MI406 is a low-gas warning. The related inputs MI2 and MI29 report gas pressure for
            // DSI and BCU systems and live in _discreteSignals, not here.
            _warning.Add("MI406", new ReportTag<bool>("MI406", "WRN_LOWGAS",
                    "W506 Low gas pressure during operation",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI407", new ReportTag<bool>("MI407", "WRN_CABON_RDY",
                    "W507 Combustion Air Blower on during Ready State",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI408", new ReportTag<bool>("MI408", "WRN_DCG_OFF",
                    "W508 Discharge gate is open at the start of a roast",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI409", new ReportTag<bool>("MI409", "WRN_FLS_FLMON",
                    "W509 Flame on when not commanded to be on",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI410", new ReportTag<bool>("MI410", "WRN_FLMOUT",
                    "W510 Flame off when commanded to be on",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            // MI411 and MI412 warn about the purge gate being in the wrong position at particular
            // roast stages. Faults MI461 and MI462 cover the purge gate showing the wrong state,
            // under their own keys.
            _warning.Add("MI411", new ReportTag<bool>("MI411", "WRN_PG_COOLDN",
                    "W511 Purge gate is closed during cooldown",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI412", new ReportTag<bool>("MI412", "WRN_PGO_RSTST",
                    "W512 Purge gate is open during green drop or start of roast or during profile roast",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI413", new ReportTag<bool>("MI413", "WRN_ADSW_STUCK",
                    "W513 Operator open auto door switch is stuck on",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            // MI414 to MI417 concern the BCU. They sit apart from BCU faults MI464 and MI469 to
            // MI472 only by being added to _warning instead of _faults.
            _warning.Add("MI414", new ReportTag<bool>("MI414", "WRN_BCUFLT",
                    "W514 BCU system is faulted and needs to be reset",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI415", new ReportTag<bool>("MI415", "WRN_BCUIGNTPOS",
                    "W515 BCU ignite position is on when it should be off",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI416", new ReportTag<bool>("MI416", "WRN_BCUCLDPOS",
                    "W516 BCU closed position is off when it should be on",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI417", new ReportTag<bool>("MI417", "WRN_BCUOPNPOS",
                    "W517 BCU open position is on when it should be off",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            // MI418 is the failed-email warning. Its counterpart setting is config flag MC459, and
            // the email values MIR813, MIR821 and MIR822 appear near the end of the method.
            _warning.Add("MI418", new ReportTag<bool>("MI418", "WRN_EMAIL",
                    "W518 Email attempted to send but failed",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI419", new ReportTag<bool>("MI419", "WRN_BNRLIT_F",
                    "W519 Burner failed to ignite",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI420", new ReportTag<bool>("MI420", "WRN_CFOff",
                    "W520 Circ Fan drive is off when requested on",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI421", new ReportTag<bool>("MI421", "WRN_ACThresh",
                    "W521 Auto Air Cool bean temperature exceeded. Auto Air Cool skipped",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI422", new ReportTag<bool>("MI422", "WRN_AGOpnSWF",
                    "W522 Auto gate confirm open switch is not operating",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI423", new ReportTag<bool>("MI423", "WRN_AGClsSWF",
                    "W523 Auto gate confirm closed switch is not operating",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI424", new ReportTag<bool>("MI424", "WRN_AGSWOvr",
                    "W524 Auto gate auxiliary switch local override detected",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            _warning.Add("MI425", new ReportTag<bool>("MI425", "WRN_ADCloIgnt",
                    "W525 Close drop roasted gate before trying to ignite the burner.",
                    SignalArrayType.Double) { LineColor = Color.Yellow });
            // MI426 to MI429 name an external CSI system. Its enable flag MC463 and its trigger
            // and duration settings MHR109 and MHR110 are registered in the config section below.
            // Nothing in this method links these tags beyond their text.
            _warning.Add("MI426", new ReportTag<bool>("MI426", "WRN_CSIWarn",
                    "W526 External CSI System Warning", SignalArrayType.Double)
            { LineColor = Color.Yellow });
            _warning.Add("MI427", new ReportTag<bool>("MI427", "WRN_CSIFault",
                    "W527 External CSI System Fault", SignalArrayType.Double)
            { LineColor = Color.Yellow });
            _warning.Add("MI428", new ReportTag<bool>("MI428", "WRN_CSIWDDrop",
                    "W528 External CSI Communications Watch Dog Drop", SignalArrayType.Double)
            { LineColor = Color.Yellow });
            _warning.Add("MI429", new ReportTag<bool>("MI429", "WRN_CSINotRdy",
                    "W529 External CSI Not Ready at Roast EOR", SignalArrayType.Double)
            { LineColor = Color.Yellow });
            // Fault tags go to _faults and are all drawn Red. MI284 and MI318 are summary flags
            // whose names start F0 and F1. The individual faults MI450 to MI477 carry F codes
            // equal to the key plus 100: MI463 gives F563. MI473, which would be F573, is not
            // registered, so _faults ends with 2 + 27 = 29 entries.
            _faults.Add("MI284", new ReportTag<bool>("MI284", "F0_FAULT_EXISTS", "ESTOP Fault HasA",
                SignalArrayType.Double) { LineColor = Color.Red });
            _faults.Add("MI318", new ReportTag<bool>("MI318", "F1_FAULT_EXISTS", "F1 Level Fault HasA",
                SignalArrayType.Double) { LineColor = Color.Red });
            _faults.Add("MI450", new ReportTag<bool>("MI450", "PGOFault",
                "F550 Purge Gate go to open exceeded timer setpoint",
                SignalArrayType.Double) { LineColor = Color.Red });
            _faults.Add("MI451", new ReportTag<bool>("MI451", "PGCFault",
                "F551 Purge Gate go to close exceeded timer setpoint",
                SignalArrayType.Double) { LineColor = Color.Red });
            _faults.Add("MI452", new ReportTag<bool>("MI452", "FLT_UT_AIR",
                "F552 Utilities air supply - air is off", SignalArrayType.Double)
            { LineColor = Color.Red });
            _faults.Add("MI453", new ReportTag<bool>("MI453", "FLT_CHAFF_HT",
                "F553 Chaff high temperature switch is on", SignalArrayType.Double)
            { LineColor = Color.Red });
            // MI454 is tied by its description to the DSI combustion air pressure switch, input
            // MI4. The BCU side has its own blower faults, MI469 and MI470.
            _faults.Add("MI454", new ReportTag<bool>("MI454", "FLT_CAB_PSOFF",
                "F554 Combustion Air Pressure switch DSI - Off during operation",
                SignalArrayType.Double)
            { LineColor = Color.Red });
            _faults.Add("MI455", new ReportTag<bool>("MI455", "FLT_UT_WATER",
                "F555 Utilities water supply - water is off", SignalArrayType.Double)
            { LineColor = Color.Red });
            _faults.Add("MI456", new ReportTag<bool>("MI456", "FLT_HIGH_GAS",
                "F556 High gas pressure switch is on", SignalArrayType.Double)
            { LineColor = Color.Red });
            _faults.Add("MI457", new ReportTag<bool>("MI457", "FLT_CFSW_OFF",
                "F557 Circulation fan not running during operation",
                SignalArrayType.Double)
            { LineColor = Color.Red });
            _faults.Add("MI458", new ReportTag<bool>("MI458", "FLT_DCH_OFF",
                "F558 Discharge gate switch is not showing closed",
                SignalArrayType.Double)
            { LineColor = Color.Red });
            _faults.Add("MI459", new ReportTag<bool>("MI459", "FLT_PRG_FLMON",
                "F559 Flame is on during purge sequence", SignalArrayType.Double)
            { LineColor = Color.Red });
            // The initializer braces here sit on the same line as the constructor call, while most
            // neighbors put them on a separate line. Layout aside, every fault entry sets the same
            // Red LineColor.
            _faults.Add("MI460", new ReportTag<bool>("MI460", "FLT_ESTOP", "F560 E-Stop Switch is on",
                SignalArrayType.Double) { LineColor = Color.Red });
            _faults.Add("MI461", new ReportTag<bool>("MI461", "FLT_PGC_ISON",
                "F561 Purge gate is showing closed when it should be open",
                SignalArrayType.Double)
            { LineColor = Color.Red });
            _faults.Add("MI462", new ReportTag<bool>("MI462", "FLT_PGO_ISON",
                "F562 Purge gate is showing open when it should be closed",
                SignalArrayType.Double)
            { LineColor = Color.Red });
            _faults.Add("MI463", new ReportTag<bool>("MI463", "FLT_DRUMDRV",
                "F563 Drum drive is faulted", SignalArrayType.Double) { LineColor = Color.Red });
            _faults.Add("MI464", new ReportTag<bool>("MI464", "FLT_BCUFLTED",
                "F564 BCU faulted during ignite sequence", SignalArrayType.Double)
            { LineColor = Color.Red });
            // MI465 to MI468 follow the bean, inlet, stack, return order of virtual switches MI17
            // to MI20. The fault key minus 448 gives the matching switch: MI466 gives MI18, both
            // for the inlet thermocouple.
            _faults.Add("MI465", new ReportTag<bool>("MI465", "FLT_BEANTC",
                "F565 Bean thermocouple is faulted", SignalArrayType.Double)
            { LineColor = Color.Red });
            _faults.Add("MI466", new ReportTag<bool>("MI466", "FLT_INLETTC",
                "F566 Inlet Air thermocouple is faulted", SignalArrayType.Double)
            { LineColor = Color.Red });
            _faults.Add("MI467", new ReportTag<bool>("MI467", "FLT_STACKTC",
                "F567 Stack thermocouple is faulted", SignalArrayType.Double)
            { LineColor = Color.Red });
            _faults.Add("MI468", new ReportTag<bool>("MI468", "FLT_RTNAIRTC",
                "F568 Return air thermocouple is faulted", SignalArrayType.Double)
            { LineColor = Color.Red });
            _faults.Add("MI469", new ReportTag<bool>("MI469", "FLT_BCUCAB_ON",
                "F569 BCU combustion air blower when it should be off",
                SignalArrayType.Double)
            { LineColor = Color.Red });
            _faults.Add("MI470", new ReportTag<bool>("MI470", "FLT_BCUCAB_OFF",
                "F570 BCU combustion air blower is not on during operation",
                SignalArrayType.Double)
            { LineColor = Color.Red });
            _faults.Add("MI471", new ReportTag<bool>("MI471", "FLT_BCUIG_OFF",
                "F571 BCU Ignite position is off during ignition", SignalArrayType.Double)
            { LineColor = Color.Red });
            _faults.Add("MI472", new ReportTag<bool>("MI472", "FLT_BCUCLD_ON",
                "F572 BCU close position is on when it should be off",
                SignalArrayType.Double)
            { LineColor = Color.Red });
            // MI474 to MI477 are the high-temperature faults. Their thresholds appear in the
            // config block as MHR89 (bean), MHR87 (inlet), MHR92 (stack) and MHR88 (return), which
            // is not the same order as the fault keys.
            _faults.Add("MI474", new ReportTag<bool>("MI474", "FLT_BEAN_HI",
                "F574 Bean temperature too high fault", SignalArrayType.Double)
            { LineColor = Color.Red });
            _faults.Add("MI475", new ReportTag<bool>("MI475", "FLT_INLET_HI",
                "F575 Inlet Air temperature too high fault", SignalArrayType.Double)
            { LineColor = Color.Red });
            _faults.Add("MI476", new ReportTag<bool>("MI476", "FLT_STACKT_HI",
                "F576 Stack temperature is too high fault", SignalArrayType.Double)
            { LineColor = Color.Red });
            _faults.Add("MI477", new ReportTag<bool>("MI477", "FLT_RTNAIR_HI",
                "F577 Return air temperature is too high fault", SignalArrayType.Double)
            { LineColor = Color.Red });
            // Analog channels are read as the recorder writes them: degrees, as doubles (the
            // registers hold Deg F x 10: -2380 is -238.0 F, and 25020 is 2502.0 F). So are the
            // other registers the recorder scales (percent, x 100, x 10), below.
            _realSignals.Add("MIR1", new ReportTag<double>("MIR1", "TCBeanTCx10",
                "WX0 - Physical Type K Thermocouple Bean Temperature DEG F X 10  (-2380 to 25020)",
                SignalArrayType.Double) { LineColor = Color.FromArgb(0, 213, 0) });
            // MIR2 to MIR4 finish the four thermocouple channels begun with MIR1. Color.FromArgb
            // with three arguments builds an opaque color from red, green and blue. MIR3 uses
            // (255, 0, 0), the same RGB as Color.Red on the fault tags, and MIR4 uses Color.Yellow
            // like the warnings, so those traces share colors with those flag lines.
            _realSignals.Add("MIR2", new ReportTag<double>("MIR2", "TCInletTCx10",
                "WX1 - Physical Type K Thermocouple Inlet Air Temperature DEG F X 10  (-2380 to 25020)",
                SignalArrayType.Double) { LineColor = Color.FromArgb(255, 128, 64) });
            _realSignals.Add("MIR3", new ReportTag<double>("MIR3", "TCStackTCx10",
                "WX2 - Physical Type K Thermocouple Inlet Air Temperature DEG F X 10  (-2380 to 25020)",
                SignalArrayType.Double) { LineColor = Color.FromArgb(255, 0, 0) });
            _realSignals.Add("MIR4", new ReportTag<double>("MIR4", "TCReturnTCx10",
                "WX3 - Physical Type K Thermocouple Return Air Temperature DEG F X 10  (-2380 to 25020)",
                SignalArrayType.Double)
            { LineColor = Color.Yellow });
            // MIR384 to MIR386 set no LineColor, so they keep ReportTag's default. Their
            // descriptions give a 0-10000 range, the same range MHR64 and MHR65 use for the blower
            // minimum and maximum scale.
            _realSignals.Add("MIR384", new ReportTag<double>("MIR384", "CABPcntScaled",
                "CAB Counts Converted Raw Output (0-10000)", SignalArrayType.Double));
            _realSignals.Add("MIR385", new ReportTag<double>("MIR385", "CIRCPcntScaled",
                "CIRC Counts Converted Raw Output (0-10000)", SignalArrayType.Double));
            _realSignals.Add("MIR386", new ReportTag<double>("MIR386", "BurnerCommand",
                "_CABUsrCvt Tap (0-10000) Control Variable", SignalArrayType.Double));
            // MIR378 is added after MIR386 although its key number is lower, so insertion order
            // here does not follow key order. Its description gives Deg F x 10 per minute: a
            // stored 125 would be a rise of 12.5 F per minute by that text. This method applies no
            // scaling itself.
            _realSignals.Add("MIR378", new ReportTag<double>("MIR378", "LIVEBEANROC",
                "Beans RoR Live on screen (Deg F x 10 / min)", SignalArrayType.Double));
            // The remaining roast time is held as two separate int tags in _ushortSignals, which
            // holds ReportTag<int> despite its name. By the descriptions, 7 minutes 45 seconds
            // left would be 7 in MIR381 and 45 in MIR380. The minutes key is added first, again
            // against numeric order.
            _ushortSignals.Add("MIR381", new ReportTag<int>("MIR381", "RemRSTTME_MIN",
                "EOR Remaining Roast Time Minutes Portion for Display", SignalArrayType.Double));
            _ushortSignals.Add("MIR380", new ReportTag<int>("MIR380", "RemRSTTME_SEC",
                "EOR Remaining Roast Time Seconds Portion for Display", SignalArrayType.Double));
            // The reset commands MC43 and MC44 are bool tags in _discreteSignals with no
            // LineColor, unlike the WhiteSmoke MI entries there. By their descriptions they act on
            // current warnings and faults, but they are not added to _warning or _faults.
            _discreteSignals.Add("MC43", new ReportTag<bool>("MC43", "SCRstWarnings",
                "Resets all current warnings", SignalArrayType.Double));
            _discreteSignals.Add("MC44", new ReportTag<bool>("MC44", "SCRstFaults",
                "Resets all current faults", SignalArrayType.Double));
            // _boolConfigSignals ends up with 17 entries: MI299, MC456 to MC470, and MC141. Config
            // flags therefore come from both MI and MC keys. MI299 is the one entry in this
            // collection with no LineColor; all the others are Lavender.
            _boolConfigSignals.Add("MI299", new ReportTag<bool>("MI299", "_labRoasterMde",
                "Lab Roaster Mode is Enabled.", SignalArrayType.Double));
            // MC456 is described as switching all calculations to Deg C. The temperature tags in
            // this method keep their Deg F x 10 descriptions whatever this flag holds, because
            // that text is fixed here.
            _boolConfigSignals.Add("MC456", new ReportTag<bool>("MC456", "_degCConfig",
                    "Deg C Configuration ( when ON all calcs are in Deg C)",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            // MC457 chooses between BCU and DSI operation by its description. Both families of
            // inputs, warnings and faults stay registered whatever its value.
            _boolConfigSignals.Add("MC457", new ReportTag<bool>("MC457", "_BCUEnabled",
                    "BCU Operation Enabled - DSI Disabled",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _boolConfigSignals.Add("MC458", new ReportTag<bool>("MC458", "cfgAACOn",
                "Auto Air Cool is On - Default is Off", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _boolConfigSignals.Add("MC459", new ReportTag<bool>("MC459", "cfgAutoEmail",
                "Auto Email Reporting is On", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _boolConfigSignals.Add("MC460", new ReportTag<bool>("MC460", "cfgBzrAtEOR",
                "Buzzer at the End of Roast is On", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _boolConfigSignals.Add("MC461", new ReportTag<bool>("MC461", "cfgAutoDoor",
                "Auto Door Operation Enabled", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _boolConfigSignals.Add("MC462", new ReportTag<bool>("MC462", "cfgAutoHopper",
                "Auto Hopper Enabled", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _boolConfigSignals.Add("MC463", new ReportTag<bool>("MC463", "cfgCSIEnabled",
                "The CSI System Enabled", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _boolConfigSignals.Add("MC464", new ReportTag<bool>("MC464", "cfgDestonerEn",
                "Auto Destoner Operation Enabled", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _boolConfigSignals.Add("MC465", new ReportTag<bool>("MC465", "cfgDischargeEn",
                    "Auto Discharge Gate System Enabled",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            // MC466 is a bool whose description names two units, 0 = lbs and 1 = kg, so false and
            // true stand for lbs and kg by that text. MHR106 and MIR822 below still say Lbs in
            // their descriptions.
            _boolConfigSignals.Add("MC466", new ReportTag<bool>("MC466", "cfgMassKg",
                "Lbs or Kg Units (default 0 = lbs, 1 = kg)", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _boolConfigSignals.Add("MC467", new ReportTag<bool>("MC467", "cfgColorChgOk",
                "Allow time mark capture of color change", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            // MC467 to MC469 are three separate flags, one for each time mark (color change, first
            // crack, second crack), not one combined setting.
            _boolConfigSignals.Add("MC468", new ReportTag<bool>("MC468", "cfg1stCrackOk",
                "Allow time mark capture of first Crack", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _boolConfigSignals.Add("MC469", new ReportTag<bool>("MC469", "cfg2ndCrackOk",
                "Allow time mark capture of second crack", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _boolConfigSignals.Add("MC470", new ReportTag<bool>("MC470", "cfgAutoDropEn",
                "Automatic Door at end of roast is enabled", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            // MC141 is added after MC470, out of numeric order, and is the last entry in
            // _boolConfigSignals.
            _boolConfigSignals.Add("MC141", new ReportTag<bool>("MC141", "RA_Set_ID",
                    "Roast Architect Set Roaster ID",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            // MHR64 and MHR65 are drawn Lavender like the config tags but go to _realSignals as
            // doubles, not to a config collection. From here to MHR114, numeric settings are split
            // between _realSignals (double) and _ushortConfigSignals (int) purely by which Add
            // each line calls. In this block the doubles are mostly the settings whose
            // descriptions carry a x 10 or x 100 factor.
            _realSignals.Add("MHR64", new ReportTag<double>("MHR64", "CABUserPcntMn",
                    "HMI User Combustion Air Blower Pcnt (0-10000) Min Scale",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _realSignals.Add("MHR65", new ReportTag<double>("MHR65", "CABUserPcntMx",
                    "HMI User Combustion Air Blower Pcnt (0-10000) Max Scale",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            // IsRoR is set per entry in the initializer. Where it is absent, the tag keeps
            // ReportTag's default. Besides entries in this config block, it is also set on MHR232
            // and MIR821.
            _ushortConfigSignals.Add("MHR66", new ReportTag<int>("MHR66", "cfgPG2OWarnThr",
                    "Purge Go to DetectAndRequestFileOpen Gate Warning Threshold Setting (milliseconds)",
                    SignalArrayType.Double) { LineColor = Color.Lavender, IsRoR = true });
            _ushortConfigSignals.Add("MHR67", new ReportTag<int>("MHR67", "cfgPG2CWarnThr",
                    "Purge Go to Close Gate Warning Threshold Setting (milliseconds)",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _ushortConfigSignals.Add("MHR68", new ReportTag<int>("MHR68", "cfgDrpGreenTmr",
                    "Drop Green Timer (ms)", SignalArrayType.Double)
            { LineColor = Color.Lavender, IsRoR = true });
            // Timer units differ between neighbors. MHR66 to MHR68 are described in milliseconds,
            // while MHR69 and MHR70 are in seconds, so each value's unit has to be read from its
            // own description.
            _ushortConfigSignals.Add("MHR69", new ReportTag<int>("MHR69", "cfgPstRoastTmr",
                    "Post Roast Timer (Seconds)", SignalArrayType.Double)
            { LineColor = Color.Lavender, IsRoR = true });
            _ushortConfigSignals.Add("MHR70", new ReportTag<int>("MHR70", "cfgCoolTime",
                    "Cooling Time Timer for End of Roast in Seconds",
                    SignalArrayType.Double) { LineColor = Color.Lavender, IsRoR = true });
            _ushortConfigSignals.Add("MHR71", new ReportTag<int>("MHR71", "cfgChfQTmr",
                    "Chaff Quench Seconds Timer (0-10000 ms)", SignalArrayType.Double)
            { LineColor = Color.Lavender, IsRoR = true });
            // Motor count settings come in max/min pairs, CAB first (MHR72 max, MHR73 min) and
            // then Circ (MHR74, MHR75). By their descriptions, the max is the 100 percent point
            // and the min the 20 percent point.
            _ushortConfigSignals.Add("MHR72", new ReportTag<int>("MHR72", "cfgCABMxCnts",
                    "CAB 100Pcnt Max Motor Counts Setting", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _ushortConfigSignals.Add("MHR73", new ReportTag<int>("MHR73", "cfgCABMnCnts",
                    "CAB 20Pcnt Min Motor Counts Setting", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _ushortConfigSignals.Add("MHR74", new ReportTag<int>("MHR74", "cfgCIRMxCnts",
                    "Circ 100Pcnt Max Motor Counts Setting", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _ushortConfigSignals.Add("MHR75", new ReportTag<int>("MHR75", "cfgCIRMnCnts",
                    "Circ 20Pcnt Min Motor Counts Setting", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            // MHR76 and MHR77 are x 10 temperatures, so they go to _realSignals even though they
            // sit among int timers. A stored 4000 would read as 400.0 F by that description.
            _realSignals.Add("MHR76", new ReportTag<double>("MHR76", "cfgTSBMaxTmp",
                    "Thermal Standby Max Trigger Point (Start Cooling) Deg F x 10 F",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _realSignals.Add("MHR77", new ReportTag<double>("MHR77", "cfgTSBMinTmp",
                    "Thermal Standby Min Trigger Point (Start Heating) Deg F x 10 F",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _ushortConfigSignals.Add("MHR78", new ReportTag<int>("MHR78", "cfgACTirValue",
                    "Auto Air Cool Time Value in Seconds", SignalArrayType.Double)
            { LineColor = Color.Lavender, IsRoR = true });
            _realSignals.Add("MHR79", new ReportTag<double>("MHR79", "cfgAACDeb4EOR",
                    "Auto Air Cool Deg F x 10 before EOR", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _ushortConfigSignals.Add("MHR80", new ReportTag<int>("MHR80", "cfgAHTimeSec",
                    "Auto Hopper Turn Off Timer Value Seconds",
                SignalArrayType.Double) { LineColor = Color.Lavender, IsRoR = true });
            // The three PID gains are described as stored x 100, so a proportional gain of 1.25
            // would be held as 125. They are double tags in _realSignals.
            _realSignals.Add("MHR81", new ReportTag<double>("MHR81", "cfgPID_P",
                    "Profile PID - Proportional Gain  x 100", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _realSignals.Add("MHR82", new ReportTag<double>("MHR82", "cfgPID_I",
                    "Profile PID - Integral Gain x 100", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _realSignals.Add("MHR83", new ReportTag<double>("MHR83", "cfgPID_D",
                    "Profile PID - Derivative Gain x 100", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            // Warning thresholds (MHR84 inlet, MHR85 return, MHR86 bean, MHR93 stack) and fault
            // thresholds (MHR87 inlet, MHR88 return, MHR89 bean, MHR92 stack) are interleaved with
            // other settings rather than grouped. All eight are double tags in _realSignals.
            _realSignals.Add("MHR84", new ReportTag<double>("MHR84", "HMIInletWarn",
                    "Inlet Air Temperature Warning Threshold Deg F x 10",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _realSignals.Add("MHR85", new ReportTag<double>("MHR85", "HMIRetAWarn",
                    "Return Air Temperature Warning Threshold Deg F x 10",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _realSignals.Add("MHR86", new ReportTag<double>("MHR86", "HMIBeanWarn",
                    "Bean Warning Temperature Threshold Deg F x 10",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _realSignals.Add("MHR87", new ReportTag<double>("MHR87", "_InletHighFlt",
                    "Inlet Air Fault Threshold Deg F x 10", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _realSignals.Add("MHR88", new ReportTag<double>("MHR88", "_RetHighFlt",
                    "Return Air Temperature Fault Threshold Deg F x 10",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _realSignals.Add("MHR89", new ReportTag<double>("MHR89", "_beanHiFlt",
                    "Bean Fault Temperature Threshold Deg F x 10",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            // The ignite speeds MHR90 and MHR91 are described in counts of 500-4095, and the Air
            // Cool maxima MHR113 and MHR114 in counts of 0-4095. 4095 is the largest 12-bit value,
            // 2^12 - 1.
            _ushortConfigSignals.Add("MHR90", new ReportTag<int>("MHR90", "_IgntCABSpeed",
                    "Ignite CAB Speed in Counts 500-4095", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _ushortConfigSignals.Add("MHR91", new ReportTag<int>("MHR91", "_IgntCIRCSpeed",
                    "Ignite CIRC Speed in Counts - 500-4095", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _realSignals.Add("MHR92", new ReportTag<double>("MHR92", "_stkHighFlt",
                    "Stack Temperature Fault Threshold Deg F x 10",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _realSignals.Add("MHR93", new ReportTag<double>("MHR93", "HMIStkWarn",
                    "Stack Temperature Warning Threshold Deg F x 10",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _ushortConfigSignals.Add("MHR94", new ReportTag<int>("MHR94", "cfgShutOffCnt",
                    "Auto Thermal Standby Shutoff Count", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            _realSignals.Add("MHR95", new ReportTag<double>("MHR95", "cfgCooFanTrig",
                    "Cooling Fan auto trigger deg before EOR Deg F x 10",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            // Batch correction settings come in five steps at 20, 40, 60, 80 and 100 percent. The
            // IBS values MHR96 to MHR100 are int tags in _ushortConfigSignals, and the charge
            // temperatures MHR101 to MHR105 are x 10 doubles in _realSignals. Each step's
            // temperature key is its IBS key plus 5: the 60 percent pair is MHR98 and MHR103.
            _ushortConfigSignals.Add("MHR96", new ReportTag<int>("MHR96", "cfgBCIBS20",
                    "Batch Correction IBS Setting 20%", SignalArrayType.Double)
            { LineColor = Color.Lavender, IsRoR = true });
            _ushortConfigSignals.Add("MHR97", new ReportTag<int>("MHR97", "cfgBCIBS40",
                    "Batch Correction IBS Setting 40%", SignalArrayType.Double)
            { LineColor = Color.Lavender, IsRoR = true });
            _ushortConfigSignals.Add("MHR98", new ReportTag<int>("MHR98", "cfgBCIBS60",
                    "Batch Correction IBS Setting 60%", SignalArrayType.Double)
            { LineColor = Color.Lavender, IsRoR = true });
            _ushortConfigSignals.Add("MHR99", new ReportTag<int>("MHR99", "cfgBCIBS80",
                    "Batch Correction IBS Setting 80%", SignalArrayType.Double)
            { LineColor = Color.Lavender, IsRoR = true });
            _ushortConfigSignals.Add("MHR100", new ReportTag<int>("MHR100", "cfgBCIBS100",
                "Batch Correction IBS Setting 100%", SignalArrayType.Double)
            { LineColor = Color.Lavender, IsRoR = true });
            _realSignals.Add("MHR101", new ReportTag<double>("MHR101", "cfgBCCT20",
                    "Batch Correction Charge Temp Deg F x 10 Setting 20%",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _realSignals.Add("MHR102", new ReportTag<double>("MHR102", "cfgBCCT40",
                    "Batch Correction Charge Temp Deg F x 10 Setting 40%",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _realSignals.Add("MHR103", new ReportTag<double>("MHR103", "cfgBCCT60",
                    "Batch Correction Charge Temp Deg F x 10 Setting 60%",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _realSignals.Add("MHR104", new ReportTag<double>("MHR104", "cfgBCCT80",
                    "Batch Correction Charge Temp Deg F x 10 Setting 80%",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _realSignals.Add("MHR105", new ReportTag<double>("MHR105", "cfgBCCT100",
                    "Batch Correction Charge Temp Deg F x 10 Setting 100%",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            // MHR106 is described as Lbs x 10, so a stored 150 reads as 15.0 lbs. MIR822 further
            // down is described in plain Lbs with no factor.
            _realSignals.Add("MHR106", new ReportTag<double>("MHR106", "cfgMaxBatchSz",
                    "Roaster Maximum Batch Size in Lbs x 10", SignalArrayType.Double)
            { LineColor = Color.Lavender });
            // MHR107 and MHR108 are hold-open timers in seconds for the auto gate and the
            // destoner. Their enable flags are MC465 and MC464 in _boolConfigSignals.
            _ushortConfigSignals.Add("MHR107", new ReportTag<int>("MHR107", "cfgAGStayOPNTm",
                    "Auto Gate Remain DetectAndRequestFileOpen Timer (Seconds)",
                    SignalArrayType.Double) { LineColor = Color.Lavender, IsRoR = true });
            _ushortConfigSignals.Add("MHR108", new ReportTag<int>("MHR108", "cfgDSStayONTm",
                    "Auto Destoner Remain DetectAndRequestFileOpen Timer (Seconds)",
                    SignalArrayType.Double) { LineColor = Color.Lavender, IsRoR = true });
            // MHR109 and MHR110 are the CSI start trigger (x 10 degrees before EOR, double) and
            // run duration (seconds, int). Their different value types put them in different
            // collections even though they are registered together.
            _realSignals.Add("MHR109", new ReportTag<double>("MHR109", "cfgCSIDB4EOR",
                    "CSI System Start Trigger before EOR (Deg F x 10)",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _ushortConfigSignals.Add("MHR110", new ReportTag<int>("MHR110", "cfgCSIDuration",
                    "CSI System Incineration Duration (Seconds)",
                    SignalArrayType.Double));
            // MHR111 is described as a delta in tenths of a degree, not an absolute temperature,
            // yet it is stored the same way as the absolute thresholds around it.
            _realSignals.Add("MHR111", new ReportTag<double>("MHR111", "cfgCoolTrgSP",
                    "Auto Drop Cooling Temperature Offset (Delta Def F x 10)",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _realSignals.Add("MHR112", new ReportTag<double>("MHR112", "cfgACMaxTemp",
                    "Air Cool Maximum Threshold (Deg F x 10)",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _ushortConfigSignals.Add("MHR113", new ReportTag<int>("MHR113", "cfgACCIRCMax",
                    "Air Cool Enhanced Circ Max Value(0 - 4095 Counts)",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            _ushortConfigSignals.Add("MHR114", new ReportTag<int>("MHR114", "cfgACCABMax",
                    "Air Cool Enhanced CAB Max Value (0-4095 Counts)",
                    SignalArrayType.Double) { LineColor = Color.Lavender });
            // MHR232 is described with a 20-100 percent range. That differs from the 0-10000 scale
            // of MHR64 and MHR65, which bound the same blower percentage by their descriptions,
            // and it is the one setting-like value added to the live _ushortSignals.
            _ushortSignals.Add("MHR232", new ReportTag<int>("MHR232", "CABUserPcnt",
                    "HMI User Combustion Air Blower Pcnt (20-100)",
                    SignalArrayType.Double) { LineColor = Color.Lavender, IsRoR = true });
            // MHR233 and MHR792 reuse MIR1's green (0, 213, 0) but set LineThickness to 3. Those
            // lines share the bean trace color and are told apart from it by width.
            _realSignals.Add("MHR233", new ReportTag<double>("MHR233", "EORTemp",
                "End of Roast Temperature Deg F x 10", SignalArrayType.Double)
            { LineColor = Color.FromArgb(0, 213, 0), LineThickness = 3 });
            // MIR821, MIR813 and MIR822 are described as email values. MIR821 is an int in
            // _ushortSignals with IsRoR and DarkCyan. The other two are doubles in _realSignals
            // drawn DarkOrange.
            _ushortSignals.Add("MIR821", new ReportTag<int>("MIR821", "EmIBS",
                    "Email IBS in 20-100%", SignalArrayType.Double)
            { LineColor = Color.DarkCyan, IsRoR = true });
            _realSignals.Add("MIR813", new ReportTag<double>("MIR813", "EmCT",
                    "Email Bean Drop Temperature - Deg F x 10", SignalArrayType.Double)
            { LineColor = Color.DarkOrange });
            _realSignals.Add("MIR822", new ReportTag<double>("MIR822", "EmBtchSize",
                    "Email Batch Size in Lbs", SignalArrayType.Double)
            { LineColor = Color.DarkOrange });
            // The API-named entries MHR783, MHR792, MHR799 and MHR809 are spread over three
            // collections by value type: bool, double and string. MHR783 is drawn Tan.
            _discreteSignals.Add("MHR783", new ReportTag<bool>("MHR783", "APIRoasting",
                    "Roasting On/Off", SignalArrayType.Double) { LineColor = Color.Tan });
            _realSignals.Add("MHR792", new ReportTag<double>("MHR792", "APICurveTemp",
                "Curve Temp (Baseline or Profile)", SignalArrayType.Double)
            { LineColor = Color.FromArgb(0, 213, 0), LineThickness = 3 });
            // Text values go to _stringSignals as ReportTag<string> and set no LineColor. MIR340
            // is described as a state index but is still registered as a string tag.
            _stringSignals.Add("MIR800", new ReportTag<string>("MIR800", "CurProduct",
                "Current Running Product", SignalArrayType.Double));
            // The descriptions give fixed lengths of 20 characters for MHR799 and 32 for MHR809.
            // This method records those lengths only in the text and enforces nothing.
            _stringSignals.Add("MHR799", new ReportTag<string>("MHR799", "APIRoastID",
                "Roast Batch ID (YYYYMMDDIDIDIDID####) - 20 Chars", SignalArrayType.Double));
            _stringSignals.Add("MHR809", new ReportTag<string>("MHR809", "APIRecipeName",
                "Recipe Name - 32 Chars", SignalArrayType.Double));
            // MIR340 is the last tag added. After the method returns, _stringSignals holds four
            // entries and _timeStamps none.
            _stringSignals.Add("MIR340", new ReportTag<string>("MIR340", "SGR_State",
                "RM State Index", SignalArrayType.Double));
        }

        /// <summary>
        /// Loads the 2.x layout the recorder writes; taken once its address row is found.
        /// </summary>
        protected override bool FileTypeTestNLoad(StreamReader sr)
        {
            // LoadReport is inherited, and the constant true argument is interpreted there. This
            // method sets no state of its own and catches nothing, so anything LoadReport throws
            // passes straight to the caller.
            LoadReport(sr, true);
            // The result is whatever _fileTypeCorrect holds after LoadReport returns. A false
            // value is the only sign this method gives that the stream did not match the 2.x
            // layout.
            return _fileTypeCorrect;
        }
    }
}
