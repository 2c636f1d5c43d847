/*
 * Abstract base for one device data point. It keeps the device address, tag name and description,
 * a TagType that subclasses set, and the latest value as an untyped object. Assigning a different
 * reference to ObjectValue raises PropertyChanged with the name "ObjectValue". Subclasses supply
 * Refresh.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace roaster_core.InterfaceLibrary.AutomationDirect.Tag
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public abstract class TagElement : INotifyPropertyChanged
    {
        #region Fields

        public enum TagTypes
        {
            NONE,
            BOOLEAN,
            USHORT,
            SHORT,
            REAL,
            STRING_USHORT,
            USHORT_ARRAY,
            BOOL_ARRAY,
            BCD,
            DWBCD,
            BOOL,
            INT16,
            UINT16,
            STRING,
            FLOAT,
            COIL,
            INPUT_STATUS,
        }

        #endregion Fields

        #region Properties

        protected bool IsCompoundMember { get; set; } = false;
        public DateTime LastUpdate { get; set; } = DateTime.MinValue;

        public string DeviceDataAddress { get; set; }
        public TagElement MappedTag { get; set; } = null;
        public object ObjectValue
        {
            get { return currentValue; }
            set
            {
                // object == compares references, so two separately boxed equal numbers such as
                // (object)5 and (object)5 count as a change and still raise the event.
                if (currentValue == value)
                    return;
                currentValue = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ObjectValue"));
            }
        }

        public string TagDescription { get; set; }

        public string TagName { get; set; }

        /// <summary>
        /// Stays NONE unless a subclass assigns a type.
        /// </summary>
        public TagElement.TagTypes TagType { get; protected set; } = TagTypes.NONE;
        private object currentValue;
        #endregion Properties

        #region Constructors

        public TagElement()
        {
            // nothing too done
        }

        /// <summary>
        /// Only non-empty arguments are assigned; an empty or omitted one leaves that property
        /// null.
        /// </summary>
        public TagElement(string PLCAddres, string NewTagName = "", string NewCommonName = "")
        {
            if (!string.IsNullOrEmpty(PLCAddres))
                this.DeviceDataAddress = PLCAddres;
            if (!string.IsNullOrEmpty(NewTagName))
                this.TagName = NewTagName;
            if (!string.IsNullOrEmpty(NewCommonName))
                this.TagDescription = NewCommonName;
        }

        #endregion Constructors

        #region Methods
        /// <summary>
        /// Renders, for example, (X1) "Heat"-"Burner" in the debugger's variable view.
        /// </summary>
        private string GetDebuggerDisplay() => $"({this.DeviceDataAddress}) \"{this.TagName}\"-\"{this.TagDescription}\"";

        public void SetTagName(string NewTagName) => this.TagName = NewTagName;

        public override string ToString() => $" {this.DeviceDataAddress} {this.TagName}";

        public abstract void Refresh();

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Methods
    }
}
