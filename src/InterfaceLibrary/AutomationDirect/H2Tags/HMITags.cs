/*
 * Maps the roaster's HMI screen onto Modbus tags. Each public property holds one tag object, and
 * its Tag attribute gives a register address, a tag name and a description. The address prefix
 * matches the property type throughout: MHR for holding registers, MIR for input registers, MI for
 * discrete inputs and MC for coils. The constructor runs UpdateNames once every tag object exists.
 * SetConnection then uses reflection to find every TagElement property, wires each one to the
 * connection, and registers it with Store. Refresh does nothing until Connection has been
 * assigned, which SetConnection does, so SetConnection has to run before Refresh has any effect.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
using roaster_core.Globals;
using StringSplitOptions = System.StringSplitOptions;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;

namespace roaster_core.InterfaceLibrary.AutomationDirect.H2Tags
{
    /// <summary>
    ///     Class that represents the Human Machine Interface for the roaster using the Beijer EXIO2
    ///     PLC. This class allows access to all of the tags that the roaster needs to interact with (I/O).
    /// </summary>
    public class HMITags : MB_PLCIOBase
    {
        #region Roaster Registers Holding Registers

        /// <summary>
        ///     Used when performing roast logging to be sent to the HMI Screen
        /// </summary>
        [Tag("MHR247", "rstLog01_00", "Roast Log Entry #1 32 Chars", false)]
        public MB_StringHR RoastCommentsLine1 { get; set; } = new MB_StringHR(32);

        /// <summary>
        ///     Used when performing roast logging to be sent to the HMI Screen
        /// </summary>
        [Tag("MHR263", "rstLog02_00", "Roast Log Entry #2 32 Chars", false)]
        public MB_StringHR RoastCommentsLine2 { get; set; } = new MB_StringHR(32);

        /// <summary>
        ///     Used when performing roast logging to be sent to the HMI Screen
        /// </summary>
        [Tag("MHR279", "rstLog03_00", "Roast Log Entry #3 32 Chars", false)]
        public MB_StringHR RoastCommentsLine3 { get; set; } = new MB_StringHR(32);

        #endregion

        #region Screen Status Bits

        /// <summary>
        ///     Register for the previous screen
        /// </summary>
        [Tag("MIR362", "SCPrevious", "PREVIOUS SCREEN", false)]
        public MB_ScreenState SCPrevious { get; set; } = new MB_ScreenState();

        /// <summary>
        ///     Standard Status bit for email requests - global value that tells the PLC if the Email was successful in sending
        /// </summary>
        [Tag("MI326", "HMIEmailPass", "HMI Email Send Request Success", false)]
        public MB_InputTag HMIEmailPass { get; set; } = new MB_InputTag();

        #endregion

        #region Screen State Machine Registers

        /// <summary>
        ///     Current screen number  PLC receives this automatically
        /// </summary>
        [Tag("MIR367", "ScreenState", "Screen State Machine Variable", false)]
        public MB_ScreenState ScreenState { get; set; } = new MB_ScreenState();

        /// <summary>
        ///     Read/Write register for current screen
        ///     The C# program uses this in the VNC restart routine to ensure the screen is similar/sync'ed to the PLC still
        /// </summary>
        [Tag("MHR200", "Cur_Screen", "Beijer Current Screen Number", false)]
        public MB_ScreenStateRW Cur_Screen { get; set; } = new MB_ScreenStateRW();

        /// <summary>
        ///     Read only input register telling us during the current screen cycle which screen to call up next
        ///     The unit 2 pops these into the current screen not this anymore
        /// </summary>
        [Tag("MIR364", "NextScreen", "Beijer New Screen Register", false)]
        public MB_ScreenState NextScreen { get; set; } = new MB_ScreenState();

        /// <summary>
        ///     Resets the VNC Session from the Beijer Screen
        /// </summary>
        [Tag("MC42", "SCVNCReset", "Resets the VNC Session from the Beijer Screen", false)]
        public MB_CoilTag SCVNCReset { get; set; } = new MB_CoilTag();

        #endregion

        #region Screen Controls

        #region Analog Out Tags

        /// <summary>
        /// SCAno0 through SCAno20 map one to one, in order, onto input registers MIR341 through
        /// MIR361, so the suffix plus 341 gives the address. In Modbus, input registers can only be
        /// read by the master, so these tags carry values from the PLC side to the program and are
        /// never written from here.
        /// </summary>
        [Tag("MIR341", "SCAno0", "SCREEN ANALOG OUT 0", false)]
        public MB_InputRegisterTag SCAno0 { get; set; } = new MB_InputRegisterTag();

        /// <summary>
        /// The step of one between neighbours is what keeps the block contiguous. Reordering or
        /// renumbering an entry would make it overlap another SCAno tag.
        /// </summary>
        [Tag("MIR342", "SCAno1", "SCREEN ANALOG OUT 1", false)]
        public MB_InputRegisterTag SCAno1 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR343", "SCAno2", "SCREEN ANALOG OUT 2", false)]
        public MB_InputRegisterTag SCAno2 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR344", "SCAno3", "SCREEN ANALOG OUT 3", false)]
        public MB_InputRegisterTag SCAno3 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR345", "SCAno4", "SCREEN ANALOG OUT 4", false)]
        public MB_InputRegisterTag SCAno4 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR346", "SCAno5", "SCREEN ANALOG OUT 5", false)]
        public MB_InputRegisterTag SCAno5 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR347", "SCAno6", "SCREEN ANALOG OUT 6", false)]
        public MB_InputRegisterTag SCAno6 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR348", "SCAno7", "SCREEN ANALOG OUT 7", false)]
        public MB_InputRegisterTag SCAno7 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR349", "SCAno8", "SCREEN ANALOG OUT 8", false)]
        public MB_InputRegisterTag SCAno8 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR350", "SCAno9", "SCREEN ANALOG OUT 9", false)]
        public MB_InputRegisterTag SCAno9 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR351", "SCAno10", "SCREEN ANALOG OUT 10", false)]
        public MB_InputRegisterTag SCAno10 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR352", "SCAno11", "SCREEN ANALOG OUT 11", false)]
        public MB_InputRegisterTag SCAno11 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR353", "SCAno12", "SCREEN ANALOG OUT 12", false)]
        public MB_InputRegisterTag SCAno12 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR354", "SCAno13", "SCREEN ANALOG OUT 13", false)]
        public MB_InputRegisterTag SCAno13 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR355", "SCAno14", "SCREEN ANALOG OUT 14", false)]
        public MB_InputRegisterTag SCAno14 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR356", "SCAno15", "SCREEN ANALOG OUT 15", false)]
        public MB_InputRegisterTag SCAno15 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR357", "SCAno16", "SCREEN ANALOG OUT 16", false)]
        public MB_InputRegisterTag SCAno16 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR358", "SCAno17", "SCREEN ANALOG OUT 17", false)]
        public MB_InputRegisterTag SCAno17 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR359", "SCAno18", "SCREEN ANALOG OUT 18", false)]
        public MB_InputRegisterTag SCAno18 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR360", "SCAno19", "SCREEN ANALOG OUT 19", false)]
        public MB_InputRegisterTag SCAno19 { get; set; } = new MB_InputRegisterTag();

        /// <summary>
        /// MIR361 ends this block. MIR362 is taken by SCPrevious, so adding an SCAno21 would
        /// collide with that tag unless it is moved.
        /// </summary>
        [Tag("MIR361", "SCAno20", "SCREEN ANALOG OUT 20", false)]
        public MB_InputRegisterTag SCAno20 { get; set; } = new MB_InputRegisterTag();

        #endregion

        #region Analog in tags

        /// <summary>
        /// SCAni0 through SCAni20 occupy holding registers MHR210 through MHR230, so the address is
        /// the suffix plus 210. Holding registers can be both read and written over Modbus, unlike
        /// the input registers used for SCAno.
        /// </summary>
        [Tag("MHR210", "SCAni0", "SCREEN ANALOG IN 0", false)]
        public MB_HoldingRegisterTag SCAni0 { get; set; } = new MB_HoldingRegisterTag();

        /// <summary>
        /// The block sits above Cur_Screen at MHR200 and below the first roast log line at MHR247,
        /// which leaves room to grow up to MHR246.
        /// </summary>
        [Tag("MHR211", "SCAni1", "SCREEN ANALOG IN 1", false)]
        public MB_HoldingRegisterTag SCAni1 { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR212", "SCAni2", "SCREEN ANALOG IN 2", false)]
        public MB_HoldingRegisterTag SCAni2 { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR213", "SCAni3", "SCREEN ANALOG IN 3", false)]
        public MB_HoldingRegisterTag SCAni3 { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR214", "SCAni4", "SCREEN ANALOG IN 4", false)]
        public MB_HoldingRegisterTag SCAni4 { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR215", "SCAni5", "SCREEN ANALOG IN 5", false)]
        public MB_HoldingRegisterTag SCAni5 { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR216", "SCAni6", "SCREEN ANALOG IN 6", false)]
        public MB_HoldingRegisterTag SCAni6 { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR217", "SCAni7", "SCREEN ANALOG IN 7", false)]
        public MB_HoldingRegisterTag SCAni7 { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR218", "SCAni8", "SCREEN ANALOG IN 8", false)]
        public MB_HoldingRegisterTag SCAni8 { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR219", "SCAni9", "SCREEN ANALOG IN 9", false)]
        public MB_HoldingRegisterTag SCAni9 { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR220", "SCAni10", "SCREEN ANALOG IN 10", false)]
        public MB_HoldingRegisterTag SCAni10 { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR221", "SCAni11", "SCREEN ANALOG IN 11", false)]
        public MB_HoldingRegisterTag SCAni11 { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR222", "SCAni12", "SCREEN ANALOG IN 12", false)]
        public MB_HoldingRegisterTag SCAni12 { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR223", "SCAni13", "SCREEN ANALOG IN 13", false)]
        public MB_HoldingRegisterTag SCAni13 { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR224", "SCAni14", "SCREEN ANALOG IN 14", false)]
        public MB_HoldingRegisterTag SCAni14 { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR225", "SCAni15", "SCREEN ANALOG IN 15", false)]
        public MB_HoldingRegisterTag SCAni15 { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR226", "SCAni16", "SCREEN ANALOG IN 16", false)]
        public MB_HoldingRegisterTag SCAni16 { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR227", "SCAni17", "SCREEN ANALOG IN 17", false)]
        public MB_HoldingRegisterTag SCAni17 { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR228", "SCAni18", "SCREEN ANALOG IN 18", false)]
        public MB_HoldingRegisterTag SCAni18 { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR229", "SCAni19", "SCREEN ANALOG IN 19", false)]
        public MB_HoldingRegisterTag SCAni19 { get; set; } = new MB_HoldingRegisterTag();

        /// <summary>
        /// MHR230 is the last analog-in register. The roast log strings start at MHR247, so
        /// registers MHR231 through MHR246 are not claimed by any tag in this class.
        /// </summary>
        [Tag("MHR230", "SCAni20", "SCREEN ANALOG IN 20", false)]
        public MB_HoldingRegisterTag SCAni20 { get; set; } = new MB_HoldingRegisterTag();

        #endregion

        #region Status Bit Tags

        /// <summary>
        /// SCStatusBit0 through SCStatusBit20 map onto discrete inputs MI258 through MI278, so the
        /// address is the suffix plus 258. Discrete inputs are read-only single bits in Modbus.
        /// </summary>
        [Tag("MI258", "SCStatusBit0", "SCREEEN STATUS BIT 0", false)]
        public MB_InputTag SCStatusBit0 { get; set; } = new MB_InputTag();

        /// <summary>
        /// HMIEmailPass uses MI326, well clear of this block, so the status bits could extend as
        /// far as MI325 without overlapping it.
        /// </summary>
        [Tag("MI259", "SCStatusBit1", "SCREEEN STATUS BIT 1", false)]
        public MB_InputTag SCStatusBit1 { get; set; } = new MB_InputTag();

        [Tag("MI260", "SCStatusBit2", "SCREEEN STATUS BIT 2", false)]
        public MB_InputTag SCStatusBit2 { get; set; } = new MB_InputTag();

        [Tag("MI261", "SCStatusBit3", "SCREEEN STATUS BIT 3", false)]
        public MB_InputTag SCStatusBit3 { get; set; } = new MB_InputTag();

        [Tag("MI262", "SCStatusBit4", "SCREEEN STATUS BIT 4", false)]
        public MB_InputTag SCStatusBit4 { get; set; } = new MB_InputTag();

        [Tag("MI263", "SCStatusBit5", "SCREEEN STATUS BIT 5", false)]
        public MB_InputTag SCStatusBit5 { get; set; } = new MB_InputTag();

        [Tag("MI264", "SCStatusBit6", "SCREEEN STATUS BIT 6", false)]
        public MB_InputTag SCStatusBit6 { get; set; } = new MB_InputTag();

        [Tag("MI265", "SCStatusBit7", "SCREEEN STATUS BIT 7", false)]
        public MB_InputTag SCStatusBit7 { get; set; } = new MB_InputTag();

        [Tag("MI266", "SCStatusBit8", "SCREEEN STATUS BIT 8", false)]
        public MB_InputTag SCStatusBit8 { get; set; } = new MB_InputTag();

        [Tag("MI267", "SCStatusBit9", "SCREEEN STATUS BIT 9", false)]
        public MB_InputTag SCStatusBit9 { get; set; } = new MB_InputTag();

        [Tag("MI268", "SCStatusBit10", "SCREEEN STATUS BIT 10", false)]
        public MB_InputTag SCStatusBit10 { get; set; } = new MB_InputTag();

        [Tag("MI269", "SCStatusBit11", "SCREEEN STATUS BIT 11", false)]
        public MB_InputTag SCStatusBit11 { get; set; } = new MB_InputTag();

        [Tag("MI270", "SCStatusBit12", "SCREEEN STATUS BIT 12", false)]
        public MB_InputTag SCStatusBit12 { get; set; } = new MB_InputTag();

        [Tag("MI271", "SCStatusBit13", "SCREEEN STATUS BIT 13", false)]
        public MB_InputTag SCStatusBit13 { get; set; } = new MB_InputTag();

        [Tag("MI272", "SCStatusBit14", "SCREEEN STATUS BIT 14", false)]
        public MB_InputTag SCStatusBit14 { get; set; } = new MB_InputTag();

        [Tag("MI273", "SCStatusBit15", "SCREEEN STATUS BIT 15", false)]
        public MB_InputTag SCStatusBit15 { get; set; } = new MB_InputTag();

        [Tag("MI274", "SCStatusBit16", "SCREEEN STATUS BIT 16", false)]
        public MB_InputTag SCStatusBit16 { get; set; } = new MB_InputTag();

        [Tag("MI275", "SCStatusBit17", "SCREEEN STATUS BIT 17", false)]
        public MB_InputTag SCStatusBit17 { get; set; } = new MB_InputTag();

        [Tag("MI276", "SCStatusBit18", "SCREEEN STATUS BIT 18", false)]
        public MB_InputTag SCStatusBit18 { get; set; } = new MB_InputTag();

        [Tag("MI277", "SCStatusBit19", "SCREEEN STATUS BIT 19", false)]
        public MB_InputTag SCStatusBit19 { get; set; } = new MB_InputTag();

        /// <summary>
        /// MI278 closes the status bit block, and the entries step by exactly one address.
        /// </summary>
        [Tag("MI278", "SCStatusBit20", "SCREEEN STATUS BIT 20", false)]
        public MB_InputTag SCStatusBit20 { get; set; } = new MB_InputTag();

        #endregion

        #region Bit Inputs Tags

        /// <summary>
        /// Button tags are coils, and the coil number is the button index plus one: SCBtn0 is MC1
        /// and SCBtn40 is MC41. The offset must be kept when adding or renumbering buttons.
        /// </summary>
        [Tag("MC1", "SCBtn0", "SCREEN BUTTON 0", false)]
        public MB_CoilTag SCBtn0 { get; set; } = new MB_CoilTag();

        /// <summary>
        /// Coils are single read/write bits in Modbus, so the program can set or clear these as
        /// well as read them.
        /// </summary>
        [Tag("MC2", "SCBtn1", "SCREEN BUTTON 1", false)]
        public MB_CoilTag SCBtn1 { get; set; } = new MB_CoilTag();

        [Tag("MC3", "SCBtn2", "SCREEN BUTTON 2", false)]
        public MB_CoilTag SCBtn2 { get; set; } = new MB_CoilTag();

        [Tag("MC4", "SCBtn3", "SCREEN BUTTON 3", false)]
        public MB_CoilTag SCBtn3 { get; set; } = new MB_CoilTag();

        [Tag("MC5", "SCBtn4", "SCREEN BUTTON 4", false)]
        public MB_CoilTag SCBtn4 { get; set; } = new MB_CoilTag();

        [Tag("MC6", "SCBtn5", "SCREEN BUTTON 5", false)]
        public MB_CoilTag SCBtn5 { get; set; } = new MB_CoilTag();

        [Tag("MC7", "SCBtn6", "SCREEN BUTTON 6", false)]
        public MB_CoilTag SCBtn6 { get; set; } = new MB_CoilTag();

        [Tag("MC8", "SCBtn7", "SCREEN BUTTON 7", false)]
        public MB_CoilTag SCBtn7 { get; set; } = new MB_CoilTag();

        [Tag("MC9", "SCBtn8", "SCREEN BUTTON 8", false)]
        public MB_CoilTag SCBtn8 { get; set; } = new MB_CoilTag();

        [Tag("MC10", "SCBtn9", "SCREEN BUTTON 9", false)]
        public MB_CoilTag SCBtn9 { get; set; } = new MB_CoilTag();

        [Tag("MC11", "SCBtn10", "SCREEN BUTTON 10", false)]
        public MB_CoilTag SCBtn10 { get; set; } = new MB_CoilTag();

        [Tag("MC12", "SCBtn11", "SCREEN BUTTON 11", false)]
        public MB_CoilTag SCBtn11 { get; set; } = new MB_CoilTag();

        [Tag("MC13", "SCBtn12", "SCREEN BUTTON 12", false)]
        public MB_CoilTag SCBtn12 { get; set; } = new MB_CoilTag();

        [Tag("MC14", "SCBtn13", "SCREEN BUTTON 13", false)]
        public MB_CoilTag SCBtn13 { get; set; } = new MB_CoilTag();

        [Tag("MC15", "SCBtn14", "SCREEN BUTTON 14", false)]
        public MB_CoilTag SCBtn14 { get; set; } = new MB_CoilTag();

        [Tag("MC16", "SCBtn15", "SCREEN BUTTON 15", false)]
        public MB_CoilTag SCBtn15 { get; set; } = new MB_CoilTag();

        [Tag("MC17", "SCBtn16", "SCREEN BUTTON 16", false)]
        public MB_CoilTag SCBtn16 { get; set; } = new MB_CoilTag();

        [Tag("MC18", "SCBtn17", "SCREEN BUTTON 17", false)]
        public MB_CoilTag SCBtn17 { get; set; } = new MB_CoilTag();

        [Tag("MC19", "SCBtn18", "SCREEN BUTTON 18", false)]
        public MB_CoilTag SCBtn18 { get; set; } = new MB_CoilTag();

        [Tag("MC20", "SCBtn19", "SCREEN BUTTON 19", false)]
        public MB_CoilTag SCBtn19 { get; set; } = new MB_CoilTag();

        /// <summary>
        /// SCBtn20 on MC21 sits in the middle of the 41-button range, consistent with the
        /// index-plus-one rule.
        /// </summary>
        [Tag("MC21", "SCBtn20", "SCREEN BUTTON 20", false)]
        public MB_CoilTag SCBtn20 { get; set; } = new MB_CoilTag();

        [Tag("MC22", "SCBtn21", "SCREEN BUTTON 21", false)]
        public MB_CoilTag SCBtn21 { get; set; } = new MB_CoilTag();

        [Tag("MC23", "SCBtn22", "SCREEN BUTTON 22", false)]
        public MB_CoilTag SCBtn22 { get; set; } = new MB_CoilTag();

        [Tag("MC24", "SCBtn23", "SCREEN BUTTON 23", false)]
        public MB_CoilTag SCBtn23 { get; set; } = new MB_CoilTag();

        [Tag("MC25", "SCBtn24", "SCREEN BUTTON 24", false)]
        public MB_CoilTag SCBtn24 { get; set; } = new MB_CoilTag();

        [Tag("MC26", "SCBtn25", "SCREEN BUTTON 25", false)]
        public MB_CoilTag SCBtn25 { get; set; } = new MB_CoilTag();

        [Tag("MC27", "SCBtn26", "SCREEN BUTTON 26", false)]
        public MB_CoilTag SCBtn26 { get; set; } = new MB_CoilTag();

        [Tag("MC28", "SCBtn27", "SCREEN BUTTON 27", false)]
        public MB_CoilTag SCBtn27 { get; set; } = new MB_CoilTag();

        [Tag("MC29", "SCBtn28", "SCREEN BUTTON 28", false)]
        public MB_CoilTag SCBtn28 { get; set; } = new MB_CoilTag();

        [Tag("MC30", "SCBtn29", "SCREEN BUTTON 29", false)]
        public MB_CoilTag SCBtn29 { get; set; } = new MB_CoilTag();

        [Tag("MC31", "SCBtn30", "SCREEN BUTTON 30", false)]
        public MB_CoilTag SCBtn30 { get; set; } = new MB_CoilTag();

        [Tag("MC32", "SCBtn31", "SCREEN BUTTON 31", false)]
        public MB_CoilTag SCBtn31 { get; set; } = new MB_CoilTag();

        [Tag("MC33", "SCBtn32", "SCREEN BUTTON 32", false)]
        public MB_CoilTag SCBtn32 { get; set; } = new MB_CoilTag();

        [Tag("MC34", "SCBtn33", "SCREEN BUTTON 33", false)]
        public MB_CoilTag SCBtn33 { get; set; } = new MB_CoilTag();

        [Tag("MC35", "SCBtn34", "SCREEN BUTTON 34", false)]
        public MB_CoilTag SCBtn34 { get; set; } = new MB_CoilTag();

        [Tag("MC36", "SCBtn35", "SCREEN BUTTON 35", false)]
        public MB_CoilTag SCBtn35 { get; set; } = new MB_CoilTag();

        [Tag("MC37", "SCBtn36", "SCREEN BUTTON 36", false)]
        public MB_CoilTag SCBtn36 { get; set; } = new MB_CoilTag();

        [Tag("MC38", "SCBtn37", "SCREEN BUTTON 37", false)]
        public MB_CoilTag SCBtn37 { get; set; } = new MB_CoilTag();

        [Tag("MC39", "SCBtn38", "SCREEN BUTTON 38", false)]
        public MB_CoilTag SCBtn38 { get; set; } = new MB_CoilTag();

        [Tag("MC40", "SCBtn39", "SCREEN BUTTON 39", false)]
        public MB_CoilTag SCBtn39 { get; set; } = new MB_CoilTag();

        /// <summary>
        /// SCBtn40 takes MC41. The next coil, MC42, is SCVNCReset, so a forty-second button would
        /// need that tag moved first.
        /// </summary>
        [Tag("MC41", "SCBtn40", "SCREEN BUTTON 40", false)]
        public MB_CoilTag SCBtn40 { get; set; } = new MB_CoilTag();

        #endregion

        #endregion

        #region Constructor Method

        /// <summary>
        /// Property initializers run before the constructor body, so every tag object above already
        /// exists when UpdateNames is called from the base class. UpdateNames runs exactly once per
        /// instance, at construction.
        /// </summary>
        public HMITags() : base() => this.UpdateNames();

        #endregion

        #region Public Methods

        /// <summary>
        /// Refreshes nothing directly. The work is handed to Store, so whatever Store covers is
        /// what gets refreshed.
        /// </summary>
        public override void Refresh()
        {
            // With no connection assigned, Refresh returns without doing anything and raises no
            // error. This is the state of a new instance before SetConnection runs.
            if (Connection != null)
            {
                // The separate null check on Store lets a connected instance whose Store is absent
                // skip refreshing without throwing.
                if (Store != null)
                    Store.Refresh();
            }
        }

        /// <summary>
        /// Wires every tag in this class to newConnection and hands them all to Store. It returns
        /// the same tag instances it collected, so callers and Store share one set of objects.
        /// </summary>
        public override List<TagElement> SetConnection(MB_Connection newConnection)
        {
            // Connection is assigned first. That assignment is what later lets Refresh pass its
            // first guard.
            Connection = newConnection as MB_Connection;
            // Store receives the connection before any tag is added to it, so elements added below
            // join a store that already knows its connection.
            Store.SetConnection(newConnection);
            // GetType() returns the runtime type, so public properties declared on MB_PLCIOBase or
            // on any subclass are scanned too. Properties that do not hold a TagElement are
            // filtered out below.
            var Props = GetType().GetProperties();
            // A new list is built on every call, so a returned list does not change when
            // SetConnection is called again.
            List<TagElement> FinalList = new List<TagElement>();
            foreach (PropertyInfo item in Props)
            {
                // Reads the tag object currently held by the property. Unless a setter has
                // replaced it, that is the instance created by the property initializer.
                var obj = item.GetValue(this);
                // The runtime type is captured here and passed on, so the overload below sees the
                // concrete tag class, for example MB_CoilTag, rather than TagElement.
                var objtype = obj.GetType();
                // Only TagElement instances are connected and collected. A property whose type
                // does not derive from TagElement is skipped here and never reaches Store.
                if (obj is TagElement)
                {
                    // Calls the three-argument SetConnection overload, which is not declared in
                    // this class. It gets the connection, the tag and its concrete type, one tag
                    // at a time.
                    SetConnection(newConnection, obj, objtype);

                    // Tags are added in the order reflection returns the properties. Reflection
                    // does not promise declaration order, so callers should not rely on a tag's
                    // position in the list.
                    FinalList.Add(obj as TagElement);
                }
            }

            // Tags are registered with Store only after every one of them has been given the
            // connection. Whether a second SetConnection call adds duplicate entries depends on
            // how Store.AddElement handles a tag it already holds.
            FinalList.ForEach(tag => { Store.AddElement(tag); });

            // The returned list holds the same objects that were just added to Store, so changes
            // made through either one are visible in the other.
            return FinalList;

        }

        #endregion
    }
}
