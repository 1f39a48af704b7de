/*
 * Builds the lookup table that ties each request command constant to a Protocol<T> object typed by
 * that command's payload structure, so that other parts of SorterCmdFactory can go from a command
 * code to its typed protocol object. CreateRequestCmdMap empties _requestCmdMap and then adds one
 * entry per command, group by group: status, sort, fluidic, laser, camera, connection supervisor,
 * instrument, acquisition, configuration, parameter, instrument data, Intellisort, side stream and
 * diagnostics. No Add call reads the map or depends on another entry, so entries can be added,
 * removed or regrouped one at a time. The _requestCmdMap field is the only state touched, and it
 * is shared with the other parts of this partial class.
 */
using Kernel.Interface.Protocol;
using Protocol_CSharp.ProtocolStruct;

namespace Protocol_CSharp {
    public partial class SorterCmdFactory : ICmdFactory {
        /// <summary>
        /// Rebuilds _requestCmdMap from nothing. Because the first step clears the map, what it
        /// holds afterwards comes from the Add calls below and not from any earlier contents. A
        /// command that has no Add call here has no request entry at all, so a map lookup for it
        /// finds nothing. To support a new request, add one call that pairs its constant with its
        /// payload type. Every value is built with the parameterless constructor, so the type
        /// argument is the only thing that tells one value from another.
        /// </summary>
        private void CreateRequestCmdMap() {
            // Clearing first means a second call rebuilds the table rather than adding every
            // command again on top of the entries left by the first call.
            _requestCmdMap.Clear();
            // Each Add pairs a command constant, as the key, with a newly created Protocol<T>
            // whose type argument is that command's request structure. One object is created per
            // entry while the map is built, not one per lookup.
            _requestCmdMap.Add(
                StatusProtocol.CMDStatus_1_ReportMaintainStates,
                new Protocol<StatusProtocol.Status_1_ReportMaintainStatusBlock_Requset>());

            // The key constant and the payload type both come from StatusProtocol. Every group
            // below follows this pattern with its own protocol class, taking both halves of each
            // pair from that class.
            _requestCmdMap.Add(
                StatusProtocol.CMDStatus_1_ReportDeviceInfo,
                new Protocol<StatusProtocol.Status_1_ReportDeviceInfo_Requset>());

            // The side-stream monitor report belongs to the status group. The side-stream commands
            // themselves are registered lower down under SideStreamProtocol, as separate entries
            // with their own constants.
            _requestCmdMap.Add(
                StatusProtocol.CMDStatus_1_ReportSideStreamMonitor,
                new Protocol<StatusProtocol.Status_1_ReportSideStreamMonitor_Requset>());

            // Status data sync is its own entry, separate from the individual report commands
            // around it.
            _requestCmdMap.Add(
                StatusProtocol.CMDStatus_1_SyncStatusData,
                new Protocol<StatusProtocol.Status_1_SyncStatusData_Requset>());

            // KeepAlive is the last status entry. The sort group starts right after it, on a line
            // that opens with the group's version query.
            _requestCmdMap.Add(
                StatusProtocol.CMDStatus_1_KeepAlive,
                new Protocol<StatusProtocol.Status_1_KeepAlive_Requset>());

            //----------SortProtocol
            _requestCmdMap.Add(
                SortProtocol.CMDSort_0_GetSortDecisionNiosVersion,
                new Protocol<SortProtocol.Sort_0_GetSortDecisionNiosVersion_Requset>());

            // These _0_ sort entries cover gate region, compensation and test mode and then run
            // control, each with its own request type.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_0_ChangeGateRegion,
                new Protocol<SortProtocol.Sort_0_ChangeGateRegion_Request>());

            // The compensation change has its own key and type, apart from the gate region change
            // above, so either one can be retyped without touching the other.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_0_ChangeCompensation,
                new Protocol<SortProtocol.Sort_0_ChangeCompensation_Request>());

