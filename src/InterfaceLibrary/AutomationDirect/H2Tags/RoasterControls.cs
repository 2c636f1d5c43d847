/*
 * Maps the roaster's HMI signals (push buttons, their disable indicators, operator setpoints,
 * timers, live roast readings, mode flags and product strings) onto Modbus tag objects, each
 * property carrying a Tag attribute with an address string, a short name and a description. Every
 * tag object is created by its property initializer, so the instance is fully populated before the
 * constructor body runs. A caller must run SetConnection before Refresh does anything.
 * SetConnection stores the connection, hands it to Store, gives it to every tag property found by
 * reflection and registers those tags in Store. Refresh then delegates to Store.Refresh for the
 * tags registered here.
 */
using System.Collections.Generic;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;
using roaster_core.Globals;

namespace roaster_core.InterfaceLibrary.AutomationDirect.H2Tags
{
    /// <summary>
    /// Holds no logic beyond wiring. The tag properties are discovered by reflection in
    /// SetConnection, so adding a property whose value is a TagElement is enough to have it
    /// connected and registered; no list needs editing.
    /// </summary>
    public class RoasterControls : MB_PLCIOBase
    {
        /// <summary>
        /// The tag type follows the kind of address: coil tags for the HMI buttons, input tags for
        /// status bits, holding-register tags for operator-writable values and input-register tags
        /// for PLC readings.
        /// </summary>
        [Tag("MC45","SCBurnerOn","Burner Turn On (Start Ignition from the HMI)",false)]
        public MB_CoilTag BurnerOn { get; set; } = new();

        /// <summary>
        /// Per the description the raw register is degrees F times ten, so a raw 4250 stands for an
        /// end-of-roast temperature of 425.0 °F.
        /// </summary>
        [Tag("MHR233", "EORTemp", "End of Roast Temperature Deg F x 10",false)]
        public MB_TemperatureTagHR EORTemperature { get; set; } = new();

        [Tag("MC53", "HMICircFanTgl", "Circulation Fan Push On Push Off",false)]
        public MB_CoilTag CircFan { get; set; } = new();

        /// <summary>
        /// Most operator coils have a companion input tag reporting that the button is disabled.
        /// Mixer, CoolerFan, Destoner and ProcessQuench have no such companion declared here.
        /// </summary>
        [Tag("MI286", "CFDisable", "Circ Fan Button Disable",false)]
        public MB_InputTag CircFanDisabled { get; set; } = new();

        [Tag("MC46", "HMIDrumDrvTgl", "Drum Drive Push On Push Off",false)]
        public MB_CoilTag Drum { get; set; } = new();

        [Tag("MI287", "DRMDisable", "Drum Drive Disable Button",false)]
        public MB_InputTag DrumDisabled { get; set; } = new();

        [Tag("MC47", "HMILiftGrnTgl", "AH Lift Green Push On Push Off",false)]
        public MB_CoilTag LiftGreen { get; set; } = new();

        [Tag("MI290", "AHLiftDisable", "Lift Green Disable Button",false)]
        public MB_InputTag LiftGreenDisable { get; set; } = new();

        [Tag("MC48", "HMIDrpGrnTgl", "AH Drop Green Push Btn",false)]
        public MB_CoilTag DropGreen { get; set; } = new();

        [Tag("MI289", "DropGrnDisable", "Drop Green Disable Button",false)]
        public MB_InputTag DropGreenDisable { get; set; } = new();
        
        [Tag("MC49", "HMIDoorOpenPH", "AD Push Hold to Open, Push to Close",false)]
        public MB_CoilTag DoorOpenPH { get; set; } = new();

        [Tag("MI291", "ADBtnDisable", "Auto Door Disable Button",false)]
        public MB_InputTag DoorOpenPHDisable { get; set; } = new();

        [Tag("MC50", "HMIMixerTgl", "Mixer Push to On Push to Off",false)]
        public MB_CoilTag Mixer { get; set; } = new();

