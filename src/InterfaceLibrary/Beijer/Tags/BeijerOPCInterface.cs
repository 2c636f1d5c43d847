/*
 * Builds the OPC tag interface for an HMI. It creates one OPC_Connection, binds six tag groups to
 * it, and loads every tag they return into the main OPC tag store, logging how long that took. A
 * second store, TrendTags, on the same connection holds seven values used for trending. The
 * connection is also assigned as the base connection, and IsConnected reports its state.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
namespace roaster_core.InterfaceLibrary.Beijer.Tags
{
    public class BeijerOPCInterface : TagDevice
    {
        #region T A G S
        private IPAddress _ip;
        public OPCInfoTags Info { get; set; } = new OPCInfoTags();
        public OPCRecipeOperation RecipeOperationTags { get; set; } = new OPCRecipeOperation();
        public OPCRoasterEquipmentTags RoasterEquipmentTags { get; set; } = new OPCRoasterEquipmentTags();
        public OPCRoasterStateTags RoasterStateTags { get; set; } = new OPCRoasterStateTags();
        public OPCRoastingTags RoastingTags { get; set; } = new OPCRoastingTags();
        public OPCTempsNBurnerTags TempsNBurners { get; set; } = new OPCTempsNBurnerTags();
        private OPC_Connection _opcClient;
        public OPC_Connection Client
        {
            get => _opcClient;
        }
        /// <summary>
        /// Public field filled in the constructor; its elements are the same tag objects already
        /// placed in the main store.
        /// </summary>
        public TagStore TrendTags;
        #endregion T A G S
        public override bool IsConnected
        {
            get
            {
                return _opcClient.IsConnected;
            }
        }

        /// <summary>
        /// Reads a static on OPC_Connection, so the value is shared by every instance rather than
        /// tied to this device.
        /// </summary>
        public bool LicensedEnabled
        {
            get
            {
                return OPC_Connection.LicenseEnabled;
            }
        }
        #region C O N S T R U C T O R 

        public BeijerOPCInterface(IPAddress ip)
        {
            _ip = ip;
            _opcClient = new OPC_Connection(ip);
            //Linking Connection object...
            _lsrConn = _opcClient;

            List<TagElement> tags = new List<TagElement>();
            var w = new Stopwatch();
            w.Start();
            //list all class types in Beijer.Tags
            tags.AddRange(Info.SetConnection(_opcClient));
            // Each SetConnection call binds a group to the client and returns its tags, which are
            // gathered first and added only once the store exists.
            tags.AddRange(TempsNBurners.SetConnection(_opcClient));
            tags.AddRange(RoasterStateTags.SetConnection(_opcClient));
            tags.AddRange(RoasterEquipmentTags.SetConnection(_opcClient));
            tags.AddRange(RoastingTags.SetConnection(_opcClient));
            tags.AddRange(RecipeOperationTags.SetConnection(_opcClient));
            _tagStore = new OPC_Store(_opcClient);
            tags.ForEach(x => _tagStore.AddElement(x));
            w.Stop();
            RalrinorLoggingStatic.LLog.AppLog.Debug($"BeijerOPCInterface-Loading the Beijer Tags took {w.ElapsedMilliseconds} ms");
            // TrendTags must exist before LoadTrendTags runs, because that method adds to it
            // directly.
            TrendTags = new OPC_Store(_opcClient);
            LoadTrendTags();
        }
        void LoadTrendTags()
        {
            TrendTags.AddElement(TempsNBurners.BeanTemp);
            TrendTags.AddElement(TempsNBurners.BeanTempRoR);
            TrendTags.AddElement(TempsNBurners.ReturnAirTemp);
            TrendTags.AddElement(TempsNBurners.InletAirTemp);
            TrendTags.AddElement(TempsNBurners.StackTemp);
            TrendTags.AddElement(TempsNBurners.BurnerPcnt);
            TrendTags.AddElement(RoastingTags.CurveTemp);
        }
        #endregion C O N S T R U C T O R 

        #region M E T H O D S
        public override void AddElement(string ElementName, string NewTagName = "", string NewCommonName = "")
        {
            ElementName = ElementName.ToUpper();
        }

        /// <summary>
        /// Refreshes the info tags, then reports whether the OPC link is connected; the refresh
        /// itself is not checked.
        /// </summary>
        public bool ConfirmPLCInfo()
        {
            RalrinorLoggingStatic.LLog.AppLog.Info("ConfirmPLCInfo Entry");
            Info.Refresh();
            return IsConnected;
        }
        #endregion M E T H O D S
    }
}
