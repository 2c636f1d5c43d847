/*
 * Exposes the roaster's warning indicators as Modbus tags, along with one coil tied to a reset.
 * The input tags share one pattern, and each description's W-code ends in the same two digits as
 * its address. SetConnection must be called first, since Refresh does nothing while Connection is
 * null. SetConnection assigns the connection to the class and its Store, then uses reflection to
 * hand the connection to every TagElement property. It registers those tags with Store and returns
 * them.
 */
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;
using System.Collections.Generic;
using System.Reflection;

namespace roaster_core.InterfaceLibrary.AutomationDirect.H2Tags
{
    public class RoasterWarnings : MB_PLCIOBase
    {
        /// <summary>
        /// This summary indicator sits at its own address, apart from the block of individual
        /// warnings below. Its description marks it as the flag that warnings exist.
        /// </summary>
        [Tag("MI283", nameof(WARN_EXISTS), "Warnings Exist Indicator")]
        public MB_InputTag WARN_EXISTS { get; set; } = new MB_InputTag();
        /// <summary>
        /// The purge gate timing warnings open a contiguous block of 33 input tags, running from
        /// the first address here through the cooler paddle entry at the end. Keep the W-code in
        /// each description in step with its address when adding entries.
        /// </summary>
        [Tag("MI400", nameof(PG2OWarn), "W500 Purge Gate go to open exceeded timer setpoint")]
        public MB_InputTag PG2OWarn { get; set; } = new MB_InputTag();
        [Tag("MI401", nameof(PG2CWarn), "W501 Purge Gate go to close exceeded timer setpoint")]
        public MB_InputTag PG2CWarn { get; set; } = new MB_InputTag();
        [Tag("MI402", nameof(BeanTmpWRN), "W502 Bean Temperature High Limit Range Warning")]
        public MB_InputTag BeanTmpWRN { get; set; } = new MB_InputTag();
        [Tag("MI403", nameof(InletTmpWRN), "W503 Inlet Air Temperature High Limit Range Warning")]
        public MB_InputTag InletTmpWRN { get; set; } = new MB_InputTag();
        /// <summary>
        /// The temperature high-limit range warnings cover bean, inlet, stack and return air, in
        /// consecutive addresses.
        /// </summary>
        [Tag("MI404", nameof(StackTmpWRN), "W504 Stack Temperature High Limit Range Warning")]
        public MB_InputTag StackTmpWRN { get; set; } = new MB_InputTag();
        [Tag("MI405", nameof(ReturnTmpWRN), "W505 Return Air Temperature High Limit Range Warning")]
        public MB_InputTag ReturnTmpWRN { get; set; } = new MB_InputTag();
        [Tag("MI406", nameof(WRN_LOWGAS), "W506 Low gas pressure during operation")]
        public MB_InputTag WRN_LOWGAS { get; set; } = new MB_InputTag();
        [Tag("MI407", nameof(WRN_CABON_RDY), "W507 Combustion Air Blower on during Ready State")]
        public MB_InputTag WRN_CABON_RDY { get; set; } = new MB_InputTag();
        [Tag("MI408", nameof(WRN_DCG_OFF), "W508 Discharge gate is open at the start of a roast")]
        public MB_InputTag WRN_DCG_OFF { get; set; } = new MB_InputTag();
        [Tag("MI409", nameof(WRN_FLS_FLMON), "W509 Flame on when not commanded to be on")]
        public MB_InputTag WRN_FLS_FLMON { get; set; } = new MB_InputTag();
        [Tag("MI410", nameof(WRN_FLMOUT), "W510 Flame off when commanded to be on")]
        public MB_InputTag WRN_FLMOUT { get; set; } = new MB_InputTag();
        [Tag("MI411", nameof(WRN_PG_COOLDN), "W511 Purge gate is closed during cooldown")]
        public MB_InputTag WRN_PG_COOLDN { get; set; } = new MB_InputTag();
        [Tag("MI412", nameof(WRN_PGO_RSTST), "W512 Purge gate is open during green drop or start of roast or during profile roast")]
        public MB_InputTag WRN_PGO_RSTST { get; set; } = new MB_InputTag();
        [Tag("MI413", nameof(WRN_ADSW_STUCK), "W513 Operator open auto door switch is stuck on")]
        public MB_InputTag WRN_ADSW_STUCK { get; set; } = new MB_InputTag();
        /// <summary>
        /// The BCU group reports a general fault and three position mismatches for ignite, closed
        /// and open.
        /// </summary>
        [Tag("MI414", nameof(WRN_BCUFLT), "W514 BCU system is faulted and needs to be reset")]
        public MB_InputTag WRN_BCUFLT { get; set; } = new MB_InputTag();
        [Tag("MI415", nameof(WRN_BCUIGNTPOS), "W515 BCU ignite position is on when it should be off")]
        public MB_InputTag WRN_BCUIGNTPOS { get; set; } = new MB_InputTag();
        [Tag("MI416", nameof(WRN_BCUCLDPOS), "W516 BCU closed position is off when it should be on")]
        public MB_InputTag WRN_BCUCLDPOS { get; set; } = new MB_InputTag();
        [Tag("MI417", nameof(WRN_BCUOPNPOS), "W517 BCU open position is on when it should be off")]
        public MB_InputTag WRN_BCUOPNPOS { get; set; } = new MB_InputTag();
        [Tag("MI418", nameof(WRN_EMAIL), "W518 Email attempted to send but failed")]
        public MB_InputTag WRN_EMAIL { get; set; } = new MB_InputTag();
        [Tag("MI419", nameof(WRN_BNRLIT_F), "W519 Burner failed to ignite")]
        public MB_InputTag WRN_BNRLIT_F { get; set; } = new MB_InputTag();
        [Tag("MI420", nameof(WRN_CFOff), "W520 Circ Fan drive is off when requested on")]
        public MB_InputTag WRN_CFOff { get; set; } = new MB_InputTag();
        [Tag("MI421", nameof(WRN_ACThresh), "W521 Auto Air Cool bean temperature exceeded. Auto Air Cool skipped")]
        public MB_InputTag WRN_ACThresh { get; set; } = new MB_InputTag();
        /// <summary>
        /// The auto gate group covers two switch failures and a local override.
        /// </summary>
        [Tag("MI422", nameof(WRN_AGOpnSWF), "W522 Auto gate confirm open switch is not operating")]
        public MB_InputTag WRN_AGOpnSWF { get; set; } = new MB_InputTag();
        [Tag("MI423", nameof(WRN_AGClsSWF), "W523 Auto gate confirm closed switch is not operating")]
        public MB_InputTag WRN_AGClsSWF { get; set; } = new MB_InputTag();
        [Tag("MI424", nameof(WRN_AGSWOvr), "W524 Auto gate auxiliary switch local override detected")]
        public MB_InputTag WRN_AGSWOvr { get; set; } = new MB_InputTag();
        [Tag("MI425", nameof(WRN_ADCloIgnt), "W525 Close drop roasted gate before trying to ignite the burner.")]
        public MB_InputTag WRN_ADCloIgnt { get; set; } = new MB_InputTag();
        /// <summary>
        /// The external CSI group reports a warning, a fault, a watch dog drop and a not-ready
        /// state.
        /// </summary>
        [Tag("MI426", nameof(WRN_CSIWarn), "W526 External CSI System Warning")]
        public MB_InputTag WRN_CSIWarn { get; set; } = new MB_InputTag();
        [Tag("MI427", nameof(WRN_CSIFault), "W527 External CSI System Fault")]
        public MB_InputTag WRN_CSIFault { get; set; } = new MB_InputTag();
        [Tag("MI428", nameof(WRN_CSIWDDrop), "W528 External CSI Communications Watch Dog Drop")]
        public MB_InputTag WRN_CSIWDDrop { get; set; } = new MB_InputTag();
        [Tag("MI429", nameof(WRN_CSINotRdy), "W529 External CSI Not Ready at Roast EOR")]
        public MB_InputTag WRN_CSINotRdy { get; set; } = new MB_InputTag();
        [Tag("MI430", nameof(WRN_PSIOn), "W530 PSI Switch is on prior to a purge")]
        public MB_InputTag WRN_PSIOn { get; set; } = new MB_InputTag();
        [Tag("MI431", nameof(WRN_PSIOff), "W531 PSI Switch did not turn on and remain on while ignited")]
        public MB_InputTag WRN_PSIOff { get; set; } = new MB_InputTag();
        [Tag("MI432", nameof(WRN_CLRPdlFlt), "W532 Cooler Paddle motor faulted")]
        public MB_InputTag WRN_CLRPdlFlt { get; set; } = new MB_InputTag();
        /// <summary>
        /// This property is the only MB_CoilTag in the class; every other tag here is an
        /// MB_InputTag. It still goes through the same SetConnection discovery.
        /// </summary>
        [Tag("MC43", nameof(SCRstWarnings), "Resets all current warnings")]
        public MB_CoilTag SCRstWarnings { get; set; } = new MB_CoilTag();