        [Tag("MC51", "HMICoolerfntgl", "Cooler Fan Push to On Push to Off",false)]
        public MB_CoilTag CoolerFan { get; set; } = new();

        [Tag("MC52", "HMIDestoner", "Destoner Push to On Push to Off",false)]
        public MB_CoilTag Destoner { get; set; } = new();
        
        [Tag("MC54", "HMIChfQncMom", "Chaff Quench Momentary On/Off",false)]
        public MB_CoilTag ChaffQuench { get; set; } = new();

        [Tag("MI295", "ChafAMLock", "Chaff Auto Mode Manual Lockout",false)]
        public MB_InputTag ChaffQuencDisable { get; set; } = new();

        [Tag("MC55", "HMIPrcQncMom", "Process Quench Momentary On/Off",false)]
        public MB_CoilTag ProcessQuench { get; set; } = new();
        
        [Tag("MC56", "HMIManACoolMom", "Manual Air Cool Button Mom On/Off",false)]
        public MB_CoilTag AirCoolMom { get; set; } = new();

        [Tag("MC57", "HMIAAirCoolTgl", "Auto Air Cool Push to On Push to Off",false)]
        public MB_CoilTag AirCoolTgl { get; set; } = new();

        [Tag("MC58", "HMIIncBnrMom", "Increment Burner Percentage",false)]
        public MB_CoilTag IncrementBurner { get; set; } = new();

        [Tag("MC59", "HMIDecBnrMom", "Decrement Burner Percentage",false)]
        public MB_CoilTag DecrementBurner { get; set; } = new();

        /// <summary>
        /// Its description gives a 20-100 range; nothing in this class checks a value before it
        /// reaches the register.
        /// </summary>
        [Tag("MHR232", "CABUserPcnt", "HMI User Combustion Air Blower Pcnt (20-100)",false)]
        public MB_HoldingRegisterTag BurnerPower { get; set; } = new();

        [Tag("MHR234", "HMIIBS", "Initial Operator Burner Setting 20-100 %",false)]
        public MB_HoldingRegisterTag IBS { get; set; } = new();

        /// <summary>
        /// Same times-ten scaling as EORTemperature: a charge temperature of 400.0 °F is written as
        /// 4000.
        /// </summary>
        [Tag("MHR235", "ChrgTempDegF", "Operator Charge Temperature Deg F x 10",false)]
        public MB_TemperatureTagHR ChargeTemp { get; set; } = new();

        /// <summary>
        /// Also scaled by ten per its description, so a 15 lb batch is held as 150.
        /// </summary>
        [Tag("MHR236", "BatchSizeLbs", "Operator Batch Size lbs x 10",false)]
        public MB_HoldingRegisterTag BatchSize { get; set; } = new();

        /// <summary>
        /// The 24 passed to the constructor matches the 24-character length in the description;
        /// ProdDownLoad below is sized the same.
        /// </summary>
        [Tag("MIR800", "CurProduct", "Current Running Product",false)]
        public MB_StringIR CurProduct { get; set; } = new(24, false);

        [Tag("MHR1476", "ProdDownLoad", "Product Write String (24 Characters) RW",false)]
        public MB_StringHR ProdDownLoad { get; set; } = new(24, false);

        [Tag("MIR368", "DropTimeLeft", "Green Drop Timer Accumulator - Time Left to Drop Close in Seconds",false)]
        public MB_InputRegisterTag DropTimeLeft { get; set; } = new();

        [Tag("MIR369", "DoorTimeLeft", "Discharge Door Timer Accumulator - Time Left to Door Close in Seconds",false)]
        public MB_InputRegisterTag DoorTimeLeft { get; set; } = new();

        [Tag("MIR370", "CoolTimeLeft", "Auto Cooling Time Count Down Accumulator - Time Before End of Cooling - in Seconds",false)]
        public MB_InputRegisterTag CoolTimeLeft { get; set; } = new();

