/*
 * Enumerates roaster controller states as ushort codes, with display text in Description
 * attributes. The numbers are spaced out rather than consecutive, and some states share text. ALL
 * is not a state; its description marks it as standing for every state.
 */
using System;
using System.ComponentModel;

namespace roaster_core.InterfaceLibrary.AutomationDirect.Roasters
{
    public enum RoasterState : ushort
    {
        [Description("INIT - 0")]
        INIT0 = 0,

        [Description("INIT - 1")]
        INIT1 = 1,
         
        /// <summary>
        /// Marked Obsolete, so any use produces a compiler warning; code 5 still has a name.
        /// </summary>
        [Description("PBIT"), Obsolete]
        PBIT = 5,

        [Description("COOLDOWN")]
        COOLDOWN = 9,

        [Description("READY")]
        READY = 10,

        [Description("PURGE MPA - 13")]
        PURGE_MPA = 13,

        [Description("PURGE MPA PSIOK - 14")]
        PURGE_MPA_PSIOK = 14,

        [Description("PURGE DSI INIT - 15")]
        PURGE_DSI = 15,

        [Description("PURGE BCU INIT - 16")]
        PURGE_INIT_BCU = 16,

        [Description("PURGE BCU PREND END - 17")]
        PURGE_BCU = 17,

        [Description("PURGE BCU END- 18")]
        PURGE_END_BCU = 18,

        [Description("PURGE MPA RAMP DOWN - 19")]
        PURGE_MPA_RMPDN = 19,

        [Description("IGNITE DSI - 20")]
        IGNITE_DSI = 20,

        [Description("IGNITE WAIT FLAME - 25")]
        IGNITING = 25,

        [Description("STABILIZE - 29")]
        FLAME_STABLIZE = 29,  

        [Description("IDLE")]
        IDLE = 30,

        [Description("STANDBY COOL")]
        TSB_COOL = 31,

        [Description("WAIT DROP")]
        WAIT_DROP = 35,

        [Description("WAIT COOLING")]
        GDTRIG_COOL = 36, // Green Drop Trigger

        [Description("CHARGE GREEN")]
        CHARGE_GREEN = 37, 

        /// <summary>
        /// Manual, burner and profile initialization share this text, so a Description lookup
        /// cannot tell them apart; compare the values instead.
        /// </summary>
        [Description("ROAST INIT")]
        MAN_ROAST_INIT = 40,

        [Description("ROAST INIT")]
        BNR_ROAST_INIT = 41,

        [Description("ROAST INIT")]
        PROF_ROAST_INIT = 42,

        [Description("WAIT TAP")]
        WAIT_FOR_TAP = 50,

        [Description("MANUAL ROAST")]
        MAN_ROAST = 60,

        [Description("BURNER ROAST")]
        BNR_ROAST = 61,

        [Description("PROFILE ROAST")]
        PRF_ROAST = 62,

        [Description("AIR COOL")]
        AIR_COOL_ROASTING = 65,

        [Description("POST ROAST")]
        POST_ROAST = 70,

        [Description("MAINTENANCE MODE")]
        MAINT_MODE = 95,  

        [Description("UNKOWN")]
        UNKOWN = 98,

        [Description("FAULT")]
        FAULT = 99,

        [Description("Tests all states")]
        ALL = 1000

    }
}
