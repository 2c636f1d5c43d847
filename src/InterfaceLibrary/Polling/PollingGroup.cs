using System;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics;
using LoringLogging;
using LoringLoggingStatic;


namespace roaster_core.InterfaceLibrary.Polling
{
    /// <summary>
    /// Runs its blocks in order on one background thread, woken either by its own timer or by
    /// Strobe from outside; several sessions can be tracked against the one group.
    /// </summary>
    public class PollingGroup : IDisposable
    {
        public PollingGroup(string GroupName = "PollGroup", int DueTime = 100, int Period = -1 )
        {
            _name = GroupName;
            _dueTime = DueTime;
            _period = Period;
            // The group's own guid is registered with no session, so the single instance
            // StartGroupPolling and StopAllPolling overloads find a running flag to set.
            _psParentDictionary.Add(_pollingGroupGuid, null);
            _psIsRunning.Add(_pollingGroupGuid, false);
        }

        /// <summary>
        /// Allows users to add a session lookup and 
        /// specify where it belongs
        /// </summary>
        /// <param name="guid2Register"></param>
        /// <param name="ptr2Session"></param>
        public void RegisterSession(Guid guid2Register, PollingSession ptr2Session)
        {
            if(guid2Register == Guid.Empty || ptr2Session == null)
            {
                throw (new Exception("Session was registered with an invalid guid or pointer. Contact program author" ));
            }
            // A guid already registered is ignored rather than replaced, so registering the same
            // session twice keeps the first pointer.
            if(!_psParentDictionary.ContainsKey(guid2Register))
            {
                _psParentDictionary.Add(guid2Register, ptr2Session);
                _psIsRunning.Add(guid2Register, false);
            }
        }

        public void UnregisterSession(Guid guid2Unregister)
        {
            if (_psParentDictionary.ContainsKey(guid2Unregister))
            {
                _psParentDictionary.Remove(guid2Unregister);
                _psIsRunning.Remove(guid2Unregister);
            }
        }

        private Dictionary<Guid, PollingSession> _psParentDictionary = new Dictionary<Guid, PollingSession>();

        private Dictionary<Guid, bool> _psIsRunning = new Dictionary<Guid, bool>();

        public string Name
        {
            get { return _name; }
        }

        private string _name = "";

        private List<PollingTagBlock> _groupBlocks = new List<PollingTagBlock>();
        private Dictionary<string, PollingTagBlock> _dicGroupBlocks = new Dictionary<string, PollingTagBlock>();

        public List<PollingTagBlock> Blocks
        {
            get { return _groupBlocks;  }
            
        }

        public int NumberBlocks
        {
            get { return _groupBlocks.Count; }
        }

        public bool IsSessionPolling(Guid SessionGUID)
        {
            return _psIsRunning.ContainsKey(SessionGUID) ? _psIsRunning[SessionGUID] : false;
        }
    



        //Do an infinite poll including a sleep time
        private bool _keepGroupPolling ;
        private bool _pulsePollingOK ;

        /// <summary>
        /// Delay in ms to wait before commencing polling of the group
        /// at startup.
        /// </summary>
        public int DueTime
        {
            get { return _dueTime; }
            set { _dueTime = value; }
        }
        


        /// <summary>
        /// Polling interval in milliseconds
        /// </summary>
        public long Period
        {
            get { return _period; }
            set
            {
                _period = value;
                // Only a live timer is retimed, and only for a positive period; with zero or less
                // the new value waits for the next start. The change fires at once (due time 0).
                if (_pgTimer != null && _ae != null && _period > 0)
                {
                    _pgTimer.Change(0, _period);

                }
            }
        }


        /// <summary>
        /// Starts a polling group using the guid from this polling group (use single instance polling groups)
        /// </summary>
        public void StartGroupPolling()
        {
            StartGroupPolling(_pollingGroupGuid);
        }