        /// <summary>
        /// Minutes and seconds portions are split out for display, while ROAST_TIME carries the
        /// running total; by the descriptions a total of 754 pairs with 12 minutes and 34 seconds.
        /// </summary>
        [Tag("MIR371", "RSTTME_SEC", "Current Roast Time Seconds Portion for Display",false)]
        public MB_InputRegisterTag RSTTME_SEC { get; set; } = new();

        [Tag("MIR372", "RSTTME_MIN", "Current Roast Time Minutes Portion for Display",false)]
        public MB_InputRegisterTag RSTTME_MIN { get; set; } = new();

        [Tag("MIR373", "ROAST_TIME", "Current Roast Time Running Seconds for Recording",false)]
        public MB_InputRegisterTag ROAST_TIME { get; set; } = new();

        [Tag("MIR374", "LRSTIME_SEC", "Last Roast Time Seconds Portion for Display",false)]
        public MB_InputRegisterTag LRSTIME_SEC { get; set; } = new();

        [Tag("MIR375", "LRSTIME_MIN", "Last Roast Time Minutes Portion for Display",false)]
        public MB_InputRegisterTag LRSTIME_MIN { get; set; } = new();

        [Tag("MIR376", "LIVEBASELINE", "Roasting Baseline Temperature (Deg F x 10)",false)]
        public MB_InputRegisterTag LIVEBASELINE { get; set; } = new();

        [Tag("MIR377", "LIVEDIFFERENCE", "Roasting Delta Temperature (Deg F Delta x 10)",false)]
        public MB_InputRegisterTag LIVEDIFFERENCE { get; set; } = new();

        /// <summary>
        /// Declared with a signed-short type instead of MB_InputRegisterTag like its neighbours; a
        /// rate of rise can drop below zero while the other readings here are not expected to.
        /// </summary>
        [Tag("MIR378", "LIVEBEANROC", "Beans RoR Live on screen (Deg F x 10 / min)",false)]
        public LSRModbusSignedShort LIVEBEANROC { get; set; } = new();

        [Tag("MIR379", "LIVEBEANSYNC", "Synced Bean Temp Reading (Deg F x 10 / min)",false)]
        public MB_InputRegisterTag LIVEBEANSYNC { get; set; } = new();

        [Tag("MIR380", "RemRSTTME_SEC", "EOR Remaining Roast Time Seconds Portion for Display",false)]
        public MB_InputRegisterTag RemRSTTME_SEC { get; set; } = new();

        [Tag("MIR381", "RemRSTTME_MIN", "EOR Remaining Roast Time Minutes Portion for Display",false)]
        public MB_InputRegisterTag RemRSTTME_MIN { get; set; } = new();

        [Tag("MI285","RoastModeHMI", "Roast Mode Indicator for the HMI",false)]
        public MB_InputTag RoastModeHMI { get; set; } = new();

        [Tag("MI292", "DrpGreenAMode", "Drop Green Auto Mode",false)]
        public MB_InputTag DrpGreenAMode { get; set; } = new();

        [Tag("MI293", "ADAutoMode", "Auto Door Auto Mode",false)]
        public MB_InputTag ADAutoMode { get; set; } = new();

        [Tag("MI294", "CoolAutoMode", "Cooing System Auto Mode",false)]
        public MB_InputTag CoolAutoMode { get; set; } = new();

        /// <summary>
        /// The three roast-mode bits are only read here; the exclusivity named in their
        /// descriptions is not checked anywhere in this class.
        /// </summary>
        [Tag("MI296", "manualRoastOn","Manual Roast Mode Set Mutually Exclusive to Burner and Profile",false)]
        public MB_InputTag manualRoastOn { get; set; } = new();

        [Tag("MI297", "burnerRoastOn", "Burner Recipe Mode Set Mutually Exclusive to Manual and Profile",false)]
        public MB_InputTag burnerRoastOn { get; set; } = new();

