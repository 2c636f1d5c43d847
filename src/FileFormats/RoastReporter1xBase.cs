/*
 * Defines the signal table for the 1.x roaster log format and plugs it into the 2.x reporter. The
 * constructor passes the stream to RoastReporter2xBase. ConstructTags fills the inherited
 * _discreteSignals and _realSignals collections, keyed by the address strings used in the 1.x
 * files. FileTypeTestNLoad runs the inherited LoadReport and reports whether the file matched
 * through the _fileTypeCorrect flag that LoadReport leaves set. When these overrides are called,
 * and how the tag tables are used while loading, is decided by the base class.
 */
using System;
using System.Drawing;

using CsvHelper;
using System.IO;

using roaster_core.Models;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// Reporter for the older 1.x log format; it reuses the 2.x base and only replaces the signal
    /// table and reads the 1.x row layout.
    /// </summary>
    public class RoastReporter1xBase : RoastReporter2xBase
    {
        /// <summary>
        /// Only the stream is passed on to the base constructor; any setup of the tag tables or
        /// reading of the stream is left to the base class and to the overrides below.
        /// </summary>
        public RoastReporter1xBase(Stream Stream2Open, string Path2Stream) : base(Stream2Open)
        {
        }

        /// <summary>
        /// Adds 68 discrete tags (27 X, 20 Y, 9 S and 12 C addresses) and 14 real tags. In every
        /// call the key equals the tag's first argument, and every key in both tables is distinct.
        /// Even the boolean tags are created with SignalArrayType.Double.
        /// </summary>
        protected override void ConstructTags()
        {
            // X addresses are inputs, and their second argument is INPUT_ followed by the address,
            // for example "X3" gives "INPUT_X3". Several inputs share the label "Misc" or "MISC",
            // so labels are not unique; only the key tells them apart.
            _discreteSignals.Add("X0", new ReportTag<bool>("X0", "INPUT_X0", "Misc", SignalArrayType.Double));
            _discreteSignals.Add("X1", new ReportTag<bool>("X1", "INPUT_X1", "Low Gas Switch", SignalArrayType.Double));
            _discreteSignals.Add("X2", new ReportTag<bool>("X2", "INPUT_X2", "Misc", SignalArrayType.Double));
            _discreteSignals.Add("X3", new ReportTag<bool>("X3", "INPUT_X3", "Comb Air Switch", SignalArrayType.Double));
            _discreteSignals.Add("X4", new ReportTag<bool>("X4", "INPUT_X4", "Misc", SignalArrayType.Double));
            _discreteSignals.Add("X5", new ReportTag<bool>("X5", "INPUT_X5", "High Gas Switch", SignalArrayType.Double));
            _discreteSignals.Add("X6", new ReportTag<bool>("X6", "INPUT_X6", "Circ Drive Fault", SignalArrayType.Double));
            _discreteSignals.Add("X7", new ReportTag<bool>("X7", "INPUT_X7", "Misc", SignalArrayType.Double));
            // The X addresses run X0 to X7, then X10 to X17, X50, X51, X53 and X100 to X107, with
            // no X8, X9 or X52 entries.
            _discreteSignals.Add("X10", new ReportTag<bool>("X10", "INPUT_X10", "Flame On", SignalArrayType.Double));
            _discreteSignals.Add("X11", new ReportTag<bool>("X11", "INPUT_X11", "ESTOP", SignalArrayType.Double));
            _discreteSignals.Add("X12", new ReportTag<bool>("X12", "INPUT_X12", "Purge Gate Clsd", SignalArrayType.Double));
            _discreteSignals.Add("X13", new ReportTag<bool>("X13", "INPUT_X13", "Auto Door DetectAndRequestFileOpen SW", SignalArrayType.Double));
            _discreteSignals.Add("X14", new ReportTag<bool>("X14", "INPUT_X14", "Drum Drive OVL", SignalArrayType.Double));
            _discreteSignals.Add("X15", new ReportTag<bool>("X15", "INPUT_X15", "Prg Gate DetectAndRequestFileOpen", SignalArrayType.Double));
            _discreteSignals.Add("X16", new ReportTag<bool>("X16", "INPUT_X16", "BCU FAULT", SignalArrayType.Double));
            _discreteSignals.Add("X17", new ReportTag<bool>("X17", "INPUT_X17", "MISC", SignalArrayType.Double));
            _discreteSignals.Add("X50", new ReportTag<bool>("X50", "INPUT_X50", "BeanTC BurnOut", SignalArrayType.Double));
            _discreteSignals.Add("X51", new ReportTag<bool>("X51", "INPUT_X51", "InletTC BurnOut", SignalArrayType.Double));
            _discreteSignals.Add("X53", new ReportTag<bool>("X53", "INPUT_X53", "RtnAirTC Burnout", SignalArrayType.Double));
            _discreteSignals.Add("X100", new ReportTag<bool>("X100", "INPUT_X100", "BCU Cmb Air Blower", SignalArrayType.Double));
            _discreteSignals.Add("X101", new ReportTag<bool>("X101", "INPUT_X101", "BCU Ignite", SignalArrayType.Double));
            _discreteSignals.Add("X102", new ReportTag<bool>("X102", "INPUT_X102", "BCU Circ Fan Fault", SignalArrayType.Double));
            _discreteSignals.Add("X103", new ReportTag<bool>("X103", "INPUT_X103", "BCU BTFLY Closed", SignalArrayType.Double));
            _discreteSignals.Add("X104", new ReportTag<bool>("X104", "INPUT_X104", "BCU DGMin", SignalArrayType.Double));
            _discreteSignals.Add("X105", new ReportTag<bool>("X105", "INPUT_X105", "MISC", SignalArrayType.Double));
            _discreteSignals.Add("X106", new ReportTag<bool>("X106", "INPUT_X106", "MISC", SignalArrayType.Double));
            _discreteSignals.Add("X107", new ReportTag<bool>("X107", "INPUT_X107", "BCU BTFLY DetectAndRequestFileOpen", SignalArrayType.Double));
            // Y addresses are outputs, and their second argument is OUTPUT_ followed by the
            // address. They come in three runs: Y20 to Y25, Y30 to Y35 and Y40 to Y47.
            _discreteSignals.Add("Y20", new ReportTag<bool>("Y20", "OUTPUT_Y20", "Y20 Bluetooth", SignalArrayType.Double));
            _discreteSignals.Add("Y21", new ReportTag<bool>("Y21", "OUTPUT_Y21", "Afterburner", SignalArrayType.Double));
            _discreteSignals.Add("Y22", new ReportTag<bool>("Y22", "OUTPUT_Y22", "VAC Elevator On", SignalArrayType.Double));
            _discreteSignals.Add("Y23", new ReportTag<bool>("Y23", "OUTPUT_Y23", "BCU Reset", SignalArrayType.Double));
            _discreteSignals.Add("Y24", new ReportTag<bool>("Y24", "OUTPUT_Y24", "Cooler Paddle", SignalArrayType.Double));
            _discreteSignals.Add("Y25", new ReportTag<bool>("Y25", "OUTPUT_Y25", "Ignition Module", SignalArrayType.Double));
            _discreteSignals.Add("Y30", new ReportTag<bool>("Y30", "OUTPUT_Y30", "Alarm Indicator", SignalArrayType.Double));
            _discreteSignals.Add("Y31", new ReportTag<bool>("Y31", "OUTPUT_Y31", "Purge Gate", SignalArrayType.Double));
            _discreteSignals.Add("Y32", new ReportTag<bool>("Y32", "OUTPUT_Y32", "Discharge Gate Air", SignalArrayType.Double));
            _discreteSignals.Add("Y33", new ReportTag<bool>("Y33", "OUTPUT_Y33", "Misc", SignalArrayType.Double));
            _discreteSignals.Add("Y34", new ReportTag<bool>("Y34", "OUTPUT_Y34", "End of Roast LIte", SignalArrayType.Double));
            _discreteSignals.Add("Y35", new ReportTag<bool>("Y35", "OUTPUT_Y35", "Green Drop", SignalArrayType.Double));
            _discreteSignals.Add("Y40", new ReportTag<bool>("Y40", "OUTPUT_Y40", "Cooling Fan Boost", SignalArrayType.Double));
            _discreteSignals.Add("Y41", new ReportTag<bool>("Y41", "OUTPUT_Y41", "Circ Fan Run", SignalArrayType.Double));
            _discreteSignals.Add("Y42", new ReportTag<bool>("Y42", "OUTPUT_Y42", "Cooler Fan", SignalArrayType.Double));
            _discreteSignals.Add("Y43", new ReportTag<bool>("Y43", "OUTPUT_Y43", "Elevate Green", SignalArrayType.Double));
            _discreteSignals.Add("Y44", new ReportTag<bool>("Y44", "OUTPUT_Y44", "Combustion Air Blower", SignalArrayType.Double));
            _discreteSignals.Add("Y45", new ReportTag<bool>("Y45", "OUTPUT_Y45", "Process Quench", SignalArrayType.Double));
            _discreteSignals.Add("Y46", new ReportTag<bool>("Y46", "OUTPUT_Y46", "Drum Paddle", SignalArrayType.Double));
            _discreteSignals.Add("Y47", new ReportTag<bool>("Y47", "OUTPUT_Y47", "Chaff Quench", SignalArrayType.Double));
            // S addresses are stages, and their second argument is STAGE_ followed by the address.
            // Only S1 to S4, S6, S7, S10, S30 and S35 are listed.
            _discreteSignals.Add("S1", new ReportTag<bool>("S1", "STAGE_S1", "Purge Cycle", SignalArrayType.Double));
            _discreteSignals.Add("S2", new ReportTag<bool>("S2", "STAGE_S2", "Ignition Cycle", SignalArrayType.Double));
            _discreteSignals.Add("S3", new ReportTag<bool>("S3", "STAGE_S3", "Idle Cycle", SignalArrayType.Double));
            _discreteSignals.Add("S4", new ReportTag<bool>("S4", "STAGE_S4", "Roast Cycle", SignalArrayType.Double));
            _discreteSignals.Add("S6", new ReportTag<bool>("S6", "STAGE_S6", "Idle Mode Cycle", SignalArrayType.Double));
            _discreteSignals.Add("S7", new ReportTag<bool>("S7", "STAGE_S7", "Post roast Mode", SignalArrayType.Double));
            _discreteSignals.Add("S10", new ReportTag<bool>("S10", "STAGE_S10", "Cool Down", SignalArrayType.Double));
            _discreteSignals.Add("S30", new ReportTag<bool>("S30", "STAGE_S30", "Motor Control", SignalArrayType.Double));
            _discreteSignals.Add("S35", new ReportTag<bool>("S35", "STAGE_S35", "ESTOP Control", SignalArrayType.Double));
            // All twelve C tags share the second argument "ALARMS", so that argument groups tags
            // rather than identifying one. Lookups must go by the C address key, for example
            // "C505" for the gas pressure fault.
            _discreteSignals.Add("C41", new ReportTag<bool>("C41", "ALARMS", "Bean Temp High", SignalArrayType.Double));
            _discreteSignals.Add("C42", new ReportTag<bool>("C42", "ALARMS", "Inlet Temp High", SignalArrayType.Double));
            _discreteSignals.Add("C43", new ReportTag<bool>("C43", "ALARMS", "HIGH TEMP CR", SignalArrayType.Double));
            _discreteSignals.Add("C52", new ReportTag<bool>("C52", "ALARMS", "Return Temp High", SignalArrayType.Double));
            _discreteSignals.Add("C500", new ReportTag<bool>("C500", "ALARMS", "Circ Fan Drive Stopped", SignalArrayType.Double));
            _discreteSignals.Add("C501", new ReportTag<bool>("C501", "ALARMS", "Air Pressure Low", SignalArrayType.Double));
            _discreteSignals.Add("C503", new ReportTag<bool>("C503", "ALARMS", "Combustion Air Pressure Fault", SignalArrayType.Double));
            _discreteSignals.Add("C504", new ReportTag<bool>("C504", "ALARMS", "Utility Water Pressure Low", SignalArrayType.Double));
            _discreteSignals.Add("C505", new ReportTag<bool>("C505", "ALARMS", "Gas Pressure Fault", SignalArrayType.Double));
            _discreteSignals.Add("C507", new ReportTag<bool>("C507", "ALARMS", "Discharge Door SW Fault", SignalArrayType.Double));
            _discreteSignals.Add("C511", new ReportTag<bool>("C511", "ALARMS", "Drum Drive Overload Tripped", SignalArrayType.Double));
            _discreteSignals.Add("C512", new ReportTag<bool>("C512", "ALARMS", "Purge Gate Fault", SignalArrayType.Double));

            // Real-valued tags start here. The four temperature tags V1400, V1402, V1404 and V1406
            // are the only ones given a LineColor: green, orange, red and yellow. Color.FromArgb
            // with three values yields fully opaque colors.
            _realSignals.Add("V1400", new ReportTag<double>("V1400", "BEAN_TMP", "Bean Temp", SignalArrayType.Double) { LineColor = Color.FromArgb(0, 213, 0) });
            _realSignals.Add("V1402", new ReportTag<double>("V1402", "ILET_TMP", "Inlet Air Temp", SignalArrayType.Double) { LineColor = Color.FromArgb(255, 128, 64) });
            _realSignals.Add("V1404", new ReportTag<double>("V1404", "STK_TMP", "Stack Temp", SignalArrayType.Double) { LineColor = Color.FromArgb(255, 0, 0) });
            _realSignals.Add("V1406", new ReportTag<double>("V1406", "RET_TEMP", "Return Air", SignalArrayType.Double) { LineColor = Color.Yellow });
            // V1410, V1411, V1412 and V1416 set no LineColor, so they keep whatever default
            // ReportTag gives. The keys are not evenly spaced: V1410 to V1412 are consecutive,
            // while the temperatures step by two.
            _realSignals.Add("V1410", new ReportTag<double>("V1410", "CMB_SPEED", "Comb Air Speed", SignalArrayType.Double));
            _realSignals.Add("V1411", new ReportTag<double>("V1411", "CIRC_SPEED", "Circ Air Speed", SignalArrayType.Double));
            _realSignals.Add("V1412", new ReportTag<double>("V1412", "BRN_RATE", "Burn Request Rate %", SignalArrayType.Double));
            _realSignals.Add("V1416", new ReportTag<double>("V1416", "END_POINT", "End Point Temp", SignalArrayType.Double));
            // The six meter tags use plain numeric keys from 40020 to 40030 in steps of two and
            // share the second argument "FOXMETER". As with the alarms, only the key is unique.
            // The labels carry the units, for example SCFH for the flow and °F for the
            // temperature.
            _realSignals.Add("40020", new ReportTag<double>("40020", "FOXMETER", "Elapsed Time Hours", SignalArrayType.Double));
            _realSignals.Add("40022", new ReportTag<double>("40022", "FOXMETER", "Flow SCFH", SignalArrayType.Double));
            _realSignals.Add("40024", new ReportTag<double>("40024", "FOXMETER", "NG Total 1 SCF", SignalArrayType.Double));
            _realSignals.Add("40026", new ReportTag<double>("40026", "FOXMETER", "LPG Total SCF", SignalArrayType.Double));
            _realSignals.Add("40028", new ReportTag<double>("40028", "FOXMETER", "Temperature °F", SignalArrayType.Double));
            _realSignals.Add("40030", new ReportTag<double>("40030", "FOXMETER", "Velocity nm/hr", SignalArrayType.Double));
        }

        /// <summary>
        /// Loads the 1.x layout; the file is taken once its address row is found.
        /// </summary>
        protected override bool FileTypeTestNLoad(StreamReader sr)
        {
            // LoadReport comes from the base class and is given the open reader and false. It must
            // run before the flag is read, because the result of this method comes from the field
            // LoadReport leaves behind and not from any value the call returns.
            LoadReport(sr, false);

            // The result is true or false according to the state LoadReport left in
            // _fileTypeCorrect for this reader. The caller uses this to decide whether the stream
            // was a 1.x file.
            return _fileTypeCorrect;
        }
    }
}
