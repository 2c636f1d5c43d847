/*
 * Binds a list of PollingGroup objects to one session guid, which each group stores so it can
 * report whether this session is polling. StartSession either has each group run its own
 * timer-driven polling, or runs a session timer and thread that pulse a shared lock object and
 * pass each pulse to every group's Strobe while the groups wait on strobes. StartSession and
 * StopSession block, rechecking every 500 ms, until the groups report the session running or
 * stopped. Dispose removes the session guid from every group.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using LoringLoggingStatic;

using System.Threading;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace roaster_core.InterfaceLibrary.Polling
{
    public class PollingSession
    {


        public PollingSession()
        {
        }

        private List<PollingGroup> _pollingGroups = new List<PollingGroup>();

        /// <summary>
        /// Key under which every added group keeps a running flag for this session;
        /// StartGroupPolling, WaitOnStrobe and StopSessionGroupPolling all receive it.
        /// </summary>
        private Guid _sessionGuid = Guid.NewGuid();

        public void AddPollGroup(PollingGroup pg2add)
        {
            if(pg2add !=null)
            {
                LLog.AppLog.Debug("************* Adding to poll group {0} to Session with GUID {1}", pg2add.Name, _sessionGuid);
                _pollingGroups.Add(pg2add);
                // RegisterSession ignores a guid it already holds, so adding the same group twice
                // keeps the first entry and its running flag, which starts as false.
                pg2add.RegisterSession(_sessionGuid, this);  //Overwrites the starting value!!!
            }
            else
            {
                LLog.AppLog.Error("AddPollGroup with ID {0} was null;", _sessionGuid);
            }
        }



        /// <summary>
        /// In strobe mode the session timer ticks every period ms after a 100 ms delay. Each group
        /// is still given a fixed 1500 ms timeout: WaitOnStrobe sets the group period to 1500 / 3 =
        /// 500, and the group waits 500 * 3 = 1500 ms per pulse before logging a timeout.
        /// </summary>
        public void StartSession(bool StartWithStrobe = false, int period = 1500)
        {
            if(StartWithStrobe)
            {
                _keepGroupPolling = true;
                _pollingThread = new Thread(GroupPulsePoll);
                _pollingThread.IsBackground = true;
                _pollingThread.Name = "Strobe Polling Group (" + period.ToString("0", CultureInfo.InvariantCulture);
                _pollingThread.Start();
                _pgTimer = new Timer(PulseTick, _ae, _dueTime, period);
            }
            foreach (var pg in _pollingGroups)
            {   
                if(pg!=null)
                {
                    if(!StartWithStrobe)
                    {
                        LLog.AppLog.Debug("Starting Session with GUID {0} at {1}", pg.PollingGroupGuid, pg.Period);
                        pg.StartGroupPolling(_sessionGuid);
                    }
                    else
                    if (StartWithStrobe)
                    {
                        LLog.AppLog.Debug("Starting Strobe Session with GUID {0}", pg.PollingGroupGuid);
                        pg.WaitOnStrobe(_sessionGuid, 1500);
                    }
                }
               
            }

            _isPolling = false;
            bool areThereRunningSessions = false;

            // Returns only after every non-null group reports this session as polling; with no
            // groups the loop is skipped. A group that never marks the session running keeps this
            // loop sleeping.
            while (areThereRunningSessions == false && _pollingGroups.Count > 0)
            {
                areThereRunningSessions = true;
                foreach (var pg in _pollingGroups)
                {
                    if ( pg != null && !pg.IsSessionPolling(_sessionGuid))
                    {
                        areThereRunningSessions = false;
                        Thread.Sleep(500);
                        break;
                    }
                }
                
            }

            _isPolling = true;
        }

        public void StopSession()
        {
            foreach (var pg in _pollingGroups)
            {
                pg.StopSessionGroupPolling(_sessionGuid);
            }

            _isPolling = true;

            bool areThereSessionsStillRunning = false;

            // Despite its name, the flag becomes true once every group reports this session
            // stopped.
            while (areThereSessionsStillRunning == false && _pollingGroups.Count > 0)
            {
                // All is true only once every group has stopped polling this session.
                bool allStopped = _pollingGroups.All((c) => { return !c.IsSessionPolling(_sessionGuid); ; });
                if(!allStopped)
                {
                    Thread.Sleep(500);

                }
                else
                {
                    areThereSessionsStillRunning = true;
                }
               
               
            }

            // Only strobe mode sets this flag. The timer is disposed first so no further tick
            // arrives, then one last pulse wakes the thread from Monitor.Wait; it strobes the
            // groups once more, sees the flag cleared and exits, which Join waits for.
            if (_keepGroupPolling)
            {
                _keepGroupPolling = false;

                if (_pgTimer != null)
                {
                    _pgTimer.Dispose();
                    _pgTimer = null;
                }

                lock (pulseOne)
                {
                    pulseOne.Timestamp = DateTime.UtcNow;
                    Monitor.Pulse(pulseOne);
                }

                _pollingThread.Join();

                LLog.AppLog.Debug("Strobe polling is now done.");
            }

            _isPolling = false;
            LLog.AppLog.Debug("All sessions are done polling.");
        }


        bool _isPolling = false;

        public bool IsPolling => _isPolling;



        #region Code for a complex polling procedure
        // See PollingGroup.StopSessionGroupPolling and
        // PollingGroup.Strobe
        bool _keepGroupPolling = false;
        int _dueTime = 100;
        AutoResetEvent _ae = new AutoResetEvent(false);
        Timer _pgTimer;
        Thread _pollingThread;



        /// <summary>
        /// Lock and monitor shared by PulseTick, GroupPulsePoll and StopSession; Timestamp carries
        /// the tick time to the polling thread and is cleared after use.
        /// </summary>
        private PollingGroup.StrobeObject pulseOne = new PollingGroup.StrobeObject();
        DateTime _pulseTime = DateTime.UtcNow;

        /// <summary>
        /// Each pass waits up to 4500 ms for a pulse. On a pulse the tick timestamp goes to every
        /// group's Strobe while the lock is held; on a timeout only an error is logged and the loop
        /// waits again.
        /// </summary>
        public void GroupPulsePoll()
        {


            while (_keepGroupPolling)
            {
                lock (pulseOne)
                {
                    bool hadALocalStrobe = Monitor.Wait(pulseOne, 4500);


                    if (hadALocalStrobe)
                        LLog.AppLog.Debug($"Strobe Pong: Poll Group Woke from a pulse {DateTime.UtcNow:o}");
                    else
                        LLog.AppLog.Error("Strobe Group Timeout - Not Pulsed");

                    if (hadALocalStrobe)
                    {
                        _pollingGroups.ForEach((pg) =>
                        {
                            pg.Strobe(pulseOne.Timestamp);
                        });

                        pulseOne.Timestamp = null;
                    }
                }
            }

            LLog.AppLog.Debug("Strobe Poll Group Thread is exiting");



        }



        /// <summary>
        /// Timer callback: the timestamp is set inside the lock so the woken thread reads the value
        /// for this tick.
        /// </summary>
        private void PulseTick(object stateInfo)
        {
            lock (pulseOne)
            {
                pulseOne.Timestamp = DateTime.UtcNow;
                Monitor.Pulse(pulseOne);
            }
            ///Ok this becomes our strobe now we calculate our time offset here
            DateTime timeN = DateTime.UtcNow;
            TimeSpan diff = timeN - _pulseTime;
            _pulseTime = timeN;

            AutoResetEvent a = (AutoResetEvent)stateInfo;
        }
        #endregion

        private bool _disposed = false;

        public void Dispose()
        {
            //This object will be cleaned up by the Dispose method.
            //Therefore, you should call GC.SupressFinalize to
            //take this object off the finalization queue 
            //and prevent finalization code for this object
            //from executing a second time.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Runs once; it only unregisters the session from each group and does not stop any polling
        /// thread or timer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

             
            foreach(var pg in _pollingGroups)
            {
                pg.UnregisterSession(_sessionGuid);
            }

            _disposed = true;



        }


        ~PollingSession()
        {
            if(_disposed == false)
            {
                // Logs when the object is finalized without Dispose having been called.
                LLog.AppLog.Error(DateTime.UtcNow.ToUniversalTime() + ": DTOR found undisposed object " + typeof(PollingSession).FullName);
            }

            Dispose(false);
        }
    }
}