        [Tag("MI298", "profleRoastOn", "Profile Recipe Mode Set Mutually Exclusive to Manual and Burner", false)]
        public MB_InputTag profleRoastOn { get; set; } = new();

        [Tag("MC60", "HMIRcp2Man", "HMI Recipe to Manual Mode", false)]
        public MB_CoilTag HMIRcp2Man { get; set; } = new();

        [Tag("MI301","OpBNRControl", "Inhibit Operator Burner Control", false)]
        public MB_InputTag OpBNRControl { get; set; } = new();

        [Tag("MI302", "DiffIsNeg", "Difference is Negative Screen Indicator", false)]
        public MB_InputTag DiffIsNeg { get; set; } = new();

        [Tag("MI303", "ShowDiffIsNeg", "Turn off Diff Setting", false)]
        public MB_InputTag ShowDiffIsNeg { get; set; } = new();

        [Tag("MI304", "ShowETAEOR", "Show Time Remaining", false)]
        public MB_InputTag ShowETAEOR { get; set; } = new();

        [Tag("MI305", "AirCoolIsOnInd","Air Cool Mode On", false)]
        public MB_InputTag AirCoolIsOnInd { get; set; } = new();

        [Tag("MI306", "AirCoolLockOut", "Air Cool Lock Out Indicator", false)]
        public MB_InputTag AirCoolLockOut { get; set; } = new();

        [Tag("MI307", "AutoCoolAutoMd", "Air Cool Lock Manual v Auto Indicator", false)]
        public MB_InputTag AutoCoolAutoMd { get; set; } = new();

        [Tag("MC61", "ACManBtn","Air Cool Manual Operation", false)]
        public MB_CoilTag ACManBtn { get; set; } = new();

        [Tag("MC62", "HMIACCBtn", "Auto Air Cool Button Push On Push Off", false)]
        public MB_CoilTag HMIACCBtn { get; set; } = new();

        [Tag("MC63", "HMIPstRIlock", "HMI Poast Roast Interlock", false)]
        public MB_CoilTag HMIPstRIlock { get; set; } = new();

        /// <summary>
        /// Per its description an event is marked by the off-to-on transition, so the coil has to
        /// be off before it is set on again to mark a second event.
        /// </summary>
        [Tag("MC67","HMIAnnoMark", "HMI System Annotation Marker - Off to On marks eventS", false)]
        public MB_CoilTag HMIAnnoMark { get; set; } = new();

        [Tag("MC68", "HMIARSent", " HMI System Alarm Report Sent Successful", false)]
        public MB_CoilTag HMIARSent { get; set; } = new();

        [Tag("MC69","HMIASSent", "HMI System Alarm Screen Sent Successful", false)]
        public MB_CoilTag HMIASSent { get; set; } = new();

        [Tag("MC70", "HMITESent", "HMI System Test Email Sent Successful", false)]
        public MB_CoilTag HMITESent { get; set; } = new();

        [Tag("MC71", "HMIBlankRecipe", "HMI Blank the load save recipe", false)]
        public MB_CoilTag HMIBlankRecipe { get; set; } = new();

        [Tag("MC72", "HMIAGAMOvRde", "HMI Autogate Auto Mode Override Disable", false)]
        public MB_CoilTag HMIAGAMOvRde { get; set; } = new();

        [Tag("MC73", "HMICSIAlwsOn", "HMI CSI Always On - Setting (Maximum Production)", false)]
        public MB_CoilTag HMICSIAlwsOn { get; set; } = new();

        [Tag("MC74", "HMIAGDSAMIhb", "HMI Autogate and Destoner Auto Mode Inhibit", false)]
        public MB_CoilTag HMIAGDSAMIhb { get; set; } = new();

        [Tag("MC75", "HMISummertime", "Daylight Savings Time (True = Summertime", false)]
        public MB_CoilTag HMISummertime { get; set; } = new();

