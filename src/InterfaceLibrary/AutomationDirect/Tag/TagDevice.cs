using System.Diagnostics.CodeAnalysis;

namespace roaster_core.InterfaceLibrary.AutomationDirect.Tag
{
    /// <summary>
    /// Base for devices that keep their tags in a TagStore; subclasses assign _tagStore.
    /// </summary>
    public abstract class TagDevice : Device.DeviceInterface
    {
        protected TagStore _tagStore;
        public TagStore TagStore => _tagStore;

        public TagDevice()
        {
        }

        /// <summary>
        /// Re-implented by the device layer.
        /// </summary>
        /// <param name="ElementName"></param>
        /// <param name="NewTagName"></param>
        /// <param name="NewCommonName"></param>
        public abstract void AddElement(string ElementName, string NewTagName = "", string NewCommonName = "");
    }
}