        /// <summary>
        /// Starts a polling group given a session guid for usage by 
        /// a collection of sessions (use const session guids in applications)
        /// </summary>
        /// <param name="SessionGUID"></param>
        public void StartGroupPolling(Guid SessionGUID)
        {
            // Only one poll thread per group; a second start under any session guid is logged and
            // ignored, and that session's running flag stays false.
            if (!_keepGroupPolling)
            {
                _keepGroupPolling = true;
                _pulsePollingOK = true;
            
                // A period of -1 makes the timer fire once after the due time and then stop, so
                // later passes need Strobe.
                _pgTimer = new Timer(PulseTick, _ae, _dueTime, _period);
                // An unregistered session guid still starts polling, but IsSessionPolling keeps
                // reporting false for it.
                if(_psIsRunning.ContainsKey(SessionGUID))
                {
                    _psIsRunning[SessionGUID] = true;
                }
                _pollingThread = new Thread(GroupPulsePoll);
                _pollingThread.IsBackground = true;
                _pollingThread.Name = "Polling Group (" + Period.ToString("0", CultureInfo.InvariantCulture) + ") Group: " + _pollingGroupGuid.ToString();
                _pollingThread.Start();
            }
            else
            {
                ///For debug only since the app has to manage re-starting things
                LLog.AppLog.Error("Overlap Group Polling Start");
            }


        }

        public  void WaitOnStrobe(int timeout = -1)
        {
            WaitOnStrobe(_pollingGroupGuid, timeout);
        }

        public void WaitOnStrobe(Guid SessionGUID, int timeout = -1)
        {
            // The timeout becomes the period because the poll loop waits three periods before
            // logging a timeout: 1500 ms gives a period of 500 and a 1500 ms wait. Zero or
            // negative waits with no timeout.
            if (timeout > 0)
            {
                // This is overwritten even when the group is already polling, so the live loop
                // picks up the new wait time.
                _period = timeout / 3;
            }
            else
            {
                _period = -1;
            }

            if (!_keepGroupPolling)
            {
                _keepGroupPolling = true;
                _pulsePollingOK = true;
            
               
                if (_psIsRunning.ContainsKey(SessionGUID))
                {
                    _psIsRunning[SessionGUID] = true;
                }
                _pollingThread = new Thread(GroupPulsePoll);
                _pollingThread.IsBackground = true;
                _pollingThread.Name = "Polling Group (" + Period.ToString("0", CultureInfo.InvariantCulture) + ") Group: " + _pollingGroupGuid.ToString();
                _pollingThread.Start();
            }
            else
            {
                ///For debug only since the app has to manage re-starting things
                LLog.AppLog.Error("Overlap Group Polling Start");
            }


        }

        /// <summary>
        /// Similar to Pulse but allows for user polling sessions to be done via a 
        /// "sender" thread
        /// </summary>
        public void Strobe(DateTime? timestamp = null)
        {
            DateTime timeS = timestamp.HasValue ? timestamp.Value : DateTime.UtcNow;
            // Timestamp is set under the same lock the poll loop waits on, so the pass that this
            // pulse wakes reads this value.
            lock (pulseOne)
            {
                pulseOne.Timestamp = timeS;
                _pingCounter++;
                _pongCounter = _pingCounter;

                // Monitor.Pulse wakes only a thread already waiting; a strobe sent while a pass is
                // still running is lost, not queued.
                Monitor.Pulse(pulseOne);
            }
            ///Ok this becomes our strobe now we calculate our time offset here
            DateTime timeN = DateTime.UtcNow;
            TimeSpan diff = timeN - _pulseTime;
            _pulseTime = timeN;

        }

        /// <summary>
        /// Every Period specified in the constructor this method
        /// is the ticker that starts our background polling event.
        /// </summary>
        /// <param name="stateInfo"></param>
        private void PulseTick(object stateInfo)
        {
            // Timer ticks carry no timestamp, so a pass woken here stamps with the time PollGroup
            // starts, unless a timestamp is still pending from a strobe.
            lock (pulseOne)
            {
                _pingCounter++;
                _pongCounter = _pingCounter;

                Monitor.Pulse(pulseOne);
            }
            ///Ok this becomes our strobe now we calculate our time offset here
            DateTime timeN = DateTime.UtcNow;
            TimeSpan diff = timeN - _pulseTime;
            _pulseTime = timeN;

            AutoResetEvent a = (AutoResetEvent)stateInfo;
        }

