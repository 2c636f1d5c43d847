/*
 * Maps the PLC holding registers used to load and save a recipe onto typed tag objects. There are
 * four arrays for curve temperatures, burner settings, temperature triggers and a spare area,
 * followed by 25 single config registers from MHR1900 to MHR1924. Every tag is built by property
 * initializers before the constructor body calls UpdateNames. SetConnection must run before
 * Refresh does anything: it stores the connection, finds the tag properties by reflection, hands
 * each tag that connection and registers it in Store, which Refresh then forwards to.
 */
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.Common;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using System.Collections.Generic;
using System.Reflection;
using System;

namespace roaster_core.InterfaceLibrary.AutomationDirect.H2Tags
{
    /// <summary>
    /// PLC Registers
    /// </summary>
    public class RecipeStructure: MB_PLCIOBase
    {
        #region CONSTRUCTOR

        /// <summary>
        /// Property initializers run before the base constructor, so every tag object already
        /// exists when UpdateNames is called from this body.
        /// </summary>
        public RecipeStructure() : base()
        {
            this.UpdateNames();
        }

        #endregion


        #region METHODS

        /// <summary>
        /// Does nothing until SetConnection has assigned Connection; Store is checked with ?. so a
        /// missing store is skipped rather than dereferenced.
        /// </summary>
        public override void Refresh()
        {
            // For all connection types
            if (Connection != null)
            {
                this.Store?.Refresh();
            }
        }

        /// <summary>
        /// The connection is set on this object and on Store before any tag is touched. The
        /// returned list follows the order GetProperties yields, which .NET does not guarantee to
        /// be declaration order.
        /// </summary>
        public override List<TagElement> SetConnection(MB_Connection newConnection)
        {


            this.Connection = newConnection;
            this.Store.SetConnection(newConnection);
            // GetProperties with no arguments returns only public properties, inherited ones
            // included. The public field rcLSRecipe is therefore never visited, so it is neither
            // connected nor added to Store.
            PropertyInfo[] properties = this.GetType().GetProperties();
            List<TagElement> list = new List<TagElement>();

            foreach (var property in properties)
            {
                var obj = property.GetValue(this); // Get object
                var t = obj.GetType();// Get Type

                // Inherited or non-tag properties fall through here; only TagElement values are
                // wired up and collected.
                if (obj is TagElement)
                {
                    this.SetConnection(newConnection, obj, t); // Set internal properties
                    list.Add(obj as TagElement); // Add to flat list
                }
            }

            // Tags go into Store only after the whole scan, so Store receives exactly the flat
            // list that is returned.
            list.ForEach((tag) =>
            {
                this.Store.AddElement(tag); // Add to storage
            });

            return list;
        }

        #endregion


        #region PagedRecipe

        /// <summary>
        /// C# Recipe File
        /// </summary>
        public MB_TemperatureArrayHR rcLSRecipe = new MB_TemperatureArrayHR(500);


        /// <summary>
        /// The array sizes match the gaps between start addresses: 1500 + 200 = 1700, 1700 + 50 =
        /// 1750, 1750 + 50 = 1800 and 1800 + 100 = 1900, where the single config registers begin.
        /// </summary>
        [Tag("MHR1500", "rcLoadSaveCrv", "Recipe Load Save Area - Start - Curve Temps")]
        public MB_TemperatureArrayHR Curve { get; set; } = new MB_TemperatureArrayHR(200);

        [Tag("MHR1700", "rcLoadSaveBnr", "Recipe Load Save Area - Burner Settings")]
        public MB_UshortArrayHR BurnerSchedule { get; set; } = new MB_UshortArrayHR(50);

        [Tag("MHR1750", "rcLoadSaveTrig", "Recipe Load Save Area - Temp Triggers")]
        public MB_TemperatureArrayHR TemperatureSchedule { get; set; } = new MB_TemperatureArrayHR(50);

        [Tag("MHR1800", "rcLoadSaveSpre", "Recipe Load Save Area - Spare Area")]
        public MB_TemperatureArrayHR Spare { get; set; } = new MB_TemperatureArrayHR(100);

        #endregion


        #region PAGED RECIPE CONFIG PAGE

