/*
 * Maps a Beijer panel's real-time clock, cursor, touch, buzzer and dimming values onto Modbus tags
 * of one MB_PLCIOBase subclass. The RTC property joins the six clock registers into a single
 * DateTime. RTC reads and writes the Value of the BT tags rather than keeping its own copy.
 * Connecting and refreshing work as in APITags: SetConnection connects every TagElement property
 * and registers it with Store, and Refresh does nothing without a connection.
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
    public class BeijerTags : MB_PLCIOBase
    {
        // date and time will need to be converted into its component parts

        public DateTime RTC
        {
            // A date is built only when year, month and day are all above zero, so an all-zero
            // clock yields DateTime.MinValue instead. Otherwise the six components go straight
            // into the constructor, which throws ArgumentOutOfRangeException for values such as
            // month 13 or hour 24. Either result is marked Utc.
            get { return BTYear.Value > 0 && BTMonth.Value > 0 && BTDay.Value > 0 ? new DateTime(BTYear.Value, BTMonth.Value, BTDay.Value, BTHours.Value, BTMinutes.Value, BTSeconds.Value, DateTimeKind.Utc) : new DateTime(DateTime.MinValue.Ticks, DateTimeKind.Utc); }
            set
            {
                // Components are copied as they stand, with no time-zone conversion whatever the
                // value's Kind, and BTDOW is not written.
                DateTime rtcDateTime = value;
                // Any DateTime has a year from 1 to 9999, so this ushort cast cannot overflow.
                BTYear.Value = (ushort)rtcDateTime.Year;
                BTMonth.Value = (ushort)rtcDateTime.Month;
                BTDay.Value = (ushort)rtcDateTime.Day;
                BTHours.Value = (ushort)rtcDateTime.Hour;
                BTMinutes.Value = (ushort)rtcDateTime.Minute;
                BTSeconds.Value = (ushort)rtcDateTime.Second;
            }
        }


        /// <summary>
        /// Clock registers MHR240 to MHR245 hold seconds, minutes, hours, day, month and year in
        /// that order, with day of week at MHR246.
        /// </summary>
        [Tag("MHR240", "BTSeconds", "Beijer RTC Seconds")]
        public MB_HoldingRegisterTag BTSeconds { get; set; }
            = new MB_HoldingRegisterTag();

        [Tag("MHR241", "BTMinutes", "Beijer RTC Minutes")]
        public MB_HoldingRegisterTag BTMinutes { get; set; }
            = new MB_HoldingRegisterTag();

        [Tag("MHR242", "BTHours", "Beijer RTC Hours")]
        public MB_HoldingRegisterTag BTHours { get; set; }
            = new MB_HoldingRegisterTag();

        [Tag("MHR243", "BTDay", "Beijer RTC Day")]
        public MB_HoldingRegisterTag BTDay { get; set; }
            = new MB_HoldingRegisterTag();

        [Tag("MHR244", "BTMonth", "Beijer RTC Month")]
        public MB_HoldingRegisterTag BTMonth { get; set; }
            = new MB_HoldingRegisterTag();

        [Tag("MHR245", "BTYear", "Beijer RTC Year")]
        public MB_HoldingRegisterTag BTYear { get; set; }
            = new MB_HoldingRegisterTag();

        /// <summary>
        /// Per the description 1 is Sunday, while .NET's DayOfWeek counts Sunday as 0; nothing in
        /// this class converts between them.
        /// </summary>
        [Tag("MHR246", "BTDOW", "Beijer RTC Day of Week (1=Sunday)")]
        public MB_HoldingRegisterTag BTDOW { get; set; }
            = new MB_HoldingRegisterTag();

        /// <summary>
        /// Cursor position is in pixels, with one register per axis.
        /// </summary>
        [Tag("MHR201", "BeijerX", "Beijer Current graphic cursor position X (in pixels)")]
        public MB_HoldingRegisterTag BeijerX { get; set; }
            = new MB_HoldingRegisterTag();

        [Tag("MHR202", "BeijerY", "Beijer Current graphic cursor position Y (in pixels)")]
        public MB_HoldingRegisterTag BeijerY { get; set; }
            = new MB_HoldingRegisterTag();

        [Tag("MHR203", "TouchOn", "Beijer Screen Touch Active")]
        public MB_HoldingRegisterTag TouchOn { get; set; }
            = new MB_HoldingRegisterTag();

        [Tag("MHR204", "BeijerBzrHz", "Beijer Buzzer Frequency")]
        public MB_HoldingRegisterTag BeijerBzrHz { get; set; }
            = new MB_HoldingRegisterTag();

        [Tag("MI257", "BeijerBzrOn", "Beijer Buzzer On - Control Point")]
        public MB_InputTag BeijerBzrOn { get; set; }
            = new MB_InputTag();

        /// <summary>
        /// Per the description 0 means off and any other value is a frequency from 220 to 4186 Hz.
        /// </summary>
        [Tag("MIR365", "BeijerBzr", "Beijer Buzzer Register (0 Off ) in Hz (220-4186)")]
        public MB_InputRegisterTag BeijerBzr { get; set; }
            = new MB_InputRegisterTag();

        /// <summary>
        /// Described as running from 0 for no dimming to 100 for a black screen.
        /// </summary>
        [Tag("MIR366", "BeijerDim", "Beijer Back Dim Light Signal (0-NONE 100-BLACK)")]
        public MB_InputRegisterTag BeijerDim { get; set; }
            = new MB_InputRegisterTag();

        public BeijerTags()
        {
            // Runs after the property initializers have created each tag.
            this.UpdateNames<BeijerTags>();
        }

        public override void Refresh()
        {
            // Skips the refresh both before a connection is set and when Store is null.
            if (Connection != null)
                Store?.Refresh();
        }

        public override List<TagElement> SetConnection(LSRModbus.Connections.MB_Connection newConnection)
        {
            Connection = newConnection;
            Store.SetConnection(newConnection);
            // use reflection to grab all all properties in the class just add connection to each one
            PropertyInfo[] pinfo = this.GetType().GetProperties();

            var retVal = new List<TagElement>();
            foreach (PropertyInfo bProperty in pinfo)
            {
                // get an object instance of the chield property
                object item = bProperty.GetValue(this);

                // Test if it is a derived TagElement
                var type = item.GetType();
                // RTC is also read through GetValue, which runs its getter, so out-of-range clock
                // values in the BT tags would throw from this loop; its boxed DateTime is not a
                // TagElement, so it is otherwise skipped.
                if (item is TagElement)
                {
                    this.SetConnection(newConnection, item, type);
                    retVal.Add(item as TagElement);
                }
            }
            // Tags go to Store only after all of them are connected, and the same list is returned
            // to the caller.
            retVal.ForEach(tag => Store.AddElement(tag));
            return retVal;
        }
    }
}