        public void BlockUntil(int BlockWaitTime = 0)
        {
            // A negative wait time returns without blocking rather than waiting forever.
            if (BlockWaitTime >= 0)
                _ae.WaitOne(BlockWaitTime);
        }

        public void StopAllPolling()
        {
            StopSessionGroupPolling(_pollingGroupGuid);
        }

        public void StopSessionGroupPolling(Guid sessionGuid)
        {
            LLog.AppLog.Debug("Stop Session GroupPolling {0}", sessionGuid);
            // Stopping under any session stops the whole group for every session, but only the
            // given session's flag is cleared.
            if (_keepGroupPolling)
            {
                _keepGroupPolling = false;
                if (_psIsRunning.ContainsKey(sessionGuid))
                {
                    _psIsRunning[sessionGuid] = false;
                }

                // The timer is disposed before the final pulse so no tick can wake the loop after
                // the flag is cleared.
                if (_pgTimer != null)
                {
                    _pgTimer.Dispose();
                    _pgTimer = null;
                }

                // This pulse wakes the loop so it sees the flag and exits; without it Join would
                // wait up to three periods, or forever with no period.
                lock (pulseOne)
                {
                    pulseOne.Timestamp = DateTime.UtcNow;
                    Monitor.Pulse(pulseOne);
                }
                
                // Blocks until the current pass, including any GroupPollingFinished handlers, has
                // finished.
                _pollingThread.Join();

                _pulsePollingOK = false;
            }
            else
            {
                ///For debug only since the app has to manage this
                LLog.AppLog.Error("Overlap Group Polling Stop");
            }
        }




        int _dueTime = 100;

        ushort _pingCounter = 0;
        ushort _pongCounter = 1;




        private AutoResetEvent _ae = new AutoResetEvent(false);

        private Timer _pgTimer;

        long _period = 1000;
        private Thread _pollingThread;


        DateTime _pulseTime = DateTime.UtcNow;

        StrobeObject pulseOne = new StrobeObject();


        /// <summary>
        /// Wraps the time stamp of the public strobe because
        /// sometimes that timestamp is null.
        /// </summary>
        public class StrobeObject
        {
            public DateTime? Timestamp { get; set; }
        }

        /// <summary>
        ///Internal polling driver 
        /// </summary>

        public void GroupPulsePoll()
        {
            bool hadALocalStrobe = false;

            // The flag is read without a lock; a stop takes effect after the current wait or pass
            // ends.
            while (_keepGroupPolling)
            {
                lock (pulseOne)
                {
                    hadALocalStrobe = false;
                    if (!_keepGroupPolling)
                        break;
                    if (_period > 0)
                    {
                        // For example a 500 ms period allows 1500 ms without a pulse before a
                        // timeout is logged and the pass skipped.
                        hadALocalStrobe = Monitor.Wait(pulseOne, (int)(_period * 3));
                    }
                    else
                    {
                        hadALocalStrobe = Monitor.Wait(pulseOne);
                    }

                    _pongCounter++;
                    if (hadALocalStrobe)
                        LLog.AppLog.Debug($"Pong: Poll Group Woke from a pulse {DateTime.UtcNow:o}");
                    else
                        LLog.AppLog.Error("Group Timeout - Not Pulsed");



                    // A timed-out wait polls nothing and leaves the last OK status in place.
                    if (hadALocalStrobe)
                    {
                        _pulsePollingOK = PollGroup(pulseOne.Timestamp);
                        // Cleared so a later timer tick does not reuse a strobe's timestamp.
                        pulseOne.Timestamp = null;
                    }

                }
                   

            }
        }

