/*
 * Numbers the Modbus data tables: discrete inputs, coils, input and holding registers and a META
 * variant of each, with 0 for none.
 */
namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
    public enum MBTypes
    {
        NONE = 0,
        INPUTS = 1,
        COILS = 2,
        INPUT_REGSITERS = 3,
        HOLDING_REGISTERS = 4,
        META_INPUT_REGSITERS = 5,
        META_HOLDING_REGISTERS = 6,
        META_INPUTS = 7,
        META_COILS = 8
    }
}
