/*
 * Presents the untyped value stored in the TagElement base as a typed value of T, converting it
 * with Convert.ChangeType on every read. The address constructor maps T to a TagTypes code and
 * fills the two bound fields. Writes go through Value or UpdateValue, and both stamp LastUpdate.
 * UpdateValue also passes each new value and its timestamp on to a mapped tag of the same T.
 */
using System;

namespace roaster_core.InterfaceLibrary.AutomationDirect.Tag
{
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class TagG<T> : TagElement
    {
        protected T _MaxValue { get; set; }
        protected T _MinValue { get; set; }
        /// <summary>
        /// Only bool, short, ushort, string and double are recognised. Each of those branches
        /// writes TagType itself before returning the same code. Any other T returns NONE and
        /// leaves TagType and both bound fields unchanged here.
        /// </summary>
        protected TagTypes DetectTagType()
        {
            Type TypeToDetect = typeof(T);
            if (TypeToDetect == typeof(bool) || TypeToDetect == typeof(bool))
            {
                _MaxValue = (T)Convert.ChangeType(true, typeof(T));
                _MinValue = (T)Convert.ChangeType(false, typeof(T));
                TagType = TagTypes.BOOL;
                return TagTypes.BOOL;
            }

            else if (TypeToDetect == typeof(short)) // -32768; to 32767 )
            {
                _MaxValue = (T)Convert.ChangeType(Int16.MinValue, typeof(T)); ;
                _MinValue = (T)Convert.ChangeType(Int16.MaxValue, typeof(T)); ;
                TagType = TagTypes.INT16;
                return TagTypes.INT16;
            }

            else if (TypeToDetect == typeof(ushort))// 0; to 65535; 
            {
                _MaxValue = (T)Convert.ChangeType((ushort)0, typeof(T)); ;
                _MinValue = (T)Convert.ChangeType(UInt16.MaxValue, typeof(T)); ;
                TagType = TagTypes.UINT16;
                return TagTypes.UINT16;
            }

            else if (TypeToDetect == typeof(string))
            {
                // Converting a char to string yields a one-character string, so the bounds for a
                // string tag are strings of length one.
                _MaxValue = (T)Convert.ChangeType((char)'\0', typeof(T));
                _MinValue = (T)Convert.ChangeType((char)'\uFFFF', typeof(T));
                TagType = TagTypes.STRING;
                return TagTypes.STRING;
            }

            else if (TypeToDetect == typeof(Double))
            {
                _MaxValue = (T)Convert.ChangeType(Double.MinValue, typeof(T));
                _MinValue = (T)Convert.ChangeType(Double.MaxValue, typeof(T));
                TagType = TagTypes.FLOAT;
                return TagTypes.FLOAT;
            }

            return TagTypes.NONE;
        }

        /// <summary>
        /// This constructor passes a null address to the base and does not run DetectTagType, so
        /// TagType and the bound fields keep whatever values they already have.
        /// </summary>
        public TagG(string NewTagName = "", string NewCommonName = "")
            : base(null, NewTagName, NewCommonName)
        { }

        public TagG(string PLCAddres, string NewTagName = "", string NewCommonName = "")
            : base(PLCAddres, NewTagName, NewCommonName)
        {
            // For recognised types DetectTagType has already set TagType; assigning its return
            // value here also stores NONE for unrecognised types.
            TagType = DetectTagType();
        }

        public virtual T Value
        {
            get
            {
                // A null stored value reads as default(T), for example 0 for short, false for bool
                // and null for string.
                if (ObjectValue == null) { return default(T); }
                // A stored value of another convertible type is read as T; for example, an int 5
                // reads as short 5. A value that is outside T's range or cannot be converted makes
                // this line throw.
                T tt = (T)Convert.ChangeType(ObjectValue, typeof(T));
                return tt;
            }
            set
            {
                // The setter stamps the current UTC time but, unlike UpdateValue, does not forward
                // the value to MappedTag.
                ObjectValue = value;
                LastUpdate = DateTime.UtcNow;
            }
        }

        public void UpdateValue(T NewValue)
        {
            UpdateValue(NewValue, DateTime.UtcNow);
        }

        /// <summary>
        /// The mapped tag receives the same value and timestamp and forwards them to its own mapped
        /// tag, so every tag along a chain ends up with one shared timestamp.
        /// </summary>
        public virtual void UpdateValue(T NewValue, DateTime timestamp)
        {
            if (ObjectValue != null)
            {
                T OldValue = (T)Convert.ChangeType(ObjectValue, typeof(T));
            }
            ObjectValue = NewValue;
            LastUpdate = timestamp;
            if (MappedTag != null)
            {
                TagG<T> T2 = MappedTag as TagG<T>;
                T2.UpdateValue(NewValue, timestamp);
            }
        }

        public override string ToString()
        {
            // Formats through the Value getter, so a null stored value prints as default(T), for
            // example "0" for a short tag.
            return string.Format("{0}", this.Value);
        }
        public override void Refresh()
        {
            throw new NotImplementedException();
        }
		private string GetDebuggerDisplay()
		{
			// Reads Value, so the debugger view goes through the same conversion as the getter.
			return string.Format("{0}:{1} ({2})-\"{3}\"", this.TagName, this.Value, this.TagType, this.TagDescription);
		}
	}
}
