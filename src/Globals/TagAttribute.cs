using System;
using System.Linq;
using System.Security.Cryptography;

namespace roaster_core.Globals
{
    /// <summary>
    /// Attribute which describes an OPC tag.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class TagAttribute : Attribute
    {
        #region Private fields

        private string _tagAddress;
        private string _tagDescription;
        private string _tagName;
        private bool _writable;
        private bool _enableConfiguration;

        #endregion

        #region Constructor

        /// <summary>
        /// Named form: the properties are set by name.
        /// </summary>
        public TagAttribute()
        {
            EnableConfiguration = true;
        }

        /// <summary>
        /// Arguments that are null or empty leave their property at null rather than set to "".
        /// </summary>
        public TagAttribute(string txtAddres, string txtName, string txtDescrip, bool writable = false, bool EnableConfiguration = true)
        {
            this.EnableConfiguration = EnableConfiguration;
            if (!string.IsNullOrEmpty(txtAddres))
            {
                TagAddress = txtAddres;
            }

            if (!string.IsNullOrEmpty(txtDescrip))
            {
                TagDescription = txtDescrip;
            }

            if (!string.IsNullOrEmpty(txtName))
            {
                TagName = txtName;
            }

            Writable = writable;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the tag address.
        /// </summary>
        /// <value>The tag address.</value>
        public string TagAddress
        {
            get { return _tagAddress; }
            set { _tagAddress = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string TagDescription
        {
            get { return _tagDescription; }
            set { _tagDescription = value; }
        }

        /// <summary>
        /// Primary Key for the Tag
        /// </summary>
        public string TagName
        {
            get { return _tagName; }
            set { _tagName = value; }
        }

        public bool Writable
        {
            get { return _writable; }
            set { _writable = value; }
        }

        /// <summary>
        /// False for tags that are shown but not offered for configuration.
        /// </summary>
        public bool EnableConfiguration
        {
            get { return _enableConfiguration; }
            set { _enableConfiguration = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the [Tag] on public property T.method, or null if there is none. A property name
        /// that does not exist makes GetProperty return null, and the next call then throws.
        /// </summary>
        public static TagAttribute GetAttributeCustom<T>(string method) where T : class
        {
            return(TagAttribute) typeof (T)
                .GetProperty(method)
                .GetCustomAttributes(typeof (TagAttribute), false)
                .FirstOrDefault();
        }
        #endregion
    }
}