        /// <summary>
        /// Values marked Deg F x 10 hold tenths of a degree as an integer, so a register value of
        /// 4250 means 425.0 °F.
        /// </summary>
        [Tag("MHR1900", "rcLS_EOR", "Recipe Config Load Save Endpoint of Roast (Deg F x 10)")]
        public MB_HoldingRegisterTag rcLS_EOR { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR1901", "rcLS_RunACDegF", "Recipe Config Load Save Auto cool before Endpoint (Deg F x 10)")]
        public MB_HoldingRegisterTag rcLS_RunACDegF { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR1902", "rcLS_RunACTime", "Recipe Config Load Save Auto Cool Time (Seconds)")]
        public MB_HoldingRegisterTag rcLS_RunACTime { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR1903", "rcLS_RunTmeBse", "Recipe Config Load Save Time Base (Seconds)")]
        public MB_HoldingRegisterTag rcLS_RunTmeBse { get; set; } = new MB_HoldingRegisterTag();


        [Tag("MHR1904", "rcLS_RunIBS", "Recipe Config Load Save Initial Burner Setting (20-100%)")]
        public MB_HoldingRegisterTag rcLS_RunIBS { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR1905", "rcLS_RunGDTemp", "Recipe Config Load Save Green Drop Temp (Deg F x 10)")]
        public MB_HoldingRegisterTag rcLS_RunGDTemp { get; set; } = new MB_HoldingRegisterTag();


        [Tag("MHR1906", "rcLS_RnRecType", "Recipe Config Load Save File Type (1,2,3)")]
        public MB_HoldingRegisterTag rcLS_RnRecType { get; set; } = new MB_HoldingRegisterTag();


        [Tag("MHR1907", "rcLS_ACOn", "Recipe Config Load Save Air Cool On (0, 1)")]
        public MB_HoldingRegisterTag rcLS_ACOn { get; set; } = new MB_HoldingRegisterTag();

        /// <summary>
        /// Lbs x 10 follows the same scaling: 250 means 25.0 lb.
        /// </summary>
        [Tag("MHR1908", "rcLS_BatchSz", " Recipe Config Load Save Batch Size (Lbs x 10)")]
        public MB_HoldingRegisterTag rcLS_BatchSz { get; set; } = new MB_HoldingRegisterTag();


        /// <summary>
        /// The recorded roast time is split across two registers, minutes first and seconds next.
        /// For example, 12:30 is stored as 12 in MHR1909 and 30 in MHR1910.
        /// </summary>
        [Tag("MHR1909", "rcLS_RstMin", "Recipe Config Load Save Recorded Roast Time (Minute Portion)")]
        public MB_HoldingRegisterTag rcLS_RstMin { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR1910", "rcLS_RstSec", "Recipe Config Load Save Recorded Roast Time (Seconds Portion)")]
        public MB_HoldingRegisterTag rcLS_RstSec { get; set; } = new MB_HoldingRegisterTag();


        /// <summary>
        /// The recorded date and time take six consecutive registers, MHR1911 to MHR1916, one field
        /// each, with the hour on a 24-hour clock.
        /// </summary>
        [Tag("MHR1911", "rcLS_RstYr", "Recipe Config Load Save DATE RECORDED/UPDATED YEAR")]
        public MB_HoldingRegisterTag rcLS_RstYr { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR1912", "rcLS_RsrMo", "Recipe Config Load Save DATE RECORDED/UPDATED MONTH")]
        public MB_HoldingRegisterTag rcLS_RsrMo { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR1913", "rcLS_RstDt", "Recipe Config Load Save DATE RECORDED/UPDATED DATE")]
        public MB_HoldingRegisterTag rcLS_RstDt { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR1914", "rcLS_RstHr", "Recipe Config Load Save TIME RECORDED/UPDATED HOUR 24")]
        public MB_HoldingRegisterTag rcLS_RstHr { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR1915", "rcLS_RstUDMin", "Recipe Config Load Save TIME RECORDED/UPDATED MIN")]
        public MB_HoldingRegisterTag rcLS_RstUDMin { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR1916", "rcLS_RstUDSec", "Recipe Config Load Save TIME RECORDED/UPDATED SEC")]
        public MB_HoldingRegisterTag rcLS_RstUDSec { get; set; } = new MB_HoldingRegisterTag();

        /// <summary>
        /// The event times from here on come in pairs with seconds at the lower address and minutes
        /// at the next, the reverse of the roast time pair above. For example, a first crack at
        /// 9:45 is 45 in MHR1921 and 9 in MHR1922.
        /// </summary>
        [Tag("MHR1917", "rcLS_TapSec", "Recipe Config Load Save TAP Point (Seconds)")]
        public MB_HoldingRegisterTag rcLS_TapSec { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR1918", "rcLS_TapMin", "Recipe Config Load Save TAP Point (Minutes)")]
        public MB_HoldingRegisterTag rcLS_TapMin { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR1919", "rcLS_CCSec", "Recipe Config Load Save Color Change (Seconds)")]
        public MB_HoldingRegisterTag rcLS_CCSec { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR1920", "rcLS_CCMin", "Recipe Config Load Save Color Change (Minutes)")]
        public MB_HoldingRegisterTag rcLS_CCMin { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR1921", "rcLS_1CSec", "Recipe Config Load Save First Crack Time (Seconds)")]
        public MB_HoldingRegisterTag rcLS_1CSec { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR1922", "rcLS_1CMin", "Recipe Config Load Save First Crack Time (Minutes)")]
        public MB_HoldingRegisterTag rcLS_1CMin { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR1923", "rcLS_2CSec", "Recipe Config Load Save Second Crack Time (Seconds)")]
        public MB_HoldingRegisterTag rcLS_2CSec { get; set; } = new MB_HoldingRegisterTag();

        [Tag("MHR1924", "rcLS_2CMin", "Recipe Config Load Save Second Crack Time (Minutes)")]
        public MB_HoldingRegisterTag rcLS_2CMin { get; set; } = new MB_HoldingRegisterTag();

        #endregion

    }
}
