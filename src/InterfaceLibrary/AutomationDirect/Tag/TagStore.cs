/*
 * Serves as the abstract base for a tag collection. It holds polling blocks and indexes each
 * catalogued tag by device address, by name and in a flat list. It raises a change notification
 * under a lock. Subclasses supply the connection, refresh and element-adding logic, while
 * CatalogTag is the shared path that fills the three collections. Init prepares TagHistory with a
 * TimeStamp column, and CaptureValues snapshots the current raw values by tag name.
 */
using roaster_core.InterfaceLibrary.NORVIDORConnections;
using roaster_core.InterfaceLibrary.Polling;
using System.Collections.Generic;
using System.Data;

namespace roaster_core.InterfaceLibrary.AutomationDirect.Tag
{
    public abstract class TagStore
    {
        /// <summary>
        /// The lock is static, so it is shared by every TagStore instance and handlers raised
        /// through TagVC never run at the same time, even across stores.
        /// </summary>
        static object tagupdateLockEvent = new object();
        public delegate void StoreNotification(string NotificaitonString);
        public event StoreNotification StoreTagChangedValue;
        protected ConnectionBase _comms;

        public abstract void SetConnection(ConnectionBase comms);
        public abstract void Refresh();
        public abstract void AddElement(TagElement TE2Add);


        /// <summary>
        /// The null check runs outside the lock, and subscribed handlers run synchronously on the
        /// caller's thread while the lock is held.
        /// </summary>
        public void TagVC(string NotificaitonString)  // TagValueChangedNotification
        {
            if (StoreTagChangedValue != null)
            {
                lock (tagupdateLockEvent)
                {
                    StoreTagChangedValue(NotificaitonString);
                }
            }
        }
        public List<PollingTagBlock> TagBlocks { get { return _tagBlocks; } }
        public Dictionary<string, TagElement> TagAddressCatalog { get { return _allTagsByAddress; } }
        public Dictionary<string, TagElement> TagNameCatalog { get { return _allTagsByName; } }

        protected List<PollingTagBlock> _tagBlocks = new List<PollingTagBlock>();
        protected Dictionary<string, TagElement> _allTagsByAddress = new Dictionary<string, TagElement>();
        public List<TagElement> AllTags { get; set; } = new List<TagElement>();
        protected Dictionary<string, TagElement> _allTagsByName = new Dictionary<string, TagElement>();
        public DataTable TagHistory { get; set; } = new DataTable();

        public TagStore()
            : base()
        { }

        public void AddBlockToStore(PollingTagBlock tb2Add)
        {
            _tagBlocks.Add(tb2Add);
        }

        /// <summary>
        /// A tag is added only when both its address and its name are new, which keeps the two
        /// dictionaries and AllTags in step. If either key is a duplicate, the method returns false
        /// and adds nothing anywhere. A null address or name makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        protected bool CatalogTag(TagElement TagtoCatalog)
        {
            if(!_allTagsByAddress.ContainsKey(TagtoCatalog.DeviceDataAddress) && !_allTagsByName.ContainsKey(TagtoCatalog.TagName))
            {
                _allTagsByAddress.Add(TagtoCatalog.DeviceDataAddress, TagtoCatalog);
                _allTagsByName.Add(TagtoCatalog.TagName, TagtoCatalog);
                AllTags.Add(TagtoCatalog);
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Checks only the address index. A tag with a new address but an already used name reports
        /// false here, yet CatalogTag would still reject it.
        /// </summary>
        public bool ContainsTag(TagElement tag2Check)
        {
            return _allTagsByAddress.ContainsKey(tag2Check.DeviceDataAddress);
        }
        
        public bool Inited { get; set; }
        public System.DateTime Timestamp { get; internal set; }
        public long TotalBlockPollTime { get; protected set; }


        /// <summary>
        /// A second call tries to add another column named TimeStamp, which DataColumnCollection
        /// rejects with DuplicateNameException.
        /// </summary>
        public void Init()
        {
            Inited = true;
            TagHistory.Columns.Add(new DataColumn("TimeStamp", typeof(System.DateTime)));
        }
        public Dictionary<string, object> CaptureValues()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            // Values are the raw ObjectValue, not converted to each tag's T. Tags added through
            // CatalogTag have unique names, so Add meets no duplicate keys from them.
            AllTags.ForEach(x => data.Add(x.TagName, x.ObjectValue));
            return data;
        }
    }
}