            // The sort test mode setting is registered separately from the run control commands
            // that follow it.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_0_SetSortTestMode,
                new Protocol<SortProtocol.Sort_0_SetSortTestMode_Requset>());

            // Resume, pause, stop and start are four independent entries, listed here in reverse
            // of a natural run order. Nothing in this method enforces any order in which they may
            // be sent.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_0_ResumeSortRun,
                new Protocol<SortProtocol.Sort_0_ResumeSortRun_Requset>());

            // Pausing a sort run has its own key. The fluidic group registers its own pause and
            // resume commands further down as separate entries.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_0_PauseSortRun,
                new Protocol<SortProtocol.Sort_0_PauseSortRun_Requset>());

            // Stopping a sort run is a separate entry from pausing it, with its own request type.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_0_StopSortRun,
                new Protocol<SortProtocol.Sort_0_StopSortRun_Requset>());

            // Starting a sort run is the last run control entry. Its position in the list has no
            // effect on lookup.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_0_StartSortRun,
                new Protocol<SortProtocol.Sort_0_StartSortRun_Requset>());

            // Abort, end and begin calibration are three separate entries, again listed from last
            // to first. The map enforces no sequence between them.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_0_AbortCalibration,
                new Protocol<SortProtocol.Sort_0_AbortCalibration_Requset>());

            // Ending a calibration has its own request type, apart from aborting one, so the two
            // payloads are kept distinct.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_0_EndCalibration,
                new Protocol<SortProtocol.Sort_0_EndCalibration_Requset>());

            // Beginning a calibration closes the calibration trio. The three keys are independent.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_0_BeginCalibration,
                new Protocol<SortProtocol.Sort_0_BeginCalibration_Requset>());

            // This entry uses the constant name as it stands. Its payload type carries the same
            // name.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_0_SetSortingDefinition2HPS,
                new Protocol<SortProtocol.Sort_0_SetSortingDefinition2HPS_Requset>());

            // The drop deflection command is a single entry with no matching query in this group.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_0_DeflectDrop,
                new Protocol<SortProtocol.Sort_0_DeflectDrop_Requset>());

            // The drop edge ratio setting is the last _0_ sort entry. The _1_ sort entries follow.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_0_SetDropEdgeRatio,
                new Protocol<SortProtocol.Sort_0_SetDropEdgeRatio_Requset>());

            // The _1_ sort entries start with the self-test result query, registered just before
            // the command that starts the self test. Lookup does not depend on that order.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_GetSelfTestResult,
                new Protocol<SortProtocol.Sort_1_GetSelfTestResult_Requset>());

            // Starting the system self test is a separate key from reading its result above.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_StartSystemSelfTest,
                new Protocol<SortProtocol.Sort_1_StartSystemSelfTest_Requset>());

            // The soft reset for the sort side. The fluidic group registers its own soft reset
            // command separately.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_SetSystemSoftReset,
                new Protocol<SortProtocol.Sort_1_SetSystemSoftReset_Requset>());

            // Peripheral shutdown for the sort side, separate from the fluidic group's emergency
            // peripheral shutdown.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_ShutDownPeripheral,
                new Protocol<SortProtocol.Sort_1_ShutDownPeripheral_Requset>());

            // Motor commands follow: reset position, query position, query work state and move to
            // a target, each with its own request type.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_ResetMotorPosition,
                new Protocol<SortProtocol.Sort_1_ResetMotorPosition_Requset>());

            // The position query is a separate entry from the position reset above it.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_QueryMotorPosition,
                new Protocol<SortProtocol.Sort_1_QueryMotorPosition_Requset>());

            // The work state query is a separate key from the position query, so state and
            // position have different payload types.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_QueryMotorWorkState,
                new Protocol<SortProtocol.Sort_1_QueryMotorWorkState_Requset>());

            // Single-motor move. The plural SetMotorsMoveTo entry further down is registered
            // separately with its own type.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_SetMotorMoveTo,
                new Protocol<SortProtocol.Sort_1_SetMotorMoveTo_Requset>());

            // Move to a well. The two well plate configuration entries that follow form a set and
            // get pair.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_MoveToWell,
                new Protocol<SortProtocol.Sort_1_MoveToWell_Requset>());

            // Setting the well plate configuration. Its counterpart query comes next.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_SetWellPlateConfiguration,
                new Protocol<SortProtocol.Sort_1_SetWellPlateConfiguration_Requset>());

            // Getting the well plate configuration, with its own request type apart from the
            // setter.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_GetWellPlateConfiguration,
                new Protocol<SortProtocol.Sort_1_GetWellPlateConfiguration_Requset>());

            // The sort firmware version query is a separate entry from the _0_ version query at
            // the top of the sort group.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_GetSortFirmwareVersion,
                new Protocol<SortProtocol.Sort_1_GetSortFirmwareVersion_Request>());

            // Three power entries follow for the piezoelectric, charging and high-voltage drives.
            // Each has its own constant and type.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_PowerPiezoelectricDrive,
                new Protocol<SortProtocol.Sort_1_PowerPiezoelectricDrive_Requset>());

            // The charging drive power entry. Its status and info queries are registered further
            // down.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_PowerChargingDrive,
                new Protocol<SortProtocol.Sort_1_PowerChargingDrive_Requset>());

            // The high-voltage drive power entry. The output drive power entry below is a distinct
            // key.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_PowerHighVoltageDrive,
                new Protocol<SortProtocol.Sort_1_PowerHighVoltageDrive_Requset>());

            // Controller system state query for the sort side.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_GetSortControllerSystemState,
                new Protocol<SortProtocol.Sort_1_GetSortControllerSystemState_Request>());

            // The sort board info query. The fluidic and laser groups register their own board
            // info queries.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_GetSortBoardInfo,
                new Protocol<SortProtocol.Sort_1_GetSortBoardInfo_Request>());

            // High-voltage output drive power, separate from the high-voltage drive power entry
            // above.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_PowerHighVoltageOutputDrive,
                new Protocol<SortProtocol.Sort_1_PowerHighVoltageOutputDrive_Requset>());

            // The payload type name here does not repeat the key's HighVoltage wording. When
            // tracing this command, go by the key constant, not by searching for a matching type
            // name.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_GetHighVoltageInterlockState,
                new Protocol<SortProtocol.Sort_1_GetInterlockState_Requset>());

            // Plate voltage query for the high-voltage side.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_GetHighVoltPlateVolt,
                new Protocol<SortProtocol.Sort_1_GetHighVoltPlateVolt_Request>());

            // High-voltage status query, a separate key from the plate voltage query above.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_QueryHighVoltStatus,
                new Protocol<SortProtocol.Sort_1_QueryHighVoltStatus_Request>());

            // Charging drive status query. The driver info query below is a separate entry.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_QueryChargingDriveStatus,
                new Protocol<SortProtocol.Sort_1_QueryChargingDriveStatus_Request>());

            // Piezo state query. The voltage query that follows is its own entry.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_GetPiezoeState,
                new Protocol<SortProtocol.Sort_1_GetPiezoeState_Request>());

            // Piezoelectric voltage query, distinct from the state query above.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_GetPiezoelectricVoltage,
                new Protocol<SortProtocol.Sort_1_GetPiezoelectricVoltage_Request>());

            // Charging driver info, the third charging-related entry after power and status.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_GetChargingDriverInfo,
                new Protocol<SortProtocol.Sort_1_GetChargingDriverInfo_Request>());

            // Moving a motor to its maximum. The set and get of the maximum XY position follow.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_MoveMotorToMax,
                new Protocol<SortProtocol.Sort_1_MoveMotorToMax_Request>());

            // Setting the maximum XY position. The getter comes next after the blank lines.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_SetMaxXYPostion,
                new Protocol<SortProtocol.Sort_1_SetMaxXYPostion_Request>());


            // Getting the maximum XY position, with its own request type apart from the setter.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_GetMaxXYPostion,
                new Protocol<SortProtocol.Sort_1_GetMaxXYPostion_Request>());

            // Cyclone state query. The instrument group has a separate ResetCyclone entry.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_QueryCycloneState,
                new Protocol<SortProtocol.Sort_1_QueryCycloneState_Request>());

            // Multi-motor move, registered separately from the single-motor SetMotorMoveTo entry.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_SetMotorsMoveTo,
                new Protocol<SortProtocol.Sort_1_SetMotorsMoveTo_Requset>());

            // Hardware list query for the sort side.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_GetHardwareList,
                new Protocol<SortProtocol.Sort_1_GetHardwareList_Request>());

            // High-voltage configuration get and set close the sort group. They are two keys with
            // two request types.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_GetHighVoltageConfig,
                new Protocol<SortProtocol.Sort_1_GetHighVoltageConfig_Requset>());

            // Setter for the high-voltage configuration, the last sort entry. The fluidic group
            // starts on the next Add.
            _requestCmdMap.Add(
                SortProtocol.CMDSort_1_SetHighVoltageConfig,
                new Protocol<SortProtocol.Sort_1_SetHighVoltageConfig_Request>());

            //----------FluidicProtocol

            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SetLED,
                new Protocol<FluidicProtocol.Fluid_0_SetLED_Requset>());

            // The fluidic _0_ entries start above with the LED setting. This version query is
            // separate from the fluidic firmware version query in the _1_ block.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_GetFluidicNIOSVersion,
                new Protocol<FluidicProtocol.Fluid_0_GetFluidicNIOSVersion_Requset>());

            // The differential pressure setting. Its type name uses its own capitalization, so the
            // exact spelling counts when editing this line.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SetDifferentialPressure,
                new Protocol<FluidicProtocol.Fluid_0_SetDifferentialpressure_Requset>());

            // Load parameter setting, one entry with no matching getter in this group.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SetLoadParameter,
                new Protocol<FluidicProtocol.Fluid_0_SetLoadParameter_Requset>());

            // Side-stream self check belongs to the fluidic group, not to SideStreamProtocol.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SideStreamSelfCheck,
                new Protocol<FluidicProtocol.Fluid_0_SideStreamSelfCheck_Request>());

            // The fluidics configuration setting. The configuration group registers a separate
            // fluidic workflow configuration command.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SetFluidicsConfiguration,
                new Protocol<FluidicProtocol.Fluid_0_SetFluidicsConfiguration_Requset>());

            // Sample pressure setter. The matching getter is registered further down as its own
            // entry.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SetSamplePressure,
                new Protocol<FluidicProtocol.Fluid_0_SetSamplePressure_Requset>());

            // Sheath auto compensation setting, a single entry.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SetSheathAutoCompensation,
                new Protocol<FluidicProtocol.Fluid_0_SetSheathAutoCompensation_Request>());

            // The key speaks of setting the error-simulating state, while the payload type speaks
            // of turning the simulator on or off. Lookup depends only on the pair as written.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SetErrorSimulatingState,
                new Protocol<FluidicProtocol.Fluid_0_TurnFluidicErrorSimulatorOnOff_Request>());

            // Picking the simulator error is a separate command from switching the simulator on or
            // off above.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SetFluidicErrSimulatorError,
                new Protocol<FluidicProtocol.Fluid_0_SetFluidicErrSimulatorError_Request>());

            // Fluidic module warm-up, a single entry.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_FluidicModuleWarmUp,
                new Protocol<FluidicProtocol.Fluid_0_FluidicModuleWarmUp_Request>());

            // Fluidic backflush. The instrument group registers BeginBackflush as a separate key
            // with its own type.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_Backflush,
                new Protocol<FluidicProtocol.Fluid_0_Backflush_Request>());

            // The key reads as sample start, but the payload type is the load-sample request. Go
            // by this pairing when tracing which structure the command carries.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SetSampleStart,
                new Protocol<FluidicProtocol.Fluid_0_LoadSample_Request>());

            // Unloading a sample has its own entry between the start and stop entries.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_UnloadSample,
                new Protocol<FluidicProtocol.Fluid_0_UnloadSample_Request>());

            // Sample stop, the counterpart of the sample start entry two lines above.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SetSampleStop,
                new Protocol<FluidicProtocol.Fluid_0_SetSampleStop_Request>());

            // Sample chamber up and down are two keys. The _1_ block also has a separate
            // MoveSampleChamber command.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SampleChamberUp,
                new Protocol<FluidicProtocol.Fluid_0_SampleChamberUp_Request>());

            // Sample chamber down, independent of the up entry.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SampleChamberDown,
                new Protocol<FluidicProtocol.Fluid_0_SampleChamberDown_Request>());

            // Fluidic self diagnose, separate from the side-stream self check above.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_FluidicSystemSelfDiagnose,
                new Protocol<FluidicProtocol.Fluid_0_FluidicSystemSelfDiagnose_Request>());

            // Fluidic start-up process. Its stop command follows. The instrument group has its own
            // StartUp and StopStartUp entries.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_FluidicStartUpProcess,
                new Protocol<FluidicProtocol.Fluid_0_FluidicStartUpProcess_Request>());

            // Stopping the fluidic start-up, with its own type apart from the start command.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_StopFluidicStartUp,
                new Protocol<FluidicProtocol.Fluid_0_StopFluidicStartUp_Request>());

            // The fluidic pause, registered separately from the sort group's PauseSortRun entry.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_PauseSort,
                new Protocol<FluidicProtocol.Fluid_0_PauseSort_Request>());

            // The fluidic resume, separate from the sort group's ResumeSortRun entry.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_ResumeSort,
                new Protocol<FluidicProtocol.Fluid_0_ResumeSort_Request>());

            // Sheath regulator pressure get and set under _0_. The _1_ block registers another
            // GetSheathRegulatorPressure as a separate entry.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_GetSheathRegulatorPressure,
                new Protocol<FluidicProtocol.Fluid_0_GetSheathRegulatorPressure_Request>());

            // Setting the sheath regulator pressure. SetSheathRegulator in the _1_ block is a
            // different key.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SetSheathRegulatorPressure,
                new Protocol<FluidicProtocol.Fluid_0_SetSheathRegulatorPressure_Request>());

            // QC status inform on the fluidic side. The instrument group registers NotifyQCState
            // separately.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_QCStatusInform,
                new Protocol<FluidicProtocol.Fluid_0_QCStatusInform_Request>());

            // The _0_ pump setting. The _1_ block registers its own SetPump with a distinct
            // constant and type.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SetPump,
                new Protocol<FluidicProtocol.Fluid_0_SetPump_Request>());

            // Getter for sample pressure, the counterpart of the setter registered earlier in this
            // group.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_GetSamplePressure,
                new Protocol<FluidicProtocol.Fluid_0_GetSamplePressure_Request>());

            // Bubble state query. The _1_ block has a separate bubble detector state query.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_GetBubbleState,
                new Protocol<FluidicProtocol.Fluid_0_GetBubbleState_Request>());

            // Sheath state query, next to the sheath on and off commands.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_GetSheathState,
                new Protocol<FluidicProtocol.Fluid_0_GetSheathState_Request>());

            // Turning the sheath on. The off command is two entries below, with the shutdown
            // command between them.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_TurnOnSheath,
                new Protocol<FluidicProtocol.Fluid_0_TurnOnSheath_Request>());

            // Instrument shutdown is registered inside the fluidic group, apart from the
            // instrument group's own shutdown and power-off commands.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_ShutDownInstrument,
                new Protocol<FluidicProtocol.Fluid_0_ShutDownInstrument_Request>());

            // Turning the sheath off, the counterpart of the turn-on entry above.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_TurnOffSheath,
                new Protocol<FluidicProtocol.Fluid_0_TurnOffSheath_Request>());

            // Online flow cell prime. The instrument group registers BeginPrime separately.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_FlowCellOnLinePrime,
                new Protocol<FluidicProtocol.Fluid_0_FlowCellOnLinePrime_Request>());

            // Develop mode for the fluidic side. The instrument group has its own SetDevMode and
            // GetDevMode entries.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SetDevelopMode,
                new Protocol<FluidicProtocol.Fluid_0_SetDevelopMode_Request>());

            // Online sheath filter debubble. The instrument group registers BeginDebubble
            // separately.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SheathFilterOnLineDebubble,
                new Protocol<FluidicProtocol.Fluid_0_SheathFilterOnLineDebubble_Request>());

            // The sample mixing setting. The _1_ block has a separate mixing motor entry.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SetSamplMixing,
                new Protocol<FluidicProtocol.Fluid_0_SetSamplMixing_Request>());

            // Query for the remaining bleach soaking time.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_GetBleachSoakingRemainingTime,
                new Protocol<FluidicProtocol.Fluid_0_GetBleachSoakingRemainingTime_Request>());

            // Bubble detector calibration starts here. Its result query is the next entry.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_CalibrateBubbleDetector,
                new Protocol<FluidicProtocol.Fluid_0_CalibrateBubbleDetector_Requset>());

            // Reading the bubble detector calibration result, a separate key from starting the
            // calibration.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_GetBubbleDetectorCalibrationResult,
                new Protocol<FluidicProtocol.Fluid_0_GetBubbleDetectorCalibrationResult_Requset>());

            // Switching fluidics data recording on or off. The next entry reads the record.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SetFluidicsDataRecordOnOff,
                new Protocol<FluidicProtocol.Fluid_0_SetFluidicsDataRecordOnOff_Request>());

            // Getting the fluidics data record, the last _0_ entry before the _1_ heading.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_GetFluidicsDataRecord,
                new Protocol<FluidicProtocol.Fluid_0_GetFluidicsDataRecord_Request>());
            //----------FluidicProtocol_1

            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_SetMainPumpWorkingTime,
                new Protocol<FluidicProtocol.Fluid_1_SetMainPumpWorkingTime_Request>());

            // The _1_ fluidic block starts above with the main pump working time. The waste pump
            // time is a separate setter.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_SetWastePumpWorkingTime,
                new Protocol<FluidicProtocol.Fluid_1_SetWastePumpWorkingTime_Request>());

            // Fluidic firmware version, separate from the _0_ NIOS version query.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_GetFluidicFirmwareVersion,
                new Protocol<FluidicProtocol.Fluid_1_GetFluidicFirmwareVersion_Requset>());

            // Fluidics system state query.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_GetFluidicsSystemState,
                new Protocol<FluidicProtocol.Fluid_1_GetFluidicsSystemState_Requset>());

            // Fluidics board info, parallel to the sort and laser board info entries.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_GetFluidicsBoardInfo,
                new Protocol<FluidicProtocol.Fluid_1_GetFluidicsBoardInfo_Request>());

            // SOL parameters query.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_GetSOLParameters,
                new Protocol<FluidicProtocol.Fluid_1_GetSOLParameters_Request>());

            // Saving the bubble detector voltage, separate from the calibration entries in the _0_
            // block.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_SaveBubbleDetectorVoltage,
                new Protocol<FluidicProtocol.Fluid_1_SaveBubbleDetectorVoltage_Requset>());

            // Valve setting, a single entry.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_SetValve,
                new Protocol<FluidicProtocol.Fluid_1_SetValve_Request>());

            // Sheath online pressure gain and offset are two separate setters.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_SetSheathOnlinePressureGain,
                new Protocol<FluidicProtocol.Fluid_1_SetSheathOnlinePressureGain_Request>());

            // The offset setter, paired with the gain setter above.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_SetSheathOnlinePressureOffset,
                new Protocol<FluidicProtocol.Fluid_1_SetSheathOnlinePressureOffset_Request>());

            // Moving the sample chamber, separate from the _0_ chamber up and down entries.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_MoveSampleChamber,
                new Protocol<FluidicProtocol.Fluid_1_MoveSampleChamber_Request>());

            // The plural LEDs setting, separate from the _0_ SetLED entry and from the LED chain
            // state entry below.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_SetLEDs,
                new Protocol<FluidicProtocol.Fluid_1_SetLEDs_Request>());

            // Beep control, a single entry.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_ControlBeep,
                new Protocol<FluidicProtocol.Fluid_1_ControlBeep_Request>());

            // Sensor queries follow for pressure, sheath online pressure, vacuum and sampler, each
            // with its own type.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_GetPressureSensor,
                new Protocol<FluidicProtocol.Fluid_1_GetPressureSensor_Requset>());

            // The sheath online pressure reading, related to the gain and offset setters
            // registered above.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_GetSheathOnlinePressure,
                new Protocol<FluidicProtocol.Fluid_1_GetSheathOnlinePressure_Request>());

            // Vacuum sensor reading. Its offset setter comes later.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_GetVacuumSensor,
                new Protocol<FluidicProtocol.Fluid_1_GetVacuumSensor_Requset>());

            // Sampler sensor reading. The sampler pressure offset setter is registered further
            // down.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_GetSamplerSensor,
                new Protocol<FluidicProtocol.Fluid_1_GetSamplerSensor_Request>());

            // Sheath tank weight entries follow: empty-tank weight set, sheath weight get and
            // original weight get.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_SetEmptySheathTankWeight,
                new Protocol<FluidicProtocol.Fluid_1_SetEmptySheathTankWeight_Requset>());

            // The sheath weight query, separate from the empty-tank setter.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_GetSheathWeight,
                new Protocol<FluidicProtocol.Fluid_1_GetSheathWeight_Requset>());

            // The original weight query, the third weight-related key.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_GetOriginalWeight,
                new Protocol<FluidicProtocol.Fluid_1_GetOriginalWeight_Requset>());

            // LED chain state, separate from the LEDs and LED entries.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_SetLEDChainState,
                new Protocol<FluidicProtocol.Fluid_1_SetLEDChainState_Request>());

            // Fluidics control query.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_GetFluidicsCtrl,
                new Protocol<FluidicProtocol.Fluid_1_GetFluidicsCtrl_Request>());

            // Sample regulator set and pressure get are two keys.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_SetSampleRegulator,
                new Protocol<FluidicProtocol.Fluid_1_SetSampleRegulator_Requset>());

            // Sample regulator pressure getter, the counterpart of the setter above.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_GetSampleRegulatorPressure,
                new Protocol<FluidicProtocol.Fluid_1_GetSampleRegulatorPressure_Request>());

            // Three pressure offset setters follow for sampler, chamber and vacuum.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_SetSamplerPressureOffset,
                new Protocol<FluidicProtocol.Fluid_1_SetSamplerPressureOffset_Requset>());

            // Chamber pressure offset, independent of the sampler offset.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_SetChamberPressureOffset,
                new Protocol<FluidicProtocol.Fluid_1_SetChamberPressureOffset_Requset>());

            // Vacuum pressure offset, the last of the three offset setters.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_SetVacuumPressureOffset,
                new Protocol<FluidicProtocol.Fluid_1_SetVacuumPressureOffset_Requset>());

            // Sheath regulator setter, a different key from the _0_ SetSheathRegulatorPressure
            // entry.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_SetSheathRegulator,
                new Protocol<FluidicProtocol.Fluid_1_SetSheathRegulator_Requset>());

            // Floater state query.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_GetFloaterState,
                new Protocol<FluidicProtocol.Fluid_1_GetFloaterState_Requset>());

            // The _1_ sheath regulator pressure getter, registered apart from the _0_ one of the
            // same name.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_GetSheathRegulatorPressure,
                new Protocol<FluidicProtocol.Fluid_1_GetSheathRegulatorPressure_Request>());

            // The _1_ pump setter, distinct from the _0_ SetPump entry.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_SetPump,
                new Protocol<FluidicProtocol.Fluid_1_SetPump_Request>());

            // Sample chamber motor query.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_GetSampleChamberMotor,
                new Protocol<FluidicProtocol.Fluid_1_GetSampleChamberMotor_Request>());

            // Sheath temperature sensor query.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_GetSheathTemperatureSensor,
                new Protocol<FluidicProtocol.Fluid_1_GetSheathTemperatureSensor_Request>());

            // The mixing motor setter, separate from the _0_ SetSamplMixing entry.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_SetSampleMixingMotor,
                new Protocol<FluidicProtocol.Fluid_1_SetSampleMixingMotor_Request>());

            // Chamber running state query.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_GetChamberRunningState,
                new Protocol<FluidicProtocol.Fluid_1_GetChamberRunningState_Request>());

            // Bubble detector state, separate from the _0_ GetBubbleState entry.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_GetBubbleDetectorState,
                new Protocol<FluidicProtocol.Fluid_1_GetBubbleDetectorState_Request>());

            // Weight sensor gain setter, related to the weight entries above.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_SetWeightSensorGain,
                new Protocol<FluidicProtocol.Fluid_1_SetWeightSensorGain_Request>());

            // Fluidic soft reset, separate from the sort soft reset.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_SetFluidicSystemSoftReset,
                new Protocol<FluidicProtocol.Fluid_1_SetFluidicSystemSoftReset_Request>());

            // Emergency peripheral shutdown, separate from the sort group's ShutDownPeripheral.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_1_EmergencyShutdownPeripheral,
                new Protocol<FluidicProtocol.Fluid_1_EmergencyShutdownPeripheral_Request>());

            // These three use _0_ constants and types even though they sit under the _1_ heading.
            // Where an entry sits in this method has no effect on lookup.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_StartCalculateSHTBaseAndSOLPBase,
                new Protocol<FluidicProtocol.Fluid_0_StartCalculateSHTBaseAndSOLPBase_Request>());

            // Stopping the base calculation, paired with the start command above.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_StopCalculateSHTBaseAndSOLPBase,
                new Protocol<FluidicProtocol.Fluid_0_StopCalculateSHTBaseAndSOLPBase_Request>());

            // Setting the bases directly, the last fluidic entry. The laser group follows.
            _requestCmdMap.Add(
                FluidicProtocol.CMDFluid_0_SetSHTBaseAndSOLPBase,
                new Protocol<FluidicProtocol.Fluid_0_SetSHTBaseAndSOLPBase_Request>());
            //----------LaserProtocol
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_0_ReportLaserSwitchResult,
                new Protocol<LaserProtocol.Laser_0_ReportLaserSwitchResult_Request>());

            // The laser group starts above with the switch result report. This power query is
            // separate from the real laser power query below.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_0_GetLaserPower,
                new Protocol<LaserProtocol.Laser_0_GetLaserPower_Requset>());

            // The _0_ lifetime query. The _1_ block has its own GetLaserLifeTime and a
            // SetLaserLifeTime.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_0_GetLaserLifeTime,
                new Protocol<LaserProtocol.Laser_0_GetLaserLifeTime_Requset>());

            // Laser system state under _0_, separate from the _1_ GetLaserSystemState and from
            // GetState below.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_0_GetSystemState,
                new Protocol<LaserProtocol.Laser_0_GetSystemState_Requset>());

            // Laser temperature query.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_0_GetLaserTemperature,
                new Protocol<LaserProtocol.Laser_0_GetLaserTemperature_Requset>());

            // A _1_ current getter sits among the _0_ entries. Its setter beside it is _0_.
            // Placement does not affect lookup.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_1_GetLaserCurrent,
                new Protocol<LaserProtocol.Laser_1_GetLaserCurrent_Requset>());

            // Setting the laser current, a separate key from the getter above.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_0_SetLaserCurrent,
                new Protocol<LaserProtocol.Laser_0_SetLaserCurrent_Requset>());

            // Laser switch setting. The switch result report at the top of the group is a
            // different key.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_0_SetLaserSwitch,
                new Protocol<LaserProtocol.Laser_0_SetLaserSwitch_Requset>());

            // Generic state query, distinct from GetSystemState above.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_0_GetState,
                new Protocol<LaserProtocol.Laser_0_GetState_Requset>());

            // Real laser power, a separate key from GetLaserPower.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_0_GetRealLaserPower,
                new Protocol<LaserProtocol.Laser_0_GetRealLaserPower_Requset>());

            // Laser enable, separate from the laser switch entry.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_0_SetLaserEnable,
                new Protocol<LaserProtocol.Laser_0_SetLaserEnable_Requset>());

            // The laser firmware version starts the _1_ laser entries.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_1_GetLaserFirmwareVersion,
                new Protocol<LaserProtocol.Laser_1_GetLaserFirmwareVersion_Requset>());

            // The _1_ system state query, distinct from the _0_ one.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_1_GetLaserSystemState,
                new Protocol<LaserProtocol.Laser_1_GetLaserSystemState_Request>());

            // Waste catcher state is registered in the laser group.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_1_GetWasteCatcherState,
                new Protocol<LaserProtocol.Laser_1_GetWasteCatcherState_Request>());

            // Calibrating 561QD power starts four related entries: calibrate, set parameters, get
            // parameters and get state.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_1_Calibrate561QDPower,
                new Protocol<LaserProtocol.Laser_1_Calibrate561QDPower_Request>());

            // Setting the 561QD calibration parameters.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_1_Set561QDCalibrationParameters,
                new Protocol<LaserProtocol.Laser_1_Set561QDCalibrationParameters_Request>());

            // Reading the 561QD calibration parameters, paired with the setter above.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_1_Get561QDCalibrationParameters,
                new Protocol<LaserProtocol.Laser_1_Get561QDCalibrationParameters_Request>());

            // The 561QD calibration state query.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_1_Get561QDCalibrationState,
                new Protocol<LaserProtocol.Laser_1_Get561QDCalibrationState_Request>());

            // Set and get of the upper current limit.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_1_SetUpperLimitationCurrent,
                new Protocol<LaserProtocol.Laser_1_SetUpperLimitationCurrent_Request>());

            // Reading the upper current limit, the counterpart of the setter above.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_1_GetUpperLimitationCurrent,
                new Protocol<LaserProtocol.Laser_1_GetUpperLimitationCurrent_Request>());

            // Laser board info, parallel to the other groups' board info queries.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_1_GetLaserBoardInfo,
                new Protocol<LaserProtocol.Laser_1_GetLaserBoardInfo_Request>());

            // Lifetime setter under _1_. Its getter follows, and the _0_ getter is registered
            // separately.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_1_SetLaserLifeTime,
                new Protocol<LaserProtocol.Laser_1_SetLaserLifeTime_Requset>());

            // The _1_ lifetime getter.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_1_GetLaserLifeTime,
                new Protocol<LaserProtocol.Laser_1_GetLaserLifeTime_Requset>());

            // LED state under the laser group, separate from the fluidic and Intellisort LED
            // entries.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_1_SetLEDState,
                new Protocol<LaserProtocol.Laser_1_SetLEDState_Request>());

            // Sort rescue motor movement, the last laser entry.
            _requestCmdMap.Add(
                LaserProtocol.CMDLaser_1_MoveSortRescueMotor,
                new Protocol<LaserProtocol.Laser_1_MoveSortRescueMotor_Request>());
            //----------CameraProtocol
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_RequestImageSize,
                new Protocol<CameraProtocol.Camera_1_ImageSize_Request>());

            // The camera group starts above with the image size request. The background snapshot
            // differs from the origin image snapshot below.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_SnapShotForBackground,
                new Protocol<CameraProtocol.Camera_1_SnapShotForBackground_Request>());

            // Pixel size request.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_RequestPixelSize,
                new Protocol<CameraProtocol.Camera_1_PixelSize_Request>());

            // Camera connect. The handshake entry further down is a separate key.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_Connect,
                new Protocol<CameraProtocol.Camera_1_Connect_Response>());

            // Camera exception entry. The camera damaged entry below is separate.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_CameraException,
                new Protocol<CameraProtocol.Camera_1_Exception>());

            // The origin image snapshot.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_SnapShotForOriginImage,
                new Protocol<CameraProtocol.Camera_1_SnapShotForOriginImage_Request>());

            // Image error report, separate from the camera exception entry.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_ImageError,
                new Protocol<CameraProtocol.Camera_1_ImageError_Report>());

            // Stream info request. StreamStatus further down is a separate key.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_RequestStreamInfo,
                new Protocol<CameraProtocol.Camera_1_StreamInfo_Request>());

            // Finding the laser position from the camera side. Intellisort has its own
            // QueryLaserPos.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_RequestFindLaserPosition,
                new Protocol<CameraProtocol.Camera_1_FindLaserPosition_Request>());

            // The T2 drop delay request. Intellisort registers its own drop delay query and
            // setter.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_RequestT2DropDelay,
                new Protocol<CameraProtocol.Camera_1_T2DropDelay_Request>());

            // T2 info report. The T1 info report is registered later in this group.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_ReportT2Info,
                new Protocol<CameraProtocol.Camera_1_T2Info_Request>());

            // Default LED parameter request.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_RequestDefaultLEDParameter,
                new Protocol<CameraProtocol.Camera_1_DefaultLEDParameter_Request>());

            // Image mean request.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_RequestImageMean,
                new Protocol<CameraProtocol.Camera_1_RequestImageMean_Request>());

            // Camera exposure set and get. The configuration group has a separate
            // GetCameraExposure entry.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_SetCameraExposure,
                new Protocol<CameraProtocol.Camera_1_SetCameraExposure_Request>());

            // Camera exposure getter, paired with the setter above.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_GetCameraExposure,
                new Protocol<CameraProtocol.Camera_1_GetCameraExposure_Request>());

            // Camera status.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_CameraStatus,
                new Protocol<CameraProtocol.Camera_1_CameraStatus_Request>());

            // Drop image info and image info are two separate keys.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_GetDropImageInfo,
                new Protocol<CameraProtocol.Camera_1_GetDropImageInfo_Request>());

            // The image info query. Its key and type use this spelling as they stand.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_GeImageInfo,
                new Protocol<CameraProtocol.Camera_1_GeImageInfo_Request>());

            // The connect handshake, separate from the connect entry above.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_ConnectHandShake,
                new Protocol<CameraProtocol.Camera_1_ConnectHandShake_Response>());

            // Camera damaged.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_CameraDamaged,
                new Protocol<CameraProtocol.Camera_1_CameraDamaged_Request>());

            // Stream status, separate from the stream info request.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_StreamStatus,
                new Protocol<CameraProtocol.Camera_1_StreamStatus_Request>());

            // Top drop center position. Intellisort has separate QueryTopDropPos and SetTopDrop
            // entries.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_GetTopDropCenterPos,
                new Protocol<CameraProtocol.Camera_1_GetTopDropCenterPos_Request>());

            // T1 info report, alongside the T2 report above.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_ReportT1Info,
                new Protocol<CameraProtocol.Camera_1_ReportT1Info_Request>());

            // Recording the calibration top drop closes the camera group. The connection
            // supervisor's single registration entry follows.
            _requestCmdMap.Add(
                CameraProtocol.CMDCamera_1_RecordCalibrationTopDrop,
                new Protocol<CameraProtocol.Camera_1_RecordCalibrationTopDrop_Request>());
            //----------ConnectionSupervisorProtocol
            _requestCmdMap.Add(
                ConnectionSupervisorProtocol.CMDConnectionSupervisor_1_RegisterClient,
                new Protocol<ConnectionSupervisorProtocol.ConnectionSupervisor_1_RegisterClient_Request>());
            //----------InstrumentProfotocol
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_StartUp,
                new Protocol<InstrumentProtocol.Instrument_1_StartUp>());

            // The instrument group starts above with start-up. Polling is a separate entry.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_PollingCmd,
                new Protocol<InstrumentProtocol.Instrument_1_PollingCmd_Request>());

            // Master version query.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_GetMasterVersion,
                new Protocol<InstrumentProtocol.Instrument_1_GetMasterVersion_Request>());

            // Stopping start-up, the counterpart of the start-up entry at the top of this group.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_StopStartUp,
                new Protocol<InstrumentProtocol.Instrument_1_StopStartUp>());

            // The key reads BeginShutDown, and the payload type is the plain shutdown type. Go by
            // this pairing when tracing the command.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_BeginShutDown,
                new Protocol<InstrumentProtocol.Instrument_1_ShutDown>());

            // Power on. Prepare power off and power off come later as separate keys.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_PowerOn,
                new Protocol<InstrumentProtocol.Instrument_1_PowerOn>());

            // FAPD test mode set and get.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_SetFAPDTestMode,
                new Protocol<InstrumentProtocol.Instrument_1_SetFAPDTestMode>());

            // Reading the FAPD test mode.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_GetFAPDTestMode,
                new Protocol<InstrumentProtocol.Instrument_1_GetFAPDTestMode_Request>());

            // QC state notification, separate from the fluidic QCStatusInform entry.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_NotifyQCState,
                new Protocol<InstrumentProtocol.Instrument_1_NotifyQCState_Request>());

            // Get and set of the manual drop delay permission flag.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_GetAllowExecuteManualDropDelayFlag,
                new Protocol<InstrumentProtocol.Instrument_1_GetAllowExecuteManualDropDelayFlag_Request>());

            // Setter for the manual drop delay flag.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_SetAllowExecuteManualDropDelayFlag,
                new Protocol<InstrumentProtocol.Instrument_1_SetAllowExecuteManualDropDelayFlag_Request>());

            // Test pattern info query.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_GetRelevantInfoForTestPattern,
                new Protocol<InstrumentProtocol.Instrument_1_GetRelevantInfoForTestPattern_Request>());

            // Sort mode setting.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_SetSortMode,
                new Protocol<InstrumentProtocol.Instrument_1_SetSortMode>());

            // Instrument version query, distinct from the master version query.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_GetInstrumentVersion,
                new Protocol<InstrumentProtocol.Instrument_1_GetInstrumentVersion_Request>());

            // Dev mode set and get for the instrument, separate from the fluidic SetDevelopMode.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_SetDevMode,
                new Protocol<InstrumentProtocol.Instrument_1_SetDevMode>());

            // Reading the instrument dev mode.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_GetDevMode,
                new Protocol<InstrumentProtocol.Instrument_1_GetDevMode_Request>());

            // Stopping shutdown, the counterpart of BeginShutDown.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_StopShutDown,
                new Protocol<InstrumentProtocol.Instrument_1_StopShutDown_Request>());

            // Standby to ready and ready to standby are two keys.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_StandbyToReady,
                new Protocol<InstrumentProtocol.Instrument_1_StandbyToReady_Request>());

            // Going from ready to standby.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_ReadyToStandby,
                new Protocol<InstrumentProtocol.Instrument_1_ReadyToStandby_Request>());

            // Instrument model get and set.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_GetInstrumentModel,
                new Protocol<InstrumentProtocol.Instrument_1_GetInstrumentModel_Request>());

            // Setting the instrument model.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_SetInstrumentModel,
                new Protocol<InstrumentProtocol.Instrument_1_SetInstrumentModel_Request>());

            // Serial number get and set. The SOM serial number has its own query later.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_GetSerialNumber,
                new Protocol<InstrumentProtocol.Instrument_1_GetSerialNumber_Request>());

            // Setting the serial number.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_SetSerialNumber,
                new Protocol<InstrumentProtocol.Instrument_1_SetSerialNumber_Request>());

            // Preparing to power off, separate from the power-off entry that follows.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_PreparePowerOff,
                new Protocol<InstrumentProtocol.Instrument_1_PreparePowerOff_Request>());

            // Power off.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_PowerOff,
                new Protocol<InstrumentProtocol.Instrument_1_PowerOff_Request>());

            // Aseptic clean entries follow: prepare, the perfusing steps and cancel.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_PrepareAsepticClean,
                new Protocol<InstrumentProtocol.Instrument_1_PrepareAsepticClean_Request>());

            // Bleach perfusing, related to the fluidic bleach soaking time query.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_StartBleachPerfusing,
                new Protocol<InstrumentProtocol.Instrument_1_StartBleachPerfusing_Request>());

            // DI water perfusing.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_StartDIWaterPerfusing,
                new Protocol<InstrumentProtocol.Instrument_1_StartDIWaterPerfusing_Request>());

            // Ethanol perfusing.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_StartEthanolPerfusing,
                new Protocol<InstrumentProtocol.Instrument_1_StartEthanolPerfusing_Request>());

            // Perfusing sheath to tubing.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_PerfusingSheathtoTubing,
                new Protocol<InstrumentProtocol.Instrument_1_PerfusingSheathtoTubing_Request>());

            // PBS sheath perfusing.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_StartPBSSheathPerfusing,
                new Protocol<InstrumentProtocol.Instrument_1_StartPBSSheathPerfusing_Request>());

            // Cancelling aseptic clean ends that set of entries.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_CancelAsepticClean,
                new Protocol<InstrumentProtocol.Instrument_1_CancelAsepticClean_Request>());

            // This payload type's name starts with CMD, unlike most types here. Use it exactly as
            // written.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_SetDeviceToRestore,
                new Protocol<InstrumentProtocol.CMDInstrument_1_SetDeviceToRestore_Request>());

            // Tube sort position setting. Its type name also starts with CMD.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_SetTubeSortPosition,
                new Protocol<InstrumentProtocol.CMDInstrument_1_SetTubeSortPosition_Request>());

            // Prime, backflush, debubble and flow cell clean start commands follow.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_BeginPrime,
                new Protocol<InstrumentProtocol.Instrument_1_BeginPrime_Request>());

            // Instrument backflush, separate from the fluidic Backflush entry.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_BeginBackflush,
                new Protocol<InstrumentProtocol.Instrument_1_BeginBackflush_Request>());

            // Instrument debubble, separate from the fluidic online debubble entry.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_BeginDebubble,
                new Protocol<InstrumentProtocol.Instrument_1_BeginDebubble_Request>());

            // Flow cell clean. Its post-process and cancel entries follow.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_BeginFlowCellClean,
                new Protocol<InstrumentProtocol.Instrument_1_BeginFlowCellClean_Request>());

            // Post-processing with shutdown, separate from the without-shutdown variant below.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_FlowCellCleanPostprocessWithShutdown,
                new Protocol<InstrumentProtocol.Instrument_1_FlowCellCleanPostprocessWithShutdown_Request>());

            // Post-processing without shutdown.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_FlowCellCleanPostprocessWithoutShutdown,
                new Protocol<InstrumentProtocol.Instrument_1_FlowCellCleanPostprocessWithoutShutdown_Request>());

            // Cancelling flow cell clean.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_CancelFlowCellClean,
                new Protocol<InstrumentProtocol.Instrument_1_CancelFlowCellClean_Request>());

            // Long-term shutdown. The cleaning after long-term shutdown is registered later.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_StartLongTermShutdown,
                new Protocol<InstrumentProtocol.Instrument_1_StartLongTermShutdown_Requset>());

            // DongleID get and set.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_GetDongleID,
                new Protocol<InstrumentProtocol.Instrument_1_GetDongleID_Requset>());

            // Setting the DongleID.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_SetDongleID,
                new Protocol<InstrumentProtocol.Instrument_1_SetDongleID_Requset>());

            // Sample down, separate from the fluidic chamber down entry.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_SampleDown,
                new Protocol<InstrumentProtocol.Instrument_1_SampleDown_Request>());

            // A version query under its own name.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_GetMustangVersion,
                new Protocol<InstrumentProtocol.Instrument_1_GetMustangVersion_Request>());

            // Setting the interlock opened flag.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_SetInterLockOpenedFlag,
                new Protocol<InstrumentProtocol.Instrument_1_SetInterLockOpenedFlag_Request>());

            // Firmware upgrade status.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_FirmwareUpgradeStatus,
                new Protocol<InstrumentProtocol.Instrument_1_FirmwareUpgradeStatus_Request>());

            // A client status entry.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_CytExpertStatus,
                new Protocol<InstrumentProtocol.Instrument_1_CytExpertStatus_Request>());

            // Cleaning before empty, then emptying the sheath path and the whole fluidic system,
            // then cancelling.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_CleanFluidicBeforeEmpty,
                new Protocol<InstrumentProtocol.Instrument_1_CleanFluidicBeforeEmpty_Request>());

            // Emptying the sheath path.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_EmptySheathPath,
                new Protocol<InstrumentProtocol.Instrument_1_EmptySheathPath_Request>());

            // Emptying the fluidic system.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_EmptyFluidicSystem,
                new Protocol<InstrumentProtocol.Instrument_1_EmptyFluidicSystem_Request>());

            // Cancelling the fluidic system empty.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_CancelEmptyFluidicSystem,
                new Protocol<InstrumentProtocol.Instrument_1_CancelEmptyFluidicSystem_Request>());

            // Cleaning after long-term shutdown, paired with StartLongTermShutdown above.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_StartCleaningAfterLongTermShutdown,
                new Protocol<InstrumentProtocol.Instrument_1_StartCleaningAfterLongTermShutdown_Request>());

            // MAC address query.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_GetInstrumentMacAddress,
                new Protocol<InstrumentProtocol.Instrument_1_GetInstrumentMacAddress_Request>());

            // SOM serial number query.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_GetSOMSerialNumber,
                new Protocol<InstrumentProtocol.Instrument_1_GetSOMSerialNumber_Request>());

            // Cyclone reset, separate from the sort group's QueryCycloneState.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_ResetCyclone,
                new Protocol<InstrumentProtocol.Instrument_1_ResetCyclone_Request>());

            // Partition check result closes the instrument group.
            _requestCmdMap.Add(
                InstrumentProtocol.CMDInstrument_1_GetPartitionCheckResult,
                new Protocol<InstrumentProtocol.Instrument_1_GetPartitionCheckResult_Request>());
            //----------AcquisitionProtocol
            _requestCmdMap.Add(
                AcquisitionProtocol.CMDAcquisition_1_ReStartAcquisition,
                new Protocol<AcquisitionProtocol.Acquisition_1_ReStartAcquisition_Requset>());

            // Acquisition restart is the unnumbered first entry above. Start, stop and record
            // follow as separate keys.
            _requestCmdMap.Add(
                AcquisitionProtocol.CMDAcquisition_1_StartAcquisition,
                new Protocol<AcquisitionProtocol.Acquisition_1_StartAcquisition_Requset>());

            // Stopping acquisition.
            _requestCmdMap.Add(
                AcquisitionProtocol.CMDAcquisition_1_StopAcquisition,
                new Protocol<AcquisitionProtocol.Acquisition_1_StopAcquisition_Requset>());

            // Recording acquisition, the last acquisition entry.
            _requestCmdMap.Add(
                AcquisitionProtocol.CMDAcquisition_1_RecordAcquisition,
                new Protocol<AcquisitionProtocol.Acquisition_1_RecordAcquisition_Requset>());
            //----------ConfigurationProtocol
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_SetHardwareConfiguration,
                new Protocol<ConfigurationProtocol.Configuration_0_SetHardwareConfiguration_Requset>());

            // The configuration group starts above with the hardware configuration setter. This is
            // its getter.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_GetHardwareConfiguration,
                new Protocol<ConfigurationProtocol.Configuration_0_GetHardwareConfiguration_Requset>());

            // Device setting set and get.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_SetDeviceSetting,
                new Protocol<ConfigurationProtocol.Configuration_0_SetDeviceSetting_Requset>());

            // Reading the device setting.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_GetDeviceSetting,
                new Protocol<ConfigurationProtocol.Configuration_0_GetDeviceSetting_Requset>());

            // Fluidic workflow configuration setter. No getter is registered for it here.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_SetFluidicWorkflowConfiguration,
                new Protocol<ConfigurationProtocol.Configuration_0_SetFluidicWorkflowConfiguration_Requset>());

            // Communication info has get, set and reset, each its own key.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_GetCommunicationInfoConfiguration,
                new Protocol<ConfigurationProtocol.Configuration_0_GetCommunicationInfoConfiguration_Request>());

            // Setting communication info.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_SetCommunicationInfoConfiguration,
                new Protocol<ConfigurationProtocol.Configuration_0_SetCommunicationInfoConfiguration_Request>());

            // Resetting communication info. Its type name uses ReSet as written.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_ResetCommunicationInfoConfiguration,
                new Protocol<ConfigurationProtocol.Configuration_0_ReSetCommunicationInfoConfiguration_Request>());

            // Historical data configuration get, set and reset.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_GetHistoricalDataConfiguration,
                new Protocol<ConfigurationProtocol.Configuration_0_GetHistoricalDataConfiguration_Request>());

            // Setting historical data configuration.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_SetHistoricalDataConfiguration,
                new Protocol<ConfigurationProtocol.Configuration_0_SetHistoricalDataConfiguration_Request>());

            // Resetting historical data configuration.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_ResetHistoricalDataConfiguration,
                new Protocol<ConfigurationProtocol.Configuration_0_ResetHistoricalDataConfiguration_Request>());

            // Logging level get, set and reset.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_GetLoggingLevelConfiguration,
                new Protocol<ConfigurationProtocol.Configuration_0_GetLoggingLevelConfiguration_Request>());

            // Setting the logging level.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_SetLoggingLevelConfiguration,
                new Protocol<ConfigurationProtocol.Configuration_0_SetLoggingLevelConfiguration_Request>());

            // Resetting the logging level.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_ResetLoggingLevelConfiguration,
                new Protocol<ConfigurationProtocol.Configuration_0_ResetLoggingLevelConfiguration_Request>());

            // IntelliSort setting get, set and reset.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_GetIntelliSortSetting,
                new Protocol<ConfigurationProtocol.Configuration_0_GetIntelliSortSetting_Requset>());

            // Setting the IntelliSort setting.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_SetIntelliSortSetting,
                new Protocol<ConfigurationProtocol.Configuration_0_SetIntelliSortSetting_Requset>());

            // Resetting the IntelliSort setting.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_ResetIntelliSortSetting,
                new Protocol<ConfigurationProtocol.Configuration_0_ResetIntelliSortSetting_Requset>());

            // Communication log switch get and set, separate from the communication log settings
            // entry below.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_GetCommunicationLogSwitch,
                new Protocol<ConfigurationProtocol.Configuration_0_GetCommunicationLogSwitch_Requset>());

            // Setting the communication log switch.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_SetCommunicationLogSwitch,
                new Protocol<ConfigurationProtocol.Configuration_0_SetCommunicationLogSwitch_Requset>());

            // Version check switch set and get.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_SetVersionCheckSwitch,
                new Protocol<ConfigurationProtocol.Configuration_0_SetVersionCheckSwitch_Request>());

            // Reading the version check switch.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_GetVersionCheckSwitch,
                new Protocol<ConfigurationProtocol.Configuration_0_GetVersionCheckSwitch_Request>());

            // Camera exposure under the configuration group, separate from the camera group's
            // exposure entries.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_GetCameraExposure,
                new Protocol<ConfigurationProtocol.Configuration_0_GetCameraExposure_Requset>());

            // Field configuration query.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_GetFieldConfig,
                new Protocol<ConfigurationProtocol.Configuration_0_GetFieldConfig_Request>());

            // Query for which fields show in the UI.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_GetFieldDisplayInUI,
                new Protocol<ConfigurationProtocol.Configuration_0_GetFieldDisplayInUI_Request>());

            // Updating the field store time.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_UpdateFieldStoreTime,
                new Protocol<ConfigurationProtocol.Configuration_0_UpdateFieldStoreTime_Request>());

            // Error bypass set and get.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_SetErrorBypassSetting,
                new Protocol<ConfigurationProtocol.Configuration_0_SetErrorBypassSetting_Requset>());

            // Reading the error bypass setting.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_GetErrorBypassSetting,
                new Protocol<ConfigurationProtocol.Configuration_0_GetErrorBypassSetting_Requset>());

            // Communication log settings, distinct from the log switch entries.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_SetCommunicationLogSettings,
                new Protocol<ConfigurationProtocol.Configuration_0_SetCommunicationLogSettings_Request>());

            // Saving the operate log.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_SaveOperateLog,
                new Protocol<ConfigurationProtocol.Configuration_0_SaveOperateLog_Requset>());

            // User bypass set and get, separate from the error bypass entries.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_SetUserBypassSetting,
                new Protocol<ConfigurationProtocol.Configuration_0_SetUserBypassSetting_Requset>());

            // Reading the user bypass setting ends the configuration group.
            _requestCmdMap.Add(
                ConfigurationProtocol.CMDConfiguration_0_GetUserBypassSetting,
                new Protocol<ConfigurationProtocol.Configuration_0_GetUserBypassSetting_Requset>());
            //----------ParameterProtocol
            _requestCmdMap.Add(
                ParameterProtocol.CMDParameter_1_SetDelayList,
                new Protocol<ParameterProtocol.Parameter_1_SetDelayList_Requset>());

            // The parameter group starts above with the delay list. The gain list is a separate
            // setter from the single-gain SetGain below.
            _requestCmdMap.Add(
                ParameterProtocol.CMDParameter_1_SetGainList,
                new Protocol<ParameterProtocol.Parameter_1_SetGainList_Requset>());

            // Channel map setting.
            _requestCmdMap.Add(
                ParameterProtocol.CMDParameter_1_SetChannelMap,
                new Protocol<ParameterProtocol.Parameter_1_SetChannelMap_Requset>());

            // Threshold setting.
            _requestCmdMap.Add(
                ParameterProtocol.CMDParameter_1_SetThreshold,
                new Protocol<ParameterProtocol.Parameter_1_SetThreshold_Requset>());

            // Delta list setting.
            _requestCmdMap.Add(
                ParameterProtocol.CMDParameter_1_SetDeltaList,
                new Protocol<ParameterProtocol.Parameter_1_SetDeltaList_Requset>());

            // Actual delay query, separate from both delay setters.
            _requestCmdMap.Add(
                ParameterProtocol.CMDParameter_1_GetActualDelay,
                new Protocol<ParameterProtocol.Parameter_1_GetActualDelay_Requset>());

            // Gain getter.
            _requestCmdMap.Add(
                ParameterProtocol.CMDParameter_1_GetGain,
                new Protocol<ParameterProtocol.Parameter_1_GetGain_Requset>());

            // Single-gain setter, distinct from SetGainList.
            _requestCmdMap.Add(
                ParameterProtocol.CMDParameter_1_SetGain,
                new Protocol<ParameterProtocol.Parameter_1_SetGain_Requset>());

            // Single-delay setter, distinct from SetDelayList.
            _requestCmdMap.Add(
                ParameterProtocol.CMDParameter_1_SetDelay,
                new Protocol<ParameterProtocol.Parameter_1_SetDelay_Requset>());

            // Particle size LUT setting.
            _requestCmdMap.Add(
                ParameterProtocol.CMDParameter_1_SetParticleSizeLUT,
                new Protocol<ParameterProtocol.Parameter_1_SetParticleSizeLUT_Requset>());

            // Tmp switch set and value get.
            _requestCmdMap.Add(
                ParameterProtocol.CMDParameter_1_SetTmpSwitch,
                new Protocol<ParameterProtocol.Parameter_1_SetTmpSwitch_Requset>());

            // Reading the Tmp value ends the parameter group.
            _requestCmdMap.Add(
                ParameterProtocol.CMDParameter_1_GetTmpValue,
                new Protocol<ParameterProtocol.Parameter_1_GetTmpValue_Requset>());
            //----------InstrumentDataProtocol
            _requestCmdMap.Add(
                InstrumentDataProtocol.CMDInstrumentData_1_StartOfData,
                new Protocol<InstrumentDataProtocol.InstrumentData_1_StartOfData_Requset>());

            // Data frame, between the start-of-data entry above and end-of-data below. The three
            // are separate keys.
            _requestCmdMap.Add(
                InstrumentDataProtocol.CMDInstrumentData_1_DataFrame,
                new Protocol<InstrumentDataProtocol.InstrumentData_1_DataFrame_Requset>());

            // End of data closes the instrument data group.
            _requestCmdMap.Add(
                InstrumentDataProtocol.CMDInstrumentData_1_EndOfData,
                new Protocol<InstrumentDataProtocol.InstrumentData_1_EndOfData_Requset>());
            //----------IntellisortProtocol
            _requestCmdMap.Add(
               IntellisortProtocol.CMDIntellisort_1_SetT1Limit,
               new Protocol<IntellisortProtocol.IntelliSort_1_SetT1Limit_Requset>());

            // The Intellisort group starts above with the T1 limit setter. This query is its
            // counterpart.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_QueryT1Limit,
                new Protocol<IntellisortProtocol.IntelliSort_1_QueryT1Limit_Requset>());

            // T1 info query, separate from the T1 limit and T1 queries.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_QueryT1Info,
                new Protocol<IntellisortProtocol.IntelliSort_1_QueryT1Info_Requset>());

            // Setting Intellisort parameters. The per-nozzle setter at the end of the group is
            // separate.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_SetIntellisortParameter,
                new Protocol<IntellisortProtocol.IntelliSort_1_SetIntellisortParameter_Requset>());

            // Drop delay query and setter. The debug drop delay query and the drop delay state
            // update are separate keys.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_QueryDropDelay,
                new Protocol<IntellisortProtocol.IntelliSort_1_QueryDropDelay_Requset>());

            // Setting the drop delay.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_SetDropDelay,
                new Protocol<IntellisortProtocol.IntelliSort_1_SetDropDelay_Requset>());

            // Strobe phase query and setter. Strobe phase width and strobe LED width have their
            // own entries.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_QueryStrobePhase,
                new Protocol<IntellisortProtocol.IntelliSort_1_QueryStrobePhase_Requset>());

            // Setting the strobe phase.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_SetStrobePhase,
                new Protocol<IntellisortProtocol.IntelliSort_1_SetStrobePhase_Requset>());

            // Charge phase query in Intellisort, separate from the side-stream charge phase
            // entries.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_QueryChargePhase,
                new Protocol<IntellisortProtocol.IntelliSort_1_QueryChargePhase_Requset>());

            // Frequency query and setter.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_QueryFrequency,
                new Protocol<IntellisortProtocol.IntelliSort_1_QueryFrequency_Requset>());

            // Setting the frequency.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_SetFrequency,
                new Protocol<IntellisortProtocol.IntelliSort_1_SetFrequency_Requset>());

            // Amplitude query and setter.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_QueryAmplitude,
                new Protocol<IntellisortProtocol.IntelliSort_1_QueryAmplitude_Requset>());

            // Setting the amplitude.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_SetAmplitude,
                new Protocol<IntellisortProtocol.IntelliSort_1_SetAmplitude_Requset>());

            // T1 query. SetT1 is registered further down.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_QueryT1,
                new Protocol<IntellisortProtocol.IntelliSort_1_QueryT1_Requset>());

            // T1 SD query.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_GetT1SD,
                new Protocol<IntellisortProtocol.IntelliSort_1_GetT1SD_Requset>());

            // Starting droplet optimization, separate from the debug variant.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_StartOptimizeDroplet,
                new Protocol<IntellisortProtocol.IntelliSort_1_StartOptimizeDroplet_Requset>());

            // Starting drop delay calibration.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_StartDropDelayCalibration,
                new Protocol<IntellisortProtocol.IntelliSort_1_StartDropDelayCalibration_Requset>());

            // Starting maintain. Stop, manual start and setup are separate keys.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_StartMaintain,
                new Protocol<IntellisortProtocol.IntelliSort_1_StartMaintain_Requset>());

            // Stopping maintain.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_StopMaintain,
                new Protocol<IntellisortProtocol.IntelliSort_1_StopMaintain_Requset>());

            // Restoring Intellisort sort.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_RestoreIntellisortSort,
                new Protocol<IntellisortProtocol.IntelliSort_1_RestoreIntellisortSort_Requset>());

            // Neck area query.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_QueryNeckArea,
                new Protocol<IntellisortProtocol.IntelliSort_1_QueryNeckArea_Requset>());

            // Laser position query, separate from the camera's FindLaserPosition.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_QueryLaserPos,
                new Protocol<IntellisortProtocol.IntelliSort_1_QueryLaserPos_Requset>());

            // Peak number query.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_QueryPeakNum,
                new Protocol<IntellisortProtocol.IntelliSort_1_QueryPeakNum_Requset>());

            // Top drop position query, separate from SetTopDrop and the camera center query.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_QueryTopDropPos,
                new Protocol<IntellisortProtocol.IntelliSort_1_QueryTopDropPos_Requset>());

            // Debug drop delay query.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_QueryDebugDropDelay,
                new Protocol<IntellisortProtocol.IntelliSort_1_QueryDebugDropDelay_Requset>());

            // Stopping Intellisort calibration.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_StopIntellisortCalibration,
                new Protocol<IntellisortProtocol.IntelliSort_1_StopIntellisortCalibration_Requset>());

            // Status query, separate from the status report entry below.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_QueryIntellisortStatus,
                new Protocol<IntellisortProtocol.IntelliSort_1_QueryIntellisortStatus_Requset>());

            // Debug state start and stop.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_StartDebugState,
                new Protocol<IntellisortProtocol.IntelliSort_1_StartDebugState_Requset>());

            // Stopping the debug state.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_StopDebugState,
                new Protocol<IntellisortProtocol.IntelliSort_1_StopDebugState_Requset>());

            // Debug init, optimize and calibrate are three keys.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_DebugInit,
                new Protocol<IntellisortProtocol.IntelliSort_1_DebugInit_Requset>());

            // Debug droplet optimization.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_DebugOptimizeDroplet,
                new Protocol<IntellisortProtocol.IntelliSort_1_DebugOptimizeDroplet_Requset>());

            // Debug calibration.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_DebugCalibrate,
                new Protocol<IntellisortProtocol.IntelliSort_1_DebugCalibrate_Requset>());

            // Strobe phase width setting.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_SetStrobePhaseWidth,
                new Protocol<IntellisortProtocol.IntelliSort_1_SetStrobePhaseWidth_Requset>());

            // Status report, distinct from the status query above.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_ReportIntellisortStatus,
                new Protocol<IntellisortProtocol.IntelliSort_1_ReportIntellisortStatus_Request>());

            // Orifice check.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_CheckOrifice,
                new Protocol<IntellisortProtocol.IntelliSort_1_CheckOrifice_Requset>());

            // The key says IntellisortInit, and the type is the Init request.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_IntellisortInit,
                new Protocol<IntellisortProtocol.IntelliSort_1_Init_Requset>());

            // T1 setter, the counterpart of QueryT1.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_SetT1,
                new Protocol<IntellisortProtocol.IntelliSort_1_SetT1_Requset>());

            // LED switch in Intellisort.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_SetLedSwitch,
                new Protocol<IntellisortProtocol.IntelliSort_1_SetLedSwitch_Requset>());

            // Going to ready.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_GotoReady,
                new Protocol<IntellisortProtocol.IntelliSort_1_GotoReady_Requset>());

            // T1 trigger setting.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_SetT1Trigger,
                new Protocol<IntellisortProtocol.IntelliSort_1_SetT1Trigger_Requset>());

            // NIOS version query for Intellisort.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_GetIntellisortNiosVersion,
                new Protocol<IntellisortProtocol.IntelliSort_1_GetIntellisortNiosVersion_Requset>());

            // Strobe LED width query.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_GetStrobeLEDWidth,
                new Protocol<IntellisortProtocol.IntelliSort_1_GetStrobeLEDWidth_Request>());
            // Manual maintain start. Its type name spells Intellisort in its own way, so copy it
            // exactly.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_StartMaintainManually,
                new Protocol<IntellisortProtocol.Intellisort_1_StartMaintainManually_Request>());

            // Breakoff position get and set.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_GetBreakoffPos,
                new Protocol<IntellisortProtocol.IntelliSort_1_GetBreakoffPos_Request>());

            // Setting the breakoff position.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_SetBreakoffPos,
                new Protocol<IntellisortProtocol.IntelliSort_1_SetBreakoffPos_Request>());

            // Maintain setup.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_SetupMaintain,
                new Protocol<IntellisortProtocol.IntelliSort_1_SetupMaintain_Requset>());

            // T1 info valid set and get.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_SetT1InfoValid,
                new Protocol<IntellisortProtocol.IntelliSort_1_SetT1InfoValid_Request>());

            // Reading T1 info valid.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_GetT1InfoValid,
                new Protocol<IntellisortProtocol.IntelliSort_1_GetT1InfoValid_Request>());

            // Skip LED and orifice checking set and get.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_SetSkipLEDAndOrificeChecking,
                new Protocol<IntellisortProtocol.IntelliSort_1_SetSkipLEDAndOrificeChecking_Request>());

            // Reading the skip flag.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_GetSkipLEDAndOrificeChecking,
                new Protocol<IntellisortProtocol.IntelliSort_1_GetSkipLEDAndOrificeChecking_Request>());

            // Updating the drop delay state.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_UpdateDropDelayState,
                new Protocol<IntellisortProtocol.IntelliSort_1_UpdateDropDelayState_Request>());

            // Setting the top drop.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_SetTopDrop,
                new Protocol<IntellisortProtocol.IntelliSort_1_SetTopDrop_Request>());

            // Per-nozzle parameter setting closes the Intellisort group.
            _requestCmdMap.Add(
                IntellisortProtocol.CMDIntellisort_1_SetIntelliParaByNozzle,
                new Protocol<IntellisortProtocol.IntelliSort_1_SetIntelliParaByNozzle_Request>());
            //----------SideStreamProtocol
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_SetPDThreshold,
                new Protocol<SideStreamProtocol.SideStream_1_SetPDThreshold_Request>());

            // The side-stream group starts above with the PD threshold. Init parameter download is
            // separate from the DownloadParameters entry below.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_DownloadInitParameters,
                new Protocol<SideStreamProtocol.SideStream_1_DownloadInitParameters_Request>());

            // PD height and PD value are two queries.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_GetPDHeight,
                new Protocol<SideStreamProtocol.SideStream_1_GetPDHeight_Request>());

            // PD value query.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_GetPDValue,
                new Protocol<SideStreamProtocol.SideStream_1_GetPDValue_Request>());

            // Default charge phase, separate from SetChargePhase below.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_SetDefaultChargePhase,
                new Protocol<SideStreamProtocol.SideStream_1_SetDefaultChargePhase_Request>());

            // Report of drops NIOS status.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_ReportDropsNIOSStatus,
                new Protocol<SideStreamProtocol.SideStream_1_ReportDropsNIOSStatus_Request>());

            // Stop and start of the sort monitor.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_StopSortMonitor,
                new Protocol<SideStreamProtocol.SideStream_1_StopSortMonitor_Request>());

            // Starting the sort monitor.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_StartSortMonitor,
                new Protocol<SideStreamProtocol.SideStream_1_StartSortMonitor_Request>());

            // Starting the count detector delay.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_StartCountDetectorDelay,
                new Protocol<SideStreamProtocol.SideStream_1_StartCountDetectorDelay_Request>());

            // Drops NIOS version query.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_GetDropsNIOSVersion,
                new Protocol<SideStreamProtocol.SideStream_1_GetDropsNIOSVersion_Request>());

            // Side-stream calibration start and stop.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_StartSideStreamCalibration,
                new Protocol<SideStreamProtocol.SideStream_1_StartSideStreamCalibration_Request>());

            // Stopping side-stream calibration.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_StopSideStreamCalibration,
                new Protocol<SideStreamProtocol.SideStream_1_StopSideStreamCalibration_Request>());

            // Charge phase get and set, separate from Intellisort's charge phase query.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_GetChargePhase,
                new Protocol<SideStreamProtocol.SideStream_1_GetChargePhase_Request>());

            // Setting the charge phase.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_SetChargePhase,
                new Protocol<SideStreamProtocol.SideStream_1_SetChargePhase_Request>());

            // Charge phase width get and set.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_GetChargePhaseWidth,
                new Protocol<SideStreamProtocol.SideStream_1_GetChargePhaseWidth_Request>());

            // Setting the charge phase width.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_SetChargePhaseWidth,
                new Protocol<SideStreamProtocol.SideStream_1_SetChargePhaseWidth_Request>());

            // Defanning get, cached get and set are three keys.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_GetDefanning,
                new Protocol<SideStreamProtocol.SideStream_1_GetDefanning_Request>());

            // Cached defanning query.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_GetCachedDefanning,
                new Protocol<SideStreamProtocol.SideStream_1_GetCachedDefanning_Request>());

            // Setting defanning.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_SetDefanning,
                new Protocol<SideStreamProtocol.SideStream_1_SetDefanning_Request>());

            // Defanning reduction get and set.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_GetDefanningReduction,
                new Protocol<SideStreamProtocol.SideStream_1_GetDefanningReduction_Request>());

            // Setting defanning reduction.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_SetDefanningReduction,
                new Protocol<SideStreamProtocol.SideStream_1_SetDefanningReduction_Request>());

            // Charge voltage getter. Setters, cached, calibrating and all-voltage queries are
            // separate keys.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_GetChargeVoltage,
                new Protocol<SideStreamProtocol.SideStream_1_GetChargeVoltage_Request>());

            // Simulator test case setting.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_SetSimulatorTestCase,
                new Protocol<SideStreamProtocol.SideStream_1_SetSimulatorTestCase_Request>());

            // Charge voltage setter.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_SetChargeVoltage,
                new Protocol<SideStreamProtocol.SideStream_1_SetChargeVoltage_Request>());

            // Parameter download, separate from the init parameter download.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_DownloadParameters,
                new Protocol<SideStreamProtocol.SideStream_1_DownloadParameters_Request>());

            // Reading seek charge volts results.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_ReadSeekChargeVoltsResults,
                new Protocol<SideStreamProtocol.SideStream_1_ReadSeekChargeVoltsResults_Request>());

            // Cached charge voltage.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_GetCachedChargeVoltage,
                new Protocol<SideStreamProtocol.SideStream_1_GetCachedChargeVoltage_Request>());

            // Charge voltage during calibration.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_GetCalibrationingChargeVoltage,
                new Protocol<SideStreamProtocol.SideStream_1_GetCalibrationingChargeVoltage_Request>());

            // Charge phase during calibration.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_GetCalibrationingChargePhase,
                new Protocol<SideStreamProtocol.SideStream_1_GetCalibrationingChargePhase_Request>());

            // Defanning during calibration.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_GetCalibrationingDefanning,
                new Protocol<SideStreamProtocol.SideStream_1_GetCalibrationingDefanning_Request>());

            // Query for all charge voltages.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_GetAllChargeVoltage,
                new Protocol<SideStreamProtocol.SideStream_1_GetAllChargeVoltage_Request>());

            // The mode-2 charge voltage setter closes the side-stream group.
            _requestCmdMap.Add(
                SideStreamProtocol.CMDSideStream_1_SetChargeVoltage2Mode,
                new Protocol<SideStreamProtocol.SideStream_1_SetChargeVoltage2Mode_Request>());
            //----------DiagnosticsProtocol
            _requestCmdMap.Add(
                DiagnosticsProtocol.CMDDiagnostics_1_SetOscilloscopeParameter,
                new Protocol<DiagnosticsProtocol.Diagnostics_1_SetOscilloscopeParameter_Requset>());

            // The diagnostics group starts above with the oscilloscope parameter. Data and data
            // source are separate keys.
            _requestCmdMap.Add(
                DiagnosticsProtocol.CMDDiagnostics_1_GetOscilloscopeData,
                new Protocol<DiagnosticsProtocol.Diagnostics_1_GetOscilloscopeData_Requset>());

            // Oscilloscope data source.
            _requestCmdMap.Add(
                DiagnosticsProtocol.CMDDiagnostics_1_SetOscilloscopeDataSource,
                new Protocol<DiagnosticsProtocol.Diagnostics_1_SetOscilloscopeDataSource_Requset>());

            // Calibration time and sync time are two keys.
            _requestCmdMap.Add(
                DiagnosticsProtocol.CMDDiagnostics_1_CalibrationTime,
                new Protocol<DiagnosticsProtocol.Diagnostics_1_CalibrationTime_Request>());

            // Time sync.
            _requestCmdMap.Add(
                DiagnosticsProtocol.CMDDiagnostics_1_SyncTime,
                new Protocol<DiagnosticsProtocol.Diagnostics_1_SyncTime_Request>());

            // Log requirement.
            _requestCmdMap.Add(
                DiagnosticsProtocol.CMDDiagnostics_1_RequireLog,
                new Protocol<DiagnosticsProtocol.Diagnostics_1_RequireLog_Request>());

            // Client info requirement.
            _requestCmdMap.Add(
                DiagnosticsProtocol.CMDDiagnostics_1_RequireClientInfo,
                new Protocol<DiagnosticsProtocol.Diagnostics_1_RequireClientInfo_Request>());

            // Device parameter query.
            _requestCmdMap.Add(
                DiagnosticsProtocol.CMDDiagnostics_1_QueryDeviceParameter,
                new Protocol<DiagnosticsProtocol.Diagnostics_1_QueryDeviceParameter_Request>());

            // Historical data setting log query.
            _requestCmdMap.Add(
                DiagnosticsProtocol.CMDDiagnostics_1_QueryHistoricalDataSettingLog,
                new Protocol<DiagnosticsProtocol.Diagnostics_1_QueryHistoricalDataSettingLog_Request>());

            // Command log information.
            _requestCmdMap.Add(
                DiagnosticsProtocol.CMDDiagnostics_1_GetCommandLogInformation,
                new Protocol<DiagnosticsProtocol.Diagnostics_1_GetCommandLogInformation_Request>());

            // Device log.
            _requestCmdMap.Add(
                DiagnosticsProtocol.CMDDiagnostics_1_GetDeviceLog,
                new Protocol<DiagnosticsProtocol.Diagnostics_1_GetDeviceLog_Request>());

            // Setting the last sort calibration time.
            _requestCmdMap.Add(
                DiagnosticsProtocol.CMDDiagnostics_1_SetLastSortCalibrationTime,
                new Protocol<DiagnosticsProtocol.Diagnostics_1_SetLastSortCalibrationTime_Request>());

            // Drop record config get and set.
            _requestCmdMap.Add(
                DiagnosticsProtocol.CMDDiagnostics_1_GetDropRecordConfig,
                new Protocol<DiagnosticsProtocol.Diagnostics_1_GetDropRecordConfig_Requset>());

            // Setting the drop record config.
            _requestCmdMap.Add(
                DiagnosticsProtocol.CMDDiagnostics_1_SetDropRecordConfig,
                new Protocol<DiagnosticsProtocol.Diagnostics_1_SetDropRecordConfig_Requset>());

            // Image record config get and set.
            _requestCmdMap.Add(
                DiagnosticsProtocol.CMDDiagnostics_1_GetImageRecordConfig,
                new Protocol<DiagnosticsProtocol.Diagnostics_1_GetImageRecordConfig_Requset>());

            // The image record config setter is the last entry. After it the map holds every pair
            // added above.
            _requestCmdMap.Add(
                DiagnosticsProtocol.CMDDiagnostics_1_SetImageRecordConfig,
                new Protocol<DiagnosticsProtocol.Diagnostics_1_SetImageRecordConfig_Requset>());
        }
    }
}
