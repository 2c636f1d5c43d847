/*
 * Polls a roaster controller over Modbus in seven polling groups and merges every group's tag
 * values into one shared RRModbusCSV record. The record can also be appended as CSV rows to a log
 * file. The diagnostics group runs every second and drives the output: each tick it forks a fresh
 * copy of the record, packs the diagnostic tags into it, stamps it and raises DataReady. The
 * warnings and faults groups run only when that tick sees their flags set. The API control group
 * runs every six seconds and strobes the 300s group, which in turn strobes the 800s group; config
 * tags are refreshed on their own interval. StartRecording must write the file header before any
 * row is appended, so it writes the header, subscribes the row writer and only then starts the
 * session.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Stores;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Polling;
using roaster_core.Models;
using roaster_core.Utils;
using CsvHelper;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace roaster_core.InterfaceLibrary.DataAq
{
	/// <summary>
	/// The shared base supplies the polling session (_diagSession), the output file (_outputCSV),
	/// the naming flag and PrefixEmpty used below.
	/// </summary>
	public class DA_HBEngineRRCSV : DA_EngineCSVBase, IDataAqEngine
	{
		/// <summary>
		/// Interval of the diagnostics group, so a recording gets at most one CSV row per 1000 ms
		/// tick.
		/// </summary>
		private const int DATA_AQ_POLL_ms = 1000;

		/// <summary>
		/// Interval of the API control group, which starts the 300s and 800s strobe chain.
		/// </summary>
		private const int CONTROL_POLL_ms = 6000;

		/// <summary>
		/// Interval of the config group.
		/// </summary>
		private const int CONFIG_POLL_ms = 10505;

		/// <summary>
		/// Each TagStore below holds the tags of one group, and its TagBlocks are what the
		/// PollingGroup of the same name polls.
		/// </summary>
		public TagStore DiagnosticTags { get; private set; }

		public PollingGroup DiagnosticsGroup { get; private set; }

		public PollingGroup WarningsGroup { get; private set; }

		public TagStore WarningsTags { get; private set; }

		public TagStore FaultTags { get; private set; }

		public PollingGroup FaultsGroup { get; private set; }

		public TagStore ConfigTags { get; private set; }

		public PollingGroup ConfigsGroup { get; private set; }

		public TagStore APIControlTags { get; private set; }

		public PollingGroup APIControlGroup { get; private set; }

		/// <summary>
		/// Holds the state flags WARN_EXISTS, F0_FAULTEXISTS and F1_FAULTEXISTS that the
		/// diagnostics handler checks, so those checks see values up to one API control chain old.
		/// </summary>
		public TagStore APIControlTags_300s { get; private set; }

		public PollingGroup APIControlGroup_300s { get; private set; }

		public TagStore APIControlTags_800s { get; private set; }

		public PollingGroup APIControlGroup_800s { get; private set; }

		/// <summary>
		/// Stores, connections and the flag tags are bound to this roaster in the constructor, and
		/// assigning another roaster later does not rebind them.
		/// </summary>
		public HBRoaster Roaster
		{
			get
			{
				return _roaster;
			}
			set
			{
				_roaster = value;
			}
		}

		/// <summary>
		/// Raised once per diagnostics tick with the current record, and StartRecording attaches
		/// the CSV row writer to it.
		/// </summary>
		public event DataEvent DataReady;

		private HBRoaster _roaster;

		/// <summary>
		/// Receives values from every group, so values from slower groups stay in the record and
		/// carry into each later row until their group polls again.
		/// </summary>
		private RRModbusCSV _roasterData = new RRModbusCSV();

		/// <summary>
		/// Holds the record that the previous tick raised, after the current tick has replaced
		/// _roasterData with a copy of it.
		/// </summary>
		private RRModbusCSV _previousData;

		/// <summary>
		/// Serializes PackData, because all seven group handlers write into the same record.
		/// </summary>
		private object _lockPackData = new object();

		public DA_HBEngineRRCSV(HBRoaster roaster)
		{
			Roaster = roaster;
			// Every group, store and tag must exist before the first session starts, so they are
			// all built here.
			BuildDiagnosticsPollGroup();
			// Default file name; StartFileOutput replaces it only when the RR name format is on.
			_outputCSV = new FileInfo(DA_EngineBase.BuildFileName());
		}

		/// <summary>
		/// Second step of the API control chain: it packs the API control tags, then triggers the
		/// 300s group.
		/// </summary>
		private void APIControlGroup_GroupPollingFinished()
		{
			EnsureRoasterData();
			PackData(APIControlTags, _roasterData);

			// Only this strobe runs the 300s group, so it refreshes only after an API control poll
			// completes.
			this.APIControlGroup_300s.Strobe(null);
		}

		/// <summary>
		/// Packs the 300s tags, then triggers the 800s group, so one six-second cycle runs API
		/// control, then 300s, then 800s.
		/// </summary>
		private void APIControlGroup_300s_GroupPollingFinished()
		{
			EnsureRoasterData();
			PackData(APIControlTags_300s, _roasterData);

			// The 800s group runs only from this strobe, so a failure earlier in the chain also
			// leaves 800s values unchanged.
			this.APIControlGroup_800s.Strobe(null);
		}

		/// <summary>
		/// Last step of the chain; it packs the 800s tags and triggers nothing.
		/// </summary>
		private void APIControlGroup_800s_GroupPollingFinished()
		{
			EnsureRoasterData();
			PackData(APIControlTags_800s, _roasterData);
		}

		/// <summary>
		/// Packs config values on their own interval and when StartPolling strobes this group.
		/// </summary>
		private void ConfigsGroup_GroupPollingFinished()
		{
			EnsureRoasterData();
			PackData(ConfigTags, _roasterData);
		}

		/// <summary>
		/// Runs only after the diagnostics handler strobes it; the record keeps the last fault
		/// values until the next such strobe.
		/// </summary>
		private void FaultsGroup_GroupPollingFinished()
		{
			EnsureRoasterData();
			PackData(FaultTags, _roasterData);
		}

		/// <summary>
		/// Runs only when WARN_EXISTS was set on a diagnostics tick, so warning values in the rows
		/// can be stale while the flag is clear.
		/// </summary>
		private void WarningsGroup_GroupPollingFinished()
		{
			EnsureRoasterData();
			PackData(WarningsTags, _roasterData);
		}

		//Datagroup 1000ms.
		private void _diagnosticPollGroup_FinishedPolling()
		{
			// Builds one output row per diagnostics tick, and a null record is first replaced with
			// an empty one.
			EnsureRoasterData();
			//Synch deepcopy objects.
			this._previousData = this._roasterData;
			// Packs later in this tick go into the copy, while the record raised last tick stays
			// as _previousData; the copy starts with every value the slower groups have packed so
			// far.
			_roasterData = this._previousData.DeepCopy();
			//Call the Datagroup tag addresses.
			PackData(DiagnosticTags, _roasterData);
			// The record carries the diagnostics group's time; other groups pack values only.
			this._roasterData.Timestamp = this.DiagnosticsGroup.Timestamp;
			//Warnings
			if(this._roaster.Warnings.WARN_EXISTS.Value)
			{
				// Logged on every tick while the flag stays set, so the warnings group is polled
				// once per second for as long as warnings exist.
				RalrinorLoggingStatic.LLog.AppLog.Debug("Polling Warning!!!");
				this.WarningsGroup.Strobe(null);
			}
			//Faults
			if(this._roaster.Faults.F0_FAULTEXISTS.Value || this._roaster.Faults.F1_FAULTEXISTS.Value)
			{
				// Either fault word being set is enough to poll all fault tags.
				RalrinorLoggingStatic.LLog.AppLog.Debug("Polling Faults!!!");
				this.FaultsGroup.Strobe(null);
			}
			// The timestamp and values are packed before the event is raised, so a subscriber
			// always gets a complete row.
			DataReady?.Invoke(_roasterData);
		}

		/// <summary>
		/// Guards each handler so that PackData never receives a null record.
		/// </summary>
		private void EnsureRoasterData()
		{
			if (this._roasterData == null)
				this._roasterData = new RRModbusCSV();
		}
		
		// Build Polling groups upon object creation.
		private void BuildDiagnosticsPollGroup(MB_Connection mbconn = null)
		{
			// Only this group produces rows, and an interval of -1 below marks groups that this
			// class runs only through Strobe calls.
			this.DiagnosticsGroup = new PollingGroup("Diagnostics", 100, DATA_AQ_POLL_ms);
			this.DiagnosticsGroup.GroupPollingFinished += new PollingGroup.PollEvent(this._diagnosticPollGroup_FinishedPolling);
			
			this.WarningsGroup = new PollingGroup("Warnings", 100, -1);
			this.WarningsGroup.GroupPollingFinished += new PollingGroup.PollEvent(WarningsGroup_GroupPollingFinished);
			
			this.FaultsGroup = new PollingGroup("Faults", 100, -1);
			this.FaultsGroup.GroupPollingFinished += new PollingGroup.PollEvent(FaultsGroup_GroupPollingFinished);

			this.ConfigsGroup = new PollingGroup("Configs", 100, CONFIG_POLL_ms);
			this.ConfigsGroup.GroupPollingFinished += new PollingGroup.PollEvent(ConfigsGroup_GroupPollingFinished);
			
			// API control is the only timed group using 500 rather than 100 as its second
			// argument.
			this.APIControlGroup = new PollingGroup("APIControl", 500, CONTROL_POLL_ms);
			this.APIControlGroup.GroupPollingFinished += new PollingGroup.PollEvent(APIControlGroup_GroupPollingFinished);
			
			// Runs only when APIControlGroup_GroupPollingFinished strobes it.
			this.APIControlGroup_300s = new PollingGroup("APIControl 300s", 100, -1);
			this.APIControlGroup_300s.GroupPollingFinished += new PollingGroup.PollEvent(APIControlGroup_300s_GroupPollingFinished);
			
			this.APIControlGroup_800s = new PollingGroup("APIControl 800s", 100, -1);
			this.APIControlGroup_800s.GroupPollingFinished += new PollingGroup.PollEvent(APIControlGroup_800s_GroupPollingFinished);

			// Each store gets the optional connection argument and then is pointed at the
			// roaster's Modbus interface.
			this.DiagnosticTags = new MB_Store(mbconn);
			this.DiagnosticTags.SetConnection(Roaster.MBIpInterface);

			this.WarningsTags = new MB_Store(mbconn);
			this.WarningsTags.SetConnection(Roaster.MBIpInterface);
			
			this.FaultTags = new MB_Store(mbconn);
			this.FaultTags.SetConnection(Roaster.MBIpInterface);
			
			this.ConfigTags = new MB_Store(mbconn);
			this.ConfigTags.SetConnection(Roaster.MBIpInterface);

			this.APIControlTags = new MB_Store(mbconn);
			this.APIControlTags.SetConnection(this.Roaster.MBIpInterface);

			this.APIControlTags_300s = new MB_Store(mbconn);
			this.APIControlTags_300s.SetConnection(this.Roaster.MBIpInterface);

			this.APIControlTags_800s = new MB_Store(mbconn);
			this.APIControlTags_800s.SetConnection(this.Roaster.MBIpInterface);
			
			#region Add tags
			//Diagnostic Tags: 
			#region Diagnostics_Inputs 
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWPlantAirOk);
			// The diagnostics store collects digital inputs, outputs and thermocouple values,
			// which makes up the row data read every second.
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWLowGasOKDSI);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWChafHighTemp);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWCombPSDSI);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWUtilWaterOK);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWHighGasOKCS);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWCircONDSI);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWDchgeCLSD);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.FLAME_ON);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SW_E_STOP_ON);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWPrgGTCLSD);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWDisch2OPN);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.VFDDrumDriveOK);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWPrgGTOPN);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWBCUFaulted);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.DIN_15_SPARE);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWTCBeanBRK);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWTCInletBRK);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWTCStckBRK);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWTCRtnBRK);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWCombABBCU);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWBFIgniteBCU);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWCircOnBCU);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWBFClosedBCU);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWLowGasOKBCU);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWPSI_OK);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWClrPdlFlt);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWBFOpenBCU);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWAGIsClosed);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWAGIsOpen);
			this.DiagnosticTags.AddElement(this.Roaster.Inputs.SWAGAuxSW);
			
			#endregion

			#region Diagnostics_Outputs
			this.DiagnosticTags.AddElement(this.Roaster.Outs.AfterBurnerOn);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.BCUBFInpos);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.AHLiftGreen);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.BCUReset);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.CLRPaddleOn);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.BNRReqStart);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.AlarmIndicator);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.PrgGate2Open);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.DchgGate2Open);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.AllertBuzzer);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.EORIndicator);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.GreenDrop);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.AuxCoolingFan);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.CircFanOn);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.CoolFanOn);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.CABOn_BCUPWR);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.QUENCH_PROC);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.DrumPaddleOn);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.QUENCH_Chaff);
			this.DiagnosticTags.AddElement(this.Roaster.Outs.AG_GO_OPEN);
			#endregion 

			// Analog output values and the two reset tags are read at the six-second interval.
			this.APIControlTags.AddElement(this.Roaster.AOuts.CABSpeed);
			this.APIControlTags.AddElement(this.Roaster.AOuts.CircSpeed);

			// 300s
			this.APIControlTags_300s.AddElement(this.Roaster.AOuts.CABSpeedPcnt);
			this.APIControlTags_300s.AddElement(this.Roaster.AOuts.CIRCSpeedPcnt);
			this.APIControlTags_300s.AddElement(this.Roaster.AOuts.BurnerCommand);

			// Temperature tags polled every second with the rest of the diagnostics data.
			this.DiagnosticTags.AddElement(this.Roaster.TCs.TCBeanTCx10);
			this.DiagnosticTags.AddElement(this.Roaster.TCs.TCInletTCx10);
			this.DiagnosticTags.AddElement(this.Roaster.TCs.TCStackTCx10);
			this.DiagnosticTags.AddElement(this.Roaster.TCs.TCReturnTCx10);

			// 300s
			this.APIControlTags_300s.AddElement(this.Roaster.States.RoasterState);

			// Simulation mode is polled with the config tags rather than with the other state
			// tags.
			this.ConfigTags.AddElement(this.Roaster.States.SimulationModeOn);
			this.ConfigTags.AddElement(this.Roaster.Config.DegCEnabled);
			this.ConfigTags.AddElement(this.Roaster.Config.BCUEnabled);
			this.ConfigTags.AddElement(this.Roaster.Config.AACOn);
			this.ConfigTags.AddElement(this.Roaster.Config.AutoEmail);
			this.ConfigTags.AddElement(this.Roaster.Config.BzrAtEOR);
			this.ConfigTags.AddElement(this.Roaster.Config.AutoDoor);
			this.ConfigTags.AddElement(this.Roaster.Config.AutoHopper);
			this.ConfigTags.AddElement(this.Roaster.Config.CSIEnabled);
			this.ConfigTags.AddElement(this.Roaster.Config.DestonerEn);
			this.ConfigTags.AddElement(this.Roaster.Config.AGEnable);
			this.ConfigTags.AddElement(this.Roaster.Config.MassKg);
			this.ConfigTags.AddElement(this.Roaster.Config.ColorChgOk);
			this.ConfigTags.AddElement(this.Roaster.Config.s1stCrackOk);
			this.ConfigTags.AddElement(this.Roaster.Config.s2ndCrackOk);
			this.ConfigTags.AddElement(this.Roaster.Config.AutoDropEn);
			this.ConfigTags.AddElement(this.Roaster.Config.SetRoasterID);
			this.ConfigTags.AddElement(this.Roaster.Config.CABUserPcntMn);
			this.ConfigTags.AddElement(this.Roaster.Config.CABUserPcntMx);
			this.ConfigTags.AddElement(this.Roaster.Config.PG2OWarnThr);
			this.ConfigTags.AddElement(this.Roaster.Config.PG2CWarnThr);
			this.ConfigTags.AddElement(this.Roaster.Config.DrpGreenTmr);
			this.ConfigTags.AddElement(this.Roaster.Config.PstRoastTmr);
			this.ConfigTags.AddElement(this.Roaster.Config.CoolTime);
			this.ConfigTags.AddElement(this.Roaster.Config.ChfQTmr);
			this.ConfigTags.AddElement(this.Roaster.Config.CABMxCnts);
			this.ConfigTags.AddElement(this.Roaster.Config.CABMnCnts);
			this.ConfigTags.AddElement(this.Roaster.Config.CIRMxCnts);
			this.ConfigTags.AddElement(this.Roaster.Config.CIRMnCnts);
			this.ConfigTags.AddElement(this.Roaster.Config.TSBMaxTmp);
			this.ConfigTags.AddElement(this.Roaster.Config.TSBMinTmp);
			this.ConfigTags.AddElement(this.Roaster.Config.ACTirValue);
			this.ConfigTags.AddElement(this.Roaster.Config.AACDeb4EOR);
			this.ConfigTags.AddElement(this.Roaster.Config.AHTimeSec);
			this.ConfigTags.AddElement(this.Roaster.Config.PID_P);
			this.ConfigTags.AddElement(this.Roaster.Config.PID_I);
			this.ConfigTags.AddElement(this.Roaster.Config.PID_D);
			this.ConfigTags.AddElement(this.Roaster.Config.HMIInletWarn);
			this.ConfigTags.AddElement(this.Roaster.Config.HMIRetAWarn);
			this.ConfigTags.AddElement(this.Roaster.Config.HMIBeanWarn);
			this.ConfigTags.AddElement(this.Roaster.Config._InletHighFlt);
			this.ConfigTags.AddElement(this.Roaster.Config._RetHighFlt);
			this.ConfigTags.AddElement(this.Roaster.Config._beanHiFlt);
			this.ConfigTags.AddElement(this.Roaster.Config._IgntCABSpeed);
			this.ConfigTags.AddElement(this.Roaster.Config._IgntCIRCSpeed);
			this.ConfigTags.AddElement(this.Roaster.Config._stkHighFlt);
			this.ConfigTags.AddElement(this.Roaster.Config.HMIStkWarn);
			this.ConfigTags.AddElement(this.Roaster.Config.ShutOffCnt);
			this.ConfigTags.AddElement(this.Roaster.Config.CooFanTrig);
			this.ConfigTags.AddElement(this.Roaster.Config.BCIBS20);
			this.ConfigTags.AddElement(this.Roaster.Config.BCIBS40);
			this.ConfigTags.AddElement(this.Roaster.Config.BCIBS60);
			this.ConfigTags.AddElement(this.Roaster.Config.BCIBS80);
			this.ConfigTags.AddElement(this.Roaster.Config.BCIBS100);
			this.ConfigTags.AddElement(this.Roaster.Config.BCCT20);
			this.ConfigTags.AddElement(this.Roaster.Config.BCCT40);
			this.ConfigTags.AddElement(this.Roaster.Config.BCCT60);
			this.ConfigTags.AddElement(this.Roaster.Config.BCCT80);
			this.ConfigTags.AddElement(this.Roaster.Config.BCCT100);
			this.ConfigTags.AddElement(this.Roaster.Config.MaxBatchSz);
			this.ConfigTags.AddElement(this.Roaster.Config.AGStayOPNTm);
			this.ConfigTags.AddElement(this.Roaster.Config.DSStayONTm);
			this.ConfigTags.AddElement(this.Roaster.Config.CSIDB4EOR);
			this.ConfigTags.AddElement(this.Roaster.Config.CSIDuration);
			this.ConfigTags.AddElement(this.Roaster.Config.CoolTrgSP);
			this.ConfigTags.AddElement(this.Roaster.Config.ACMaxTemp);
			this.ConfigTags.AddElement(this.Roaster.Config.ACCIRCMax);
			this.ConfigTags.AddElement(this.Roaster.Config.ACCABMax);
			this.ConfigTags.AddElement(this.Roaster.Config._labRoasterMde);
			this.ConfigTags.AddElement(this.Roaster.Config._RoasterMod);
			this.ConfigTags.AddElement(this.Roaster.Config.DrumSpeed);
			this.ConfigTags.AddElement(this.Roaster.Config._MPAEnabled);
			this.ConfigTags.AddElement(this.Roaster.Config._PrcsQuenchEn);
			this.ConfigTags.AddElement(this.Roaster.Config._IOScheme);
			this.ConfigTags.AddElement(this.Roaster.Config.CoolSpeed);

			// 300s
			this.APIControlTags_300s.AddElement(this.Roaster.RC.BurnerPower);
			// These live roast values refresh only as fast as the six-second chain.
			this.APIControlTags_300s.AddElement(this.Roaster.RC.LIVEBEANROC);
			this.APIControlTags_300s.AddElement(this.Roaster.RC.RemRSTTME_MIN);
			this.APIControlTags_300s.AddElement(this.Roaster.RC.RemRSTTME_SEC);

			// 800s
			this.APIControlTags_800s.AddElement(this.Roaster.RC.CurProduct);

			// 300s
			this.APIControlTags_300s.AddElement(this.Roaster.RC.EORTemperature);

			// 800s
			this.APIControlTags_800s.AddElement(this.Roaster.API.APIRoasting);
			// All API roast tags are read in the 800s group, the last step of each chain.
			this.APIControlTags_800s.AddElement(this.Roaster.API.APICurveTemp);
			this.APIControlTags_800s.AddElement(this.Roaster.API.APIRoastID);
			this.APIControlTags_800s.AddElement(this.Roaster.API.APIRecipeName);
			this.APIControlTags_800s.AddElement(this.Roaster.API.EmIBS);
			this.APIControlTags_800s.AddElement(this.Roaster.API.EmCT);

			this.APIControlTags_800s.AddElement(this.Roaster.API.EmBtchSize);

			// The reset tag goes in the API control store; WARN_EXISTS goes in the 300s store,
			// whose value decides whether the warnings group is strobed.
			this.APIControlTags.AddElement(this.Roaster.Warnings.SCRstWarnings);
			// 300s
			this.APIControlTags_300s.AddElement(this.Roaster.Warnings.WARN_EXISTS);

			this.WarningsTags.AddElement(this.Roaster.Warnings.PG2OWarn);
			this.WarningsTags.AddElement(this.Roaster.Warnings.PG2CWarn);
			this.WarningsTags.AddElement(this.Roaster.Warnings.BeanTmpWRN);
			this.WarningsTags.AddElement(this.Roaster.Warnings.InletTmpWRN);
			this.WarningsTags.AddElement(this.Roaster.Warnings.StackTmpWRN);
			this.WarningsTags.AddElement(this.Roaster.Warnings.ReturnTmpWRN);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_LOWGAS);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_CABON_RDY);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_DCG_OFF);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_FLS_FLMON);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_FLMOUT);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_PG_COOLDN);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_PGO_RSTST);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_ADSW_STUCK);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_BCUFLT);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_BCUIGNTPOS);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_BCUCLDPOS);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_BCUOPNPOS);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_EMAIL);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_BNRLIT_F);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_CFOff);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_ACThresh);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_AGOpnSWF);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_AGClsSWF);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_AGSWOvr);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_ADCloIgnt);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_CSIWarn);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_CSIFault);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_CSIWDDrop);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_CSINotRdy);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_PSIOff);
			this.WarningsTags.AddElement(this.Roaster.Warnings.WRN_PSIOn);

			// The fault flags sit in the 300s store, but the fault details are read only by the
			// faults group.
			this.APIControlTags.AddElement(this.Roaster.Faults.SCRstFaults);
			this.APIControlTags_300s.AddElement(this.Roaster.Faults.F0_FAULTEXISTS);
			this.APIControlTags_300s.AddElement(this.Roaster.Faults.F1_FAULTEXISTS);
			this.FaultTags.AddElement(this.Roaster.Faults.PGOFault);
			this.FaultTags.AddElement(this.Roaster.Faults.PGCFault);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_UT_AIR);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_CHAFF_HT);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_CAB_PSOFF);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_UT_WATER);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_HIGH_GAS);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_CFSW_OFF);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_DCH_OFF);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_PRG_FLMON);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_ESTOP);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_PGC_ISON);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_PGO_ISON);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_DRUMDRV);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_BCUFLTED);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_BEANTC);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_INLETTC);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_STACKTC);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_RTNAIRTC);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_BCUCAB_ON);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_BCUCAB_OFF);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_BCUIG_OFF);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_BCUCLD_ON);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_BEAN_HI);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_INLET_HI);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_STACKT_HI);
			this.FaultTags.AddElement(this.Roaster.Faults.FLT_RTNAIR_HI);
			#endregion

			#region Add Poll Blocks to Poll Groups
			// A group polls only blocks added here, so a tag added to a store after this point
			// would never be read.
			foreach (var block in this.DiagnosticTags.TagBlocks)
			{
				this.DiagnosticsGroup.AddPollBlock(block);
			}

			foreach (var block in this.WarningsTags.TagBlocks)
			{
				this.WarningsGroup.AddPollBlock(block);
			}

			foreach (var block in this.FaultTags.TagBlocks)
			{
				this.FaultsGroup.AddPollBlock(block);
			}

			foreach (var block in this.ConfigTags.TagBlocks)
			{
				this.ConfigsGroup.AddPollBlock(block);
			}

			foreach (var block in this.APIControlTags.TagBlocks)
				this.APIControlGroup.AddPollBlock(block);
			
			foreach (var block in this.APIControlTags_300s.TagBlocks)
				this.APIControlGroup_300s.AddPollBlock(block);
			
			foreach (var block in this.APIControlTags_800s.TagBlocks)
				this.APIControlGroup_800s.AddPollBlock(block);
			#endregion

			// Adding a group to the session is what lets it run; the strobe-only groups also need
			// to be in the session before the handlers strobe them.
			this._diagSession.AddPollGroup(this.DiagnosticsGroup);
			this._diagSession.AddPollGroup(this.WarningsGroup);
			this._diagSession.AddPollGroup(this.FaultsGroup);
			this._diagSession.AddPollGroup(this.ConfigsGroup);
			this._diagSession.AddPollGroup(this.APIControlGroup);
			this._diagSession.AddPollGroup(this.APIControlGroup_300s);
			this._diagSession.AddPollGroup(this.APIControlGroup_800s);
		}
		#region Recording methods

		/// <summary>
		/// Create the column of names describing the each tag.
		/// </summary>
		/// <param name="csv"></param>
		void CreateDescriptionRow(CsvWriter csv)
		{
			// Three blank cells plus the label fill the same four leading columns that hold Date,
			// Time, ms and Runtime in data rows.
			this.PrefixEmpty(csv, 3);

			csv.WriteField("Common Name");
			foreach (var item in RRModbusCSV.TagDescriptions)
			{//Csv header names.
				// Descriptions are always quoted, so commas in them do not split cells.
				csv.WriteField(item.Value, true);
			}
			csv.NextRecord();
		}

		/// <summary>
		/// Create the column of strings that produce the RoasterData struct name.
		/// </summary>
		/// <param name="csv"></param>
		void CreateTagAddressRow(CsvWriter csv)
		{
			// This third header row labels the data columns, and its four leading labels match the
			// four timestamp fields written by the row writer. The header rows line up with the
			// data only if TagDescriptions, TagNames and TagAddresses enumerate in the same order
			// that WriteRecord writes the RRModbusCSV members.
			csv.WriteField("Date");
			csv.WriteField("Time");
			csv.WriteField("ms");
			csv.WriteField("Runtime");
			foreach (var item in RRModbusCSV.TagAddresses)
			{
				csv.WriteField(item.Value);
			}
			csv.NextRecord();
		}

		/// <summary>
		/// Create the column of tag names.
		/// </summary>
		/// <param name="csv"></param>
		void CreateTagNameRow(CsvWriter csv)
		{
			// Uses the same four-column offset as the description row.
			this.PrefixEmpty(csv, 3);

			csv.WriteField("Tag Name");

			foreach (var item in RRModbusCSV.TagNames)
			{
				csv.WriteField(item.Value);
			}
			csv.NextRecord();
		}

		/// <summary>
		/// Opens the file in append mode for every row, so each row is written out by the time this
		/// returns.
		/// </summary>
		private void DA_HBEngineRRCSV_DataReady(RRModbusCSV data)
		{
			using (StreamWriter writer = new StreamWriter(_outputCSV.FullName, true))
			{
				using (CsvWriter csv = new CsvWriter(writer, CultureInfo.InvariantCulture, false))
				{
					//Sequence the data.append to the csv.
					csv.WriteField(data.Timestamp.ToString("o"));//ISO convention.
					// For example, 13:05:30.250 gives "13:05:30", then "250", then 47130.25
					// seconds since midnight.
					csv.WriteField(data.Timestamp.ToString("HH:mm:ss"));//String for convenience.
					csv.WriteField(data.Timestamp.Millisecond.ToString());//ms.
					csv.WriteField(data.Timestamp.TimeOfDay.TotalSeconds.ToString());//in sec.
					// Writes the RRModbusCSV members as the remaining cells after the four time
					// fields.
					csv.WriteRecord(data);//Sequence the CSV fited data.
					csv.NextRecord();//CR
				}
			}
		}

		/// <summary>
		/// Builds tagStores to enable polling groups.
		/// </summary>
		/// <param name="tagStore"></param>
		/// <param name="rr"></param> Constructed from TagStore.
		private void PackData(TagStore tagStore, RRModbusCSV rr)
		{
			// Rebuilding the strings, capturing the values and writing them are done together, so
			// one store's values are not interleaved with another group's pack.
			lock (this._lockPackData)
			{
				// The groups read the blocks only, so the text tags are rebuilt from their registers here.
				tagStore.AllTags.OfType<MB_String>().ForEach(text => text.UpdateStringFromMetaTags());
				// Only the tags of this store are captured, so UpdateValues changes only the
				// fields of this group.
				var dict = tagStore.CaptureValues();
				rr.UpdateValues(dict);
				// Device ID is rewritten on every pack; the time is the diagnostics poll's, which
				// produces the row.
				rr.DeviceID = this.Roaster.Info.RoasterID.Text;//Derived from info.roasterid which is a string read from the PLC.
			}
		}

		/// <summary>
		/// Starts a new output file and writes header.
		/// Added logic to increment files with the default naming schema only.
		/// </summary>
		private void StartFileOutput()
		{
			// Without the RR name format, the file name chosen in the constructor is reused and is
			// overwritten below.
			if (this._UseRRNameFormat)
			{
				// CheckAndIndexedFilename is applied to the built name so that a new recording
				// gets an indexed name.
				this._outputCSV = DA_EngineBase.CheckAndIndexedFilename(this.CreateFIWithDirectory(DA_EngineBase.BuildFileName(this._roaster)));
			}
			// The {0:u} format gives a sortable UTC time ending in Z.
			string header = string.Format("Ralrinor Smart Roast Log File - Report Timestamp: {0:u}", System.DateTime.UtcNow);//Header timestamp format: UTC.
			Version version = Assembly.GetExecutingAssembly().GetName().Version;

			// This writer is not in append mode, so starting a recording truncates an existing
			// file of the same name.
			using (StreamWriter writer = new StreamWriter(this._outputCSV.FullName))
			{
				using (CsvWriter csv = new CsvWriter(writer, CultureInfo.InvariantCulture, false))
				{
					// Only the title line is quoted, and it is padded to the full row width like
					// every info line.
					this.WriteLnInfo(csv,header, true);
					this.WriteLnInfo(csv,"Roaster ID: " + _roaster.Info.RoasterID.Text);
					this.WriteLnInfo(csv,"Roaster Software Part Number: " + _roaster.Info.PartNumber.Text);
					this.WriteLnInfo(csv, string.Format("Roaster SW Rev: {0}", this._roaster.Info.GetPLCVersion()));	
					this.WriteLnInfo(csv, string.Format("RA/RR Version: {0}", version));
                    // A blank padded line separates the info block from the three header rows.
                    this.WriteLnInfo(csv, string.Empty);
					// The three header rows must be written in this order, because the row writer
					// appends data directly after them.
					CreateDescriptionRow(csv);
					CreateTagNameRow(csv);
					CreateTagAddressRow(csv);
				}
			}
		}

		/// <summary>
		/// Writes one value followed by TagNames.Count + 3 empty cells; for example, with 100 tag
		/// names each info line has 104 cells, the same width as the header rows.
		/// </summary>
		private void WriteLnInfo(CsvWriter csv, string str, bool encloseInQuotes = false)
		{
			csv.WriteField(str, encloseInQuotes);
			for(int i = 0; i < RRModbusCSV.TagNames.Count + 3; i++)
			{
				csv.WriteField(string.Empty);
			}
			csv.NextRecord();
		}

		/// <summary>
		/// Polls the diagnostics group directly and packs it into the shared record without the
		/// copy or timestamp step, then returns that same shared instance rather than a snapshot.
		/// </summary>
		public RRModbusCSV PollAndGetData()
		{
			// Poll group.
			this.DiagnosticsGroup.PollGroup(null);

			//Pack it
			this.PackData(this.DiagnosticTags, this._roasterData);

			//Tag objects get updated passively.
			return _roasterData;
		}
		/// <summary>
		/// Starts the session with RA/RR options.
		/// Calls into _diagSession.StartSession and sets session options.
		/// Strobes configTags.
		/// </summary>
		public void StartPolling()
		{
			// The session runs every group added in BuildDiagnosticsPollGroup.
			this._diagSession.StartSession(false, 1500);
			// Strobing the config group here requests its tags as soon as polling starts.
			ConfigsGroup.Strobe(null);
		}

		/// <summary>
		/// Calling this twice without StopRecording subscribes the row writer twice, and each row
		/// is then appended twice.
		/// </summary>
		public void StartRecording()
		{
			StartFileOutput();
			// Subscribing before the session starts means the first diagnostics tick is recorded.
			this.DataReady += DA_HBEngineRRCSV_DataReady;
			this.StartPolling();
		}

		public void StopPolling()
		{
			// Stops every group, including the strobe-only ones.
			this._diagSession.StopSession();
		}

		/// <summary>
		/// Stopping the session first means no tick raises DataReady after the handler is removed,
		/// and the file is left with its last complete row.
		/// </summary>
		public void StopRecording()
		{
			this.StopPolling();
			// Unsubscribing lets a later StartRecording attach the writer exactly once.
			this.DataReady -= DA_HBEngineRRCSV_DataReady;
		}

		#endregion Recording methods
	}
}