        /// <summary>
        /// UpdateNames runs after all the property initializers, so every tag object exists by the
        /// time it is called.
        /// </summary>
        public RoasterWarnings()
        {
            this.UpdateNames();
        }
        /// <summary>
        /// Refreshes the shared store, and with it every registered tag, in one call. Before a
        /// connection is set, this does nothing.
        /// </summary>
        public override void Refresh()
        {
            if (Connection != null)
                Store?.Refresh();
        }

        #region Connection Sharing Stuff
        // ------------------------------ Note -------------------------------
        // The following method is required to be a member of each TAGS class.
        //---------------------------------------------
        public override List<TagElement> SetConnection(MB_Connection newConnection)
        {
            // Connection is assigned before anything else, so Refresh sees a non-null value once
            // this method has started.
            Connection = newConnection;
            Store.SetConnection(newConnection);
            // GetProperties gives no guaranteed order, so the returned list need not follow
            // declaration order.
            PropertyInfo[] props = this.GetType().GetProperties();
            var TheTags = new List<TagElement>();
            foreach (PropertyInfo prop in props)
            {
                object propValue = prop.GetValue(this);
                // GetType is called before the TagElement check. Every public property reached
                // here must therefore hold a non-null value, including any public property
                // inherited from the base class.
                var TheType = propValue.GetType();
                if (propValue is TagElement)
                {
                    // This calls the base class overload that takes the value and its runtime
                    // type, not this method again. The argument list is different.
                    SetConnection(newConnection, propValue, TheType);
                    TheTags.Add(propValue as TagElement);
                }
            }
            // The store is filled only after every discovered tag has been given the connection. A
            // partly wired tag therefore never enters it.
            TheTags.ForEach(tag => Store.AddElement(tag));
            // The caller gets the same tag objects the store now holds.
            return TheTags;
        }

        #endregion Connection Sharing Stuff
    }
}
