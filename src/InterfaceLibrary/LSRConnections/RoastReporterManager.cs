/*
 * RoastReporterManager turns the device list into HBRoaster devices, each paired with a recorder,
 * and starts polling them. The Record property starts or stops every recorder's report together. A
 * background thread started in the constructor runs a pass every two seconds: it reconnects
 * dropped roasters and refreshes the internet and mail-server status. While recording, each pass
 * also restarts the reports after one hour when email reports are on, or after 24 hours when they
 * are off. The device list is locked when rebuilt and copied under the same lock by the worker;
 * the recording flag and timestamps are read from both threads.
 */
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.InterfaceLibrary.DataAq;
using roaster_core.InterfaceLibrary.Device;
using roaster_core.InterfaceLibrary.LSRConnections;
using roaster_core.InterfaceLibrary.Polling;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace roaster_core.InterfaceLibrary.LSRConnections
{
    /// <summary>
    /// Owns the roaster devices and their roast-report recorders, whose sessions it polls, and
    /// runs a background thread that reconnects devices, checks network status and pauses
    /// recording on a schedule.
    /// </summary>
    public class RoastReporterManager
    {
        /// <summary>
        /// One recorder per captured roaster; Record finds a roaster's recorder by matching its
        /// Roaster reference.
        /// </summary>
        private List<DA_HBEngineRRCSV> _sessions;

        private List<DeviceInterface> _tagDevices = new List<DeviceInterface>();
        /// <summary>
        /// Times each background pass; _performanceSpan keeps the length of the latest pass.
        /// </summary>
        private Stopwatch _performanceSW = new Stopwatch();
        private TimeSpan _performanceSpan;
        private Thread _slowServicesManager;
        private bool _bkgndWorkOn;
        private DirectoryInfo _reportWriteDir;
        public bool DirectMode = false;
        private bool _disposed = false;
        private bool _recordAllSessions;
        private DateTime _startedRecording;
        private DateTime _stopRecording;
        private bool _isPolling;
        private bool _emailReports;

        /// <summary>
        /// Devices are captured before the worker thread starts; the parameterless constructor
        /// starts it with an empty device list.
        /// </summary>
        public RoastReporterManager(List<DeviceInterface> devices)
        {
            _sessions = new List<DA_HBEngineRRCSV>();
            CaptureRoasterDevices(devices);
            CommonConstructor();
        }
        public RoastReporterManager()
        {
            _sessions = new List<DA_HBEngineRRCSV>();
            CommonConstructor();
        }

        private void CommonConstructor()
        {
            _bkgndWorkOn = true;
            // A background thread, so it does not keep the process alive; it loops until ShutDown
            // clears _bkgndWorkOn.
            _slowServicesManager = new Thread(RRBkGndWorker);
            _slowServicesManager.Name = "ServicesManager";
            _slowServicesManager.IsBackground = true;
            _slowServicesManager.Start();
        }

        public List<DeviceInterface> Devices
        {
            get { return _tagDevices; }
        }

        public bool IsWorking { get; set; }
        public bool InternetStatus { get; private set; }
        public bool SendMailServerStatus { get; private set; }
        public DirectoryInfo ReportWriteDirectory { get => _reportWriteDir; set => _reportWriteDir = value; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Disposing only marks the object as disposed; the finalizer logs an error when it
            // finds an object that was never disposed.
            if (_disposed) return;
            _disposed = true;
        }

        ~RoastReporterManager()
        {
            if (!_disposed) LoringLogging.LoringLoggingStatic.LLog.AppLog.Error(DateTime.UtcNow.ToUniversalTime() + ": DTOR found undisposed object " + this.GetType().ToString());

            this.Dispose(false);
        }

        public void CaptureRoasterDevices(List<DeviceInterface> Devices)
        {
            // Stopping first turns recording off and disconnects the old devices before the lists
            // are rebuilt.
            this.StopAllSessions();
            _sessions.Clear();
            lock (_tagDevices) _tagDevices.Clear();
            for (int i = 0; i < Devices.Count; i++)
            {
                if (Devices[i] != null)
                {
                    switch (Devices[i].DeviceType)
                    {
                        default: break;
                        case DeviceTypes.ABMICRO:// Direct Connection
                            {
                                // The device's connection must implement ILSR_IP, since its IP is
                                // used to build the new HBRoaster.
                                HBRoaster tempRoaster = new HBRoaster(((ILSR_IP)Devices[i].Connection).DeviceIP);

                                // The caller's list entry is replaced, so the caller sees the new
                                // HBRoaster.
                                Devices[i] = tempRoaster;
                                lock (_tagDevices) _tagDevices.Add(tempRoaster);
                                _sessions.Add(new DA_HBEngineRRCSV(tempRoaster));
                            }
                            break;

                        case DeviceTypes.HBROASTER:
                            {
                                HBRoaster tempRoaster = Devices[i] as HBRoaster;
                                tempRoaster.Connect();
                                lock (_tagDevices) _tagDevices.Add(tempRoaster);
                                _sessions.Add(new DA_HBEngineRRCSV(tempRoaster));
                            }
                            break;
                    }
                }
            }
            // Connects and polls every roaster just captured; device types other than the two
            // handled are left out.
            this.StartAllSessions();
        }

        private void Connection_HasDisonnected(object sender, bool ConnectSuccess)
        {
            this.Record = _recordAllSessions;
        }

        private void Connection_HasConnected(object sender, bool ConnectSuccess)
        {
            this.Record = _recordAllSessions;
        }

        /// <summary>
        /// Setting this starts a roast report in ReportWriteDirectory, or stops it, for each connected
        /// HBRoaster without a communication error, and records the start or stop time; with none,
        /// the flag still changes but the timestamps stay as they were.
        /// </summary>
        public bool Record
        {
            get { return _recordAllSessions; }
            set
            {
                // The old value is kept so that only a change from false to true starts reports
                // and only a change from true to false stops them; setting the same value does
                // nothing.
                var RememberRecordingStatus = _recordAllSessions;
                _recordAllSessions = value;
                foreach (var devicei in Devices)
                {
                    if (devicei != null && devicei is HBRoaster)
                    {
                        if ((devicei.Connection.IsConnected == true) && (devicei.Connection.CommunicationError == false))
                        {
                            DA_HBEngineRRCSV recorder = _sessions.Find(r => r.Roaster == devicei);
                            if (RememberRecordingStatus == false && _recordAllSessions == true)
                            {
                                _startedRecording = DateTime.UtcNow;
                                // Recording starts the recorder's own polling afresh.
                                recorder.StopPolling();
                                recorder.SetOutputDirectory(_reportWriteDir);
                                recorder.StartRecording();
                            }
                            if (RememberRecordingStatus == true && _recordAllSessions == false)
                            {
                                _stopRecording = DateTime.UtcNow;
                                // Stopping the recording stops its polling, which goes on while
                                // the manager polls.
                                recorder.StopRecording();
                                if (_isPolling) recorder.StartPolling();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restoring Record to true opens a fresh report and resets _startedRecording, which
        /// restarts the worker's one-hour or 24-hour count. The method returns true in every case.
        /// </summary>
        public bool PauseRecordingSendEmail(bool SendEmail)
        {
            bool isRecording = this.Record;
            if (this.Record == true)
            {
                this.Record = false;
            }

            var retVal = true;
            if (SendEmail)
            {
                foreach (var device in Devices)
                {
                    if (device != null)
                        switch (device.DeviceType)
                        {
                            case DeviceTypes.HBROASTER:
                                break;
                            default:
                                break;
                        }

                }
            }
            this.Record = isRecording;
            return retVal;
        }

        /// <summary>
        /// Disconnected devices are connected before polling starts. _isPolling lets a later stop
        /// of recording resume a recorder's polling.
        /// </summary>
        public void StartAllSessions()
        {
            foreach (var tagDevice in Devices)
            {
                if (!tagDevice.Connection.IsConnected)
                {
                    tagDevice.Connect();
                }
            }
            foreach (var tagSession in _sessions)
            {
                // Each recorder starts its session with the same fixed 1500 argument.
                tagSession.StartPolling();
            }
            _isPolling = true;
        }

        public void StopAllSessions()
        {
            // Recording is stopped before polling and before the devices disconnect, so each
            // report is closed while its device is still connected.
            this.Record = false;

            foreach (DA_HBEngineRRCSV sessioni in _sessions)
            {
                sessioni.StopPolling();
            }
            foreach (var tagDevice in Devices)
            {
                if (tagDevice.Connection.IsConnected)
                {
                    tagDevice.Disconnect();
                }
            }
            _isPolling = false;
        }

        public bool IsPolling
        {
            get { return _isPolling; }
        }

        /// <summary>
        /// Has an effect only while sessions are not polling; the cast holds because only HBRoaster
        /// devices are ever added to _tagDevices.
        /// </summary>
        public void ManualRefreshAllBlocks()
        {
            if (!_isPolling)
                foreach (HBRoaster devicei in _tagDevices)
                {
                    if (!devicei.Connection.IsConnected)
                    {
                        devicei.Connect();
                    }
                }
        }

        public void ShutDown()
        {
            _bkgndWorkOn = false;
            // Waits at most 10 × 500 ms = 5 seconds for the worker to finish its current pass; the
            // worker's 2-second sleep normally fits within that.
            for (int i = 0; IsWorking && i < 10; i++)
            {
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Chooses the worker's restart period: one hour when true, 24 hours when false.
        /// </summary>
        public bool SendEmailReports
        {
            get { return _emailReports; }
            set { _emailReports = value; }
        }

        private void RRBkGndWorker(object data)
        {
            while (_bkgndWorkOn)
            {
                this.IsWorking = true;
                _performanceSW.Start();
                DeviceInterface[] devices;
                // The worker copies the list under the lock so that CaptureRoasterDevices can
                // rebuild it during a pass.
                lock (_tagDevices) devices = _tagDevices.ToArray();
                for (int i = 0; i < devices.Length; i++)
                {
                    if (devices[i] != null && devices[i].DeviceType == DeviceTypes.HBROASTER && !devices[i].Connection.IsConnected)
                    {
                        devices[i].Connect();
                    }
                }
                InternetStatus = NORVIDORConnections.IpTools.InternetIsConnected(null);
                SendMailServerStatus = LSRUDP.CheckLSRSendMailServer();
                _performanceSW.Start();
                if (this.Record)
                {
                    // Measured from the last start of recording. Example: with email reports on, a
                    // pass 61 minutes after the start sees about 1.02 hours and pauses, which
                    // resets the start time.
                    TimeSpan RecordingSpan = (DateTime.UtcNow - _startedRecording);
                    if (_emailReports)
                    {
                        if ((RecordingSpan.TotalHours) >= 1) PauseRecordingSendEmail(_emailReports);
                    }
                    else
                    {
                        if ((RecordingSpan.TotalHours) >= 24) PauseRecordingSendEmail(false);
                    }
                }
                // The stopwatch is reset so that the next pass is timed from zero.
                _performanceSpan = _performanceSW.Elapsed;
                _performanceSW.Reset();
                Thread.Sleep(2000);
            }
            this.IsWorking = false;
        }
    }
}
