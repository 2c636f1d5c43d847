/*
 * Groups a Beijer device with an HBRoaster under one DeviceGroup label. There are three versions,
 * which differ only in the Beijer type they hold: 2.1, 2.4, or the general BEIJERDevice. Each sets
 * both devices once in its constructor, and the private setters keep them fixed after that.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.InterfaceLibrary.Beijer;
using roaster_core.InterfaceLibrary.Device;

namespace roaster_core.InterfaceLibrary.Device
{
    public class Ralrinor2Dot1Roaster : DeviceGroup
    {
        public BeijerIX2Dot1 Beijer { get; private set; }
        public HBRoaster H2Roaster { get; private set; }
        public Ralrinor2Dot1Roaster(BeijerIX2Dot1 bd, HBRoaster h2, string NewLabel) : base(NewLabel)
        {
            Beijer = bd;
            H2Roaster = h2;
            
        }

        
    }
    public class Ralrinor2Dot4Roaster : DeviceGroup
    {
        public BeijerIX2Dot4 Beijer { get; private set; }
        public HBRoaster H2Roaster { get; private set; }
        public Ralrinor2Dot4Roaster(BeijerIX2Dot4 bd, HBRoaster h2, string NewLabel) : base(NewLabel)
        {
            Beijer = bd;
            H2Roaster = h2;

        }


    }
    public class Ralrinor2XRoaster : DeviceGroup
    {
        public BEIJERDevice Beijer { get; private set; }
        public HBRoaster H2Roaster { get; private set; }
        /// <summary>
        /// Takes any BEIJERDevice, unlike the two groups above, which each need one specific Beijer
        /// type.
        /// </summary>
        public Ralrinor2XRoaster(BEIJERDevice bd, HBRoaster h2, string NewLabel) : base(NewLabel)
        {
            Beijer = bd;
            H2Roaster = h2;

        }


    }
}
