using System;
using System.Collections.Generic;

using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using LoringLoggingStatic;
using System.Diagnostics;

namespace roaster_core.InterfaceLibrary.Polling
{
    /// <summary>
    /// Base for one device read: PollBlock times and reports the device read, and the group calls
    /// BlockPollReconcile after every block in the pass is read.
    /// </summary>
    public abstract class PollingTagBlock
    {
        public string Name => _name;

        private string _name = "";

        public PollingTagBlock(string BlockName = "PB")
        {
            _name = BlockName;
        }


        /// <summary>
        /// The level of validation pass for the first 
        /// pass will feed a status assignment
        /// after the BlockPollReconcile is called this
        /// may be either true or false
        /// </summary>
        private bool _pollSuccessful = false;



        /// <summary>
        /// This the method to implement once you are using
        /// the base class polling block.
        /// </summary>
        /// <returns></returns>
        protected abstract bool BlockPollDevice();

        /// <summary>
        /// Performs the validation test on a given tag
        /// to determine if the poll is OK for a given
        /// device implementation
        /// </summary>
        /// <returns></returns>
        public abstract void BlockPollReconcile(DateTime TimeStamp);


        private Stopwatch _pollTimer = new Stopwatch();

        public bool PollBlock()
        {
            // Cleared first so a read that throws leaves the block marked failed.
            _pollSuccessful = false;
            _pollTimer.Reset();
            _pollTimer.Start();

            _pollSuccessful = BlockPollDevice();

            _pollTimer.Stop();
          
            // Whole milliseconds, so a fast read counts as 0 in the group total.
            _lastPollTimeMS = _pollTimer.ElapsedMilliseconds;

            return _pollSuccessful;
        }

        long _lastPollTimeMS = 0;

        public long LastPollTimeMS => _lastPollTimeMS;

        public bool PollSuccessful
        {
            get { return _pollSuccessful; }
            set { _pollSuccessful = value; }
        }

        protected List<TagElement> _attachedTags = new List<TagElement>();
        protected Dictionary<string, TagElement> _lookupTags = new Dictionary<string, TagElement>();

        public List<TagElement> Elements => _attachedTags;

        public Dictionary<string, TagElement> ElementsByName => _lookupTags;

        public abstract bool CanElementBeAdded(TagElement tagAdded);

        public void AddElement(TagElement tagtoadd)
        {
            if (CanElementBeAdded(tagtoadd))
            {
                _attachedTags.Add(tagtoadd);

                // Keyed by device address; a second tag with the same address throws after the tag
                // is already in the list, leaving the two collections out of step.
                _lookupTags.Add(tagtoadd.DeviceDataAddress, tagtoadd);

                ElementAddUpdate(tagtoadd);
            }
            else
            {
                throw (new Exception("Adding a new tag failed. It could not added to the tag block"));
            }

        }
        
        protected abstract void ElementAddUpdate(TagElement tagAdded);

    }
}
