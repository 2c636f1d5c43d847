/*
 * Lists the kinds of controller hardware the program can tell apart, each with a short Display
 * name and a longer Description.
 */
using System.ComponentModel.DataAnnotations;

namespace roaster_core.Globals
{
    public enum DeviceTypes
    {
        [Display(Name = "Unknown")]
        [System.ComponentModel.Description("Unidentified System")]
        UNKNOWN,

        [Display(Name ="PLC v1.0 System (DL205)")]
        [System.ComponentModel.Description("PLC v1.0 and v1.01 (DL205)")]
        DLPLC_1dotX,

        [Display(Name = "HMI v2.0x")]
        [System.ComponentModel.Description("Beijer Screen, HMI IX 2.0x (2.0 to 2.0.3)")]
        BEIJER_IX_2_0x,

        [Display(Name = "HMI v2.1x")]
        [System.ComponentModel.Description("Beijer Screen, HMI IX (2.1 to 2.3)")]
        BEIJER_IX_2_1,

        [Display(Name = "HMI v2.4x")]
        [System.ComponentModel.Description("Beijer Screen, HMI IX (2.4x)")]
        BEIJER_IX_2_4,
        

        [Display(Name = "HMI v1.0x")]
        [System.ComponentModel.Description("Beijer Screen, T100 (1.0x)")]
        BEIJER_T100,

        /// <summary>
        /// The members above take implicit values 0 to 5, and the values from here on are fixed, so
        /// 6 is unused. Inserting a member above renumbers the members after it and could give one
        /// of them the value 7 as well.
        /// </summary>
        [Display(Name = "PLC v2.x Roaster")]
        [System.ComponentModel.Description("Ralrinor H2 or BRX PLC Roaster")]
        HBROASTER = 7,

        [Display(Name = "PLC v1.x Roaster")]
        [System.ComponentModel.Description("Ralrinor H1 PLC Roaster")]
        H1ROASTER = 8,

        [Display(Name = "AB Micro PLC")]
        [System.ComponentModel.Description("AB Micro PLC")]
        ABMICRO = 9
    }
}
