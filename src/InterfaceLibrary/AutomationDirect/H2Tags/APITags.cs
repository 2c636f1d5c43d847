/*
 * Exposes a fixed set of Modbus tags as public properties of one MB_PLCIOBase subclass: holding
 * registers, input registers, discrete inputs and coils. Each property carries a Tag attribute
 * with an address string, a name and a description. Property initializers create every tag object
 * before the constructor calls UpdateNames for this type. Refresh does nothing until SetConnection
 * has run. SetConnection records the connection, hands it to Store, and walks the public
 * properties by reflection, connecting each TagElement it finds and registering it with Store.
 */
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace roaster_core.InterfaceLibrary.AutomationDirect.H2Tags
{
    /// <summary>
    /// this are the API to PLC so a HMI/AILocal Program can see all the register
    /// values without an expensive custom socket and server layer
    /// </summary>
    public class APITags : MB_PLCIOBase
    {

        /// <summary>
        /// Holding-register tags follow at consecutive addresses from MHR783 to MHR798, one
        /// register each; the descriptions give the expected content, such as on/off flags and mode
        /// numbers.
        /// </summary>
        [Tag("MHR783", "APIRoasting", "Roasting On/Off")]
        public MB_HoldingRegisterTag APIRoasting { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR784", "APIRoastTime", "Roast Time Seconds")]
        public MB_HoldingRegisterTag APIRoastTime { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR785", "APIEORTemp", "End Point Temperature")]
        public MB_HoldingRegisterTag APIEORTemp { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR786", "APIBnrPcnt", "Burner %")]
        public MB_HoldingRegisterTag APIBnrPcnt { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR787", "APIBeanTemp", "Bean Temp")]
        public MB_HoldingRegisterTag APIBeanTemp { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR788", "APIBeanROR", "Bean Temp ROR")]
        public MB_HoldingRegisterTag APIBeanROR { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR789", "APIInlet", "Inlet Air Temp")]
        public MB_HoldingRegisterTag APIInlet { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR790", "APIRetAir", "Return Air Temp")]
        public MB_HoldingRegisterTag APIRetAir { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR791", "APIStackTemp", "Stack Temp")]
        public MB_HoldingRegisterTag APIStackTemp { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR792", "APICurveTemp", "Curve Temp (Baseline or Profile)")]
        public MB_HoldingRegisterTag APICurveTemp { get; set; } = new MB_HoldingRegisterTag();

        /// <summary>
        /// MHR793 is declared, connected and stored like its neighbours even though its description
        /// marks it as reserved.
        /// </summary>
        [Tag("MHR793", "APIReserved", "Reserved")]
        public MB_HoldingRegisterTag APIReserved { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR794", "APIRoastMode", "Roast Mode (1,2,3)")]
        public MB_HoldingRegisterTag APIRoastMode { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR795", "APIDegCOnOff", "Deg C Units (On/Off)")]
        public MB_HoldingRegisterTag APIDegCOnOff { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR796", "APIColorChange", "Color Change (On/Off)")]
        public MB_HoldingRegisterTag APIColorChange { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR797", "API1stCrack", "1st Crack On/Off (On/Off)")]
        public MB_HoldingRegisterTag API1stCrack { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR798", "API2ndCrack", "2st Crack On/Off (On/Off)")]
        public MB_HoldingRegisterTag API2ndCrack { get; set; } = new MB_HoldingRegisterTag();

        /// <summary>
        /// The 20 given to MB_StringHR matches the 20-character length in the description, and the
        /// next tag's address, MHR809, is ten higher than this one.
        /// </summary>
        [Tag("MHR799", "APIRoastID", "Roast Batch ID (YYYYMMDDIDIDIDID####) - 20 Chars")]
        public MB_StringHR APIRoastID { get; set; } = new MB_StringHR(20);

        /// <summary>
        /// Length 32 matches the 32-character description; the tags after this one switch to
        /// input-register addresses starting at MIR813.
        /// </summary>
        [Tag("MHR809", "APIRecipeName", "Recipe Name - 32 Chars")]
        public MB_StringHR APIRecipeName { get; set; } = new MB_StringHR(32);

        /// <summary>
        /// Per the description the raw register holds tenths of a degree Fahrenheit, so a raw 4125
        /// stands for 412.5 °F.
        /// </summary>
        [Tag("MIR813", "EmCT", "Email Bean Drop Temperature - Deg F x 10")]
        public MB_TemperatureTagIR EmCT { get; set; } = new MB_TemperatureTagIR();

        [Tag("MIR814", "EmEOR", "Email EOR Temperature - Deg F x 10")]
        public MB_TemperatureTagIR EmEOR { get; set; } = new MB_TemperatureTagIR();

        /// <summary>
        /// Roast time is split over two registers: 12 here and 30 in EmRstTimeSec together mean 12
        /// min 30 s, or 750 s in total.
        /// </summary>
        [Tag("MIR815", "EmRstTimeMin", "Email Roast Time - Minutes")]
        public MB_InputRegisterTag EmRstTimeMin { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR816", "EmRstTimeSec", "Email Roast Time - Seconds")]
        public MB_InputRegisterTag EmRstTimeSec { get; set; } = new MB_InputRegisterTag();

        /// <summary>
        /// Described in tenths of a degree like EmCT and EmEOR, but declared as a plain
        /// MB_InputRegisterTag rather than MB_TemperatureTagIR.
        /// </summary>
        [Tag("MIR817", "EmACDb4EOR", "Email Air Cool Deg before EOR - Deg F x 10")]
        public MB_InputRegisterTag EmACDb4EOR { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR818", "EmACDur", "Email Air Cool Time Duration in Seconds")]
        public MB_InputRegisterTag EmACDur { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR819", "EmACEnab", "Email Air Cool Enabled (1=Enabled, 0 = Not Enabled)")]
        public MB_InputRegisterTag EmACEnab { get; set; } = new MB_InputRegisterTag();

        /// <summary>
        /// Mode codes 1 to 3 per the description, the same set named for APIRoastMode.
        /// </summary>
        [Tag("MIR820", "EmRstMode", "Email Roaster Mode ( Manual 1, Burner 2, Profile 3)")]
        public MB_InputRegisterTag EmRstMode { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR821", "EmIBS", "Email IBS in 20-100%")]
        public MB_InputRegisterTag EmIBS { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR822", "EmBtchSize", "Email Batch Size in Lbs")]
        public MB_InputRegisterTag EmBtchSize { get; set; } = new MB_InputRegisterTag();

        /// <summary>
        /// Event time and event type sit in three separate registers; here and in the minute/second
        /// pairs below, seconds sit at the lower address.
        /// </summary>
        [Tag("MIR823", "HMIEvtTSec", "HMI Event Time Capture Seconds")]
        public MB_InputRegisterTag HMIEvtTSec { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR824", "HMIEvtTMin", "HMI Event Time Capture Minutes")]
        public MB_InputRegisterTag HMIEvtTMin { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR825", "HMIEvntType", "HMI Event Type Value")]
        public MB_InputRegisterTag HMIEvntType { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR826", "EmTapPtSec", "Email TAP Point (Seconds)")]
        public MB_InputRegisterTag EmTapPtSec { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR827", "EmTapPtMin", "Email TAP Point (Minutes)")]
        public MB_InputRegisterTag EmTapPtMin { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR828", "EmCCPtSec", "Email Color Change (Seconds)")]
        public MB_InputRegisterTag EmCCPtSec { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR829", "EmCCPtMin", "Email Color Change (Minutes)")]
        public MB_InputRegisterTag EmCCPtMin { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR830", "Em1CPtSec", "Email First Crack Time (Seconds)")]
        public MB_InputRegisterTag Em1CPtSec { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR831", "Em1CPtMin", "Email First Crack Time (Minutes)")]
        public MB_InputRegisterTag Em1CPtMin { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR832", "Em2CPtSec", "Email Second Crack Time (Seconds)")]
        public MB_InputRegisterTag Em2CPtSec { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR833", "Em2CPtMin", "Email Second Crack Time (Minutes)")]
        public MB_InputRegisterTag Em2CPtMin { get; set; } = new MB_InputRegisterTag();

        /// <summary>
        /// One long-integer checksum is split over the two consecutive registers MIR837 and MIR838;
        /// this class exposes the halves separately and does no combining.
        /// </summary>
        [Tag("MIR837", "HMIRCPChs_01", "HMI Recipe CheckSum 1 of 2 - Long Integer")]
        public MB_InputRegisterTag HMIRCPChs_01 { get; set; } = new MB_InputRegisterTag();

        [Tag("MIR838", "HMIRCPChs_02", "HMI Recipe CheckSum 2 of 2 - Long Integer")]
        public MB_InputRegisterTag HMIRCPChs_02 { get; set; } = new MB_InputRegisterTag();

        /// <summary>
        /// From here on the tags are single-bit types: MB_InputTag for the MI addresses and
        /// MB_CoilTag for the MC addresses.
        /// </summary>
        [Tag("MI351", "HMIRcpStable", "HMI recipe update is complete")]
        public MB_InputTag HMIRcpStable { get; set; } = new MB_InputTag();

        [Tag("MI500", "RSTReqCSI", "CSI Request On")]
        public MB_InputTag RSTReqCSI { get; set; } = new MB_InputTag();

        [Tag("MI501", "CSIRSTReqCF", "Cooler Fan Request On")]
        public MB_InputTag CSIRSTReqCF { get; set; } = new MB_InputTag();

        [Tag("MI502", "CSIRST_EOR", "EOR (Door is Open)")]
        public MB_InputTag CSIRST_EOR { get; set; } = new MB_InputTag();

        [Tag("MI503", "CSI_WD_OK", "CSI COMS Ok (Watch Dog Working)")]
        public MB_InputTag CSI_WD_OK { get; set; } = new MB_InputTag();

        [Tag("MC500", "apiCSIPreHeat", "F")]
        public MB_CoilTag apiCSIPreHeat { get; set; } = new MB_CoilTag();

        [Tag("MC501", "apiCSIReady", "CSI Ready and At Temperature")]
        public MB_CoilTag apiCSIReady { get; set; } = new MB_CoilTag();

        [Tag("MC502", "apiCSICFIson", "CSI Cooler Fan is On")]
        public MB_CoilTag apiCSICFIson { get; set; } = new MB_CoilTag();

        [Tag("MC503", "apiCSICFLock", "CSI Cooler Fan CSI Lockout")]
        public MB_CoilTag apiCSICFLock { get; set; } = new MB_CoilTag();

        [Tag("MC504", "apiCSIWStatus", "CSI Warning Status")]
        public MB_CoilTag apiCSIWStatus { get; set; } = new MB_CoilTag();

        [Tag("MC505", "apiCSIFault", "CSI Fault Staus")]
        public MB_CoilTag apiCSIFault { get; set; } = new MB_CoilTag();

        public APITags()
        {
            // This runs after every property initializer, so each tag object already exists when
            // UpdateNames<APITags> is called.
            this.UpdateNames<APITags>();
        }

        public override void Refresh()
        {
            // Without a connection nothing is refreshed, and the null-conditional call also skips
            // the refresh when Store is null.
            if (Connection != null)
                Store?.Refresh();
        }

        public override List<TagElement> SetConnection(LSRModbus.Connections.MB_Connection newConnection)
        {
            // Connection is stored first so that Refresh's check passes, and Store receives the
            // connection before any tag is added to it.
            Connection = newConnection;
            Store.SetConnection(newConnection);
            // use reflection to grab all all properties in the class just add connection to each one
            PropertyInfo[] pinfo = this.GetType().GetProperties();

            // GetProperties() also returns inherited public properties, so a public TagElement
            // property declared on the base class is picked up too.
            var retVal = new List<TagElement>();
            foreach (PropertyInfo bProperty in pinfo)
            {
                // get an object instance of the chield property
                object item = bProperty.GetValue(this);

                // Test if it is a derived TagElement
                var type = item.GetType();
                // Properties whose value is not a TagElement are passed over and are neither
                // connected nor returned.
                if (item is TagElement)
                {
                    // The base-class overload is given the runtime type of the value, not the
                    // declared property type.
                    this.SetConnection(newConnection, item, type);
                    retVal.Add(item as TagElement);
                }
            }
            // Tags are added to Store only after the loop has connected all of them, in the order
            // GetProperties returned, which .NET does not guarantee.
            retVal.ForEach(tag => Store.AddElement(tag));
            // The same list goes back to the caller, so it can use the connected tags without
            // going through Store.
            return retVal;
        }
    }
}