        public Task<bool>PollGroupAsync(DateTime? suggestedTimeStamp = null)
        {
            LLog.AppLog.Info($"PollGroupAsync TimeStamp {DateTime.UtcNow:o}");
            return Task.Run(() => { return PollGroup(suggestedTimeStamp); }) ;

        }

        /// <summary>
        /// Allows the running of polling groups 
        /// </summary>
        /// <param name="suggestedTimeStamp"></param>
        /// <returns></returns>
        public bool PollGroup(DateTime? suggestedTimeStamp = null)
        {
            bool allBlocksOk = true;
            long sumPollTime = 0;

            if (suggestedTimeStamp != null)
            {
                _timestamp = suggestedTimeStamp.Value;
            }
            else
            {
                _timestamp = DateTime.UtcNow;
            }

            foreach (var pb2Poll in _groupBlocks)
            {
                allBlocksOk = pb2Poll.PollBlock() && allBlocksOk  ;
                sumPollTime += pb2Poll.LastPollTimeMS;
            }

            // The sum of per-block times, not wall time for the pass.
            _lastGroupPollTime = sumPollTime;

            // Reconcile runs only after every block is read, so all blocks get the same timestamp
            // and see a complete pass.
            foreach (var pb2Poll in _groupBlocks)
            {
                pb2Poll.BlockPollReconcile(_timestamp);
            }

            // Handlers run on the polling thread while the pulse lock is held; a slow handler
            // delays the next pass and a strobe arriving meanwhile is dropped.
            if(GroupPollingFinished != null)
            {
                GroupPollingFinished();  //Sync call since I don't know of a complex scenario that wouldn't require us to
                                         //throw if an async threads are happening and way lead to an undefined 
                                         //state machine state.

            }

            return allBlocksOk;
        }


        /// <summary>
        /// This method was constructed since sometimes many tags are 
        /// being polled and only one or some are on events are being needed
        /// to be parsed.   This is the method to use rather than using the public class member
        /// group blocks.....
        /// </summary>
        /// <param name="pb2Add"></param>
        public void AddPollBlock(PollingTagBlock pb2Add)
        {
            _groupBlocks.Add(pb2Add);

            if (!_dicGroupBlocks.ContainsKey(pb2Add.Name))
            {
                _dicGroupBlocks.Add(pb2Add.Name, pb2Add);
            }
            else
            {
                // Duplicate names get the block count appended: a second "PB" added as the third
                // block is keyed "PB003". Adding a third block with the same name again can still
                // collide and throw.
                var newKey = pb2Add.Name + _groupBlocks.ToList().Count.ToString("000", CultureInfo.InvariantCulture);
                _dicGroupBlocks.Add(newKey, pb2Add);
            }
        }
        private long _lastGroupPollTime = 0;

        public long PollTime_ms => _lastGroupPollTime;


        public bool IsBkgndPolling => _keepGroupPolling;

        public bool IsBkgndPollingOK => _keepGroupPolling && _pulsePollingOK;

        DateTime _timestamp ;

        /// <summary>
        /// Post Condition: Timestamp is DateTime when last poll was executed.
        /// </summary>
        public DateTime Timestamp => _timestamp;


        public delegate void PollEvent();

        public event PollEvent GroupPollingFinished;

        private Guid _pollingGroupGuid = Guid.NewGuid();


        /// <summary>
        /// Polling group guid;
        /// </summary>
        public Guid PollingGroupGuid { get { return _pollingGroupGuid; }  set { _pollingGroupGuid = value; } }
        #region IDisposable Support

        public void Dispose()
        {
            if(_pgTimer != null)
            {
                _pgTimer.Dispose() ;
            }

            if(_ae!= null)
            {
                _ae.Dispose() ;
            }

            if(_keepGroupPolling)
            {
                // The timer and event are already disposed here; stopping still pulses and joins
                // the thread.
                StopAllPolling();
                _pulsePollingOK = false;
            }

      
            if (_pollingThread != null)
            {
                _pollingThread = null;
            }
          
        }

        #endregion
    }
}
