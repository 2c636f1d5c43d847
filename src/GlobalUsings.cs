// The Modbus library stands under two names (LSRModbus and the newer NORVIDORModbus, which
// derives from it), and the connection base types live in LSRConnections while files look for
// them beside NORVIDORConnections: both halves are visible to every file.
global using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Blocks;
global using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
global using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
global using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Stores;
global using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;
global using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
global using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.MB_Types;
global using roaster_core.InterfaceLibrary.LSRConnections;
global using roaster_core.InterfaceLibrary.NORVIDORConnections;