        /// <summary>
        /// Starting a roast is tied to a transition of this coil, not its steady level, so writing
        /// the same value twice does not start a second roast.
        /// </summary>
        [Tag("MC76", "APIRoastStrtTC", "Starts a roast on a transition from on to off.", false)]
        public MB_CoilTag APIRoastStrtTC { get; set; } = new();

        [Tag("MC77","APIRoastStpTC", "Stops a TC based roast", false)]
        public MB_CoilTag APIRoastStpTC { get; set; } = new();

        [Tag("MC78", "HMICapNEdit", "When toggled the screen will capture the current recipe and then jump to the edit recipe ", false)]
        public MB_CoilTag HMICapNEdit { get; set; } = new();

        [Tag("MC79", "HMIAOpcStarted", "This bit signals that the OPC system started this roast.", false)]
        public MB_CoilTag HMIAOpcStarted { get; set; } = new();

        [Tag("MC80", "HMIManStrt", "This will allow the HMI to load a recipe manually.", false)]
        public MB_CoilTag HMIManStrt { get; set; } = new();

        [Tag("MI380", "AAirCoolIndi", "Auto Air Cool On Indicator for HMI Screen", false)]
        public MB_InputTag AAirCoolIndi { get; set; } = new();

        [Tag("MI312", "CoolDownMode", "Cool Down Mode Indication", false)]
        public MB_InputTag CoolDownMode { get; set; } = new();

        [Tag("MI313", "CooldownOK", "Cool Down Visible", false)]
        public MB_InputTag CooldownOK { get; set; } = new();

        [Tag("MI314", "BurnerRqOn", "Burner Request is ON", false)]
        public MB_InputTag BurnerRqOn { get; set; } = new();

        [Tag("MI315", "WarmIsOn", "Warm up Cycle is On (Indicator)", false)]
        public MB_InputTag WarmIsOn { get; set; } = new();



        /// <summary>
        /// Property initializers run before this body, so UpdateNames sees every tag instance
        /// already created.
        /// </summary>
        public RoasterControls()
        {
            this.UpdateNames();
        }

        /// <summary>
        /// Does nothing until SetConnection has set Connection. Store is also null-checked, so an
        /// unconnected instance can be refreshed without effect.
        /// </summary>
        public override void Refresh()
        {
            if (Connection != null)
            {
                Store?.Refresh();
            }
        }

        /// <summary>
        /// Connects this tag group and returns every TagElement property value. The same list is
        /// also registered in Store.
        /// </summary>
        public override List<TagElement> SetConnection(LSRModbus.Connections.MB_Connection newConnection)
        {
            // Connection is set first so that Refresh's guard passes once wiring has begun.
            Connection = newConnection;
            // Store is dereferenced without a null check here, unlike in Refresh, so it must
            // already exist when this method is called.
            Store.SetConnection(newConnection);

            // Type.GetProperties returns public properties, inherited ones included, in no
            // guaranteed order, so nothing here or downstream should rely on the order of
            // allItems.
            var listOfProps = this.GetType().GetProperties();
            var allItems = new List<TagElement>();
            
            foreach(var prop in listOfProps)
            {
               // Every public property must be non-null, because GetType is called on its value
               // before the type test. The tag properties meet this through their initializers.
               var item =  prop.GetValue(this);
                // The runtime type, not the declared property type, is passed on, so the overload
                // sees the concrete tag class.
                var type = item.GetType();

                //- only tag elements get our connection assigned
                if (item is TagElement tagElement)
                {
                    // Calls the three-argument SetConnection overload to give the connection to
                    // this one tag.
                    SetConnection(newConnection, item, type);
                    // we update this here so we can do compacted data store updates by adding to the tag element store correctly
                    allItems.Add(tagElement);
                }
            }

            // Tags are added to Store only after every tag has its connection, in a separate pass
            // over the collected list.
            allItems.ForEach(tag =>
            {
                Store.AddElement(tag);
            });

            // The returned list holds the same tag objects that were registered in Store, not
            // copies, so a caller sees changes made through either.
            return allItems;
        }
    }
}
