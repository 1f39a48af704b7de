using System.Collections.Generic;

namespace Protocol_CSharp.ProtocolStruct
{
	/// <summary>
	/// Holds the fluidics command ids, their method numbers, the value enums, and one request and
	/// one response type per command. Every message type puts MsgHeader at Order 0 and stamps its
	/// command id in the constructor, so payload fields start at Order 1.
	/// </summary>
	public class FluidicProtocol
	{
        /// <summary>
        /// This is a const, so it is fixed at compile time and is ready for every static
        /// initializer below, whatever their order. Every id in this class carries this class id,
        /// so changing it moves every fluidics command at once.
        /// </summary>
        private const Protocol_ClassID COMMANDCLASS = Protocol_ClassID.CFluidics;

        #region Command id
        /// <summary>
        /// Command ids of the fluidics class.
        /// </summary>
        public static uint CMDFluid_0_GetFluidicNIOSVersion = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.GetFluidicNIOSVersion);
        /// <summary>
        /// Method 1 under protocol 0. Protocol 1 has a separate LED command, CMDFluid_1_SetLEDs,
        /// with its own payload.
        /// </summary>
        public static uint CMDFluid_0_SetLED = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SetLED);
        /// <summary>
        /// Method 27 under protocol 0. The matching read is CMDFluid_0_GetSamplePressure (28).
        /// Protocol 1 sets sample pressure through SetSampleRegulator, which adds an on/off byte.
        /// </summary>
        public static uint CMDFluid_0_SetSamplePressure = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SetSamplePressure);
        /// <summary>
        /// Method 12 under protocol 0. The request carries one byte: 0 for manual and 1 for auto
        /// compensation.
        /// </summary>
        public static uint CMDFluid_0_SetSheathAutoCompensation = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SetSheathAutoCompensation);
        /// <summary>
        /// Method 22. The message types that use this id are named TurnFluidicErrorSimulatorOnOff,
        /// so search for that name, not this one, when tracing the command.
        /// </summary>
        public static uint CMDFluid_0_SetErrorSimulatingState = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SetErrorSimulatingState);
        /// <summary>
        /// Method 23. The request carries a ushort error code followed by a detected flag byte.
        /// </summary>
        public static uint CMDFluid_0_SetFluidicErrSimulatorError = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SetFluidicErrSimulatorError);
        /// <summary>
        /// Method 2 under protocol 0. Request and response carry only the header.
        /// </summary>
        public static uint CMDFluid_0_FluidicModuleWarmUp = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.FluidicModuleWarmUp);
        /// <summary>
        /// Method 26. It is header-only in both directions.
        /// </summary>
        public static uint CMDFluid_0_Backflush = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.Backflush);
        /// <summary>
        /// Method 32. The message types using this id are Fluid_0_LoadSample_Request and
        /// Fluid_0_LoadSample_Response.
        /// </summary>
        public static uint CMDFluid_0_SetSampleStart = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SetSampleStart);
        /// <summary>
        /// The literal 15 equals Method_0_Fluidic.SetSampleUnload. The enum member is not
        /// referenced here, so renumbering it will not move this id; keep the two equal by hand.
        /// </summary>
        public static uint CMDFluid_0_UnloadSample = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, 15);
        /// <summary>
        /// Method 33. It pairs with SetSampleStart (32) and is header-only.
        /// </summary>
        public static uint CMDFluid_0_SetSampleStop = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SetSampleStop);
        /// <summary>
        /// Method 34 under protocol 0, header-only. Protocol 1 moves the chamber through
        /// CMDFluid_1_MoveSampleChamber with an explicit up/down byte.
        /// </summary>
        public static uint CMDFluid_0_SampleChamberUp = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SampleChamberUp);
        /// <summary>
        /// Method 35 under protocol 0. This is the down counterpart of SampleChamberUp (34).
        /// </summary>
        public static uint CMDFluid_0_SampleChamberDown = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SampleChamberDown);
        /// <summary>
        /// Method 3. Request and response are header-only.
        /// </summary>
        public static uint CMDFluid_0_FluidicSystemSelfDiagnose = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.FluidicSystemSelfDiagnose);
        /// <summary>
        /// Method 5. StopFluidicStartUp (6) is the id that ends this procedure.
        /// </summary>
        public static uint CMDFluid_0_FluidicStartUpProcess = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.FluidicStartUpProcess);
        /// <summary>
        /// Method 6. It stops the procedure started with method 5.
        /// </summary>
        public static uint CMDFluid_0_StopFluidicStartUp = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.StopFluidicStartUp);
        /// <summary>
        /// Method 7. ResumeSort (8) undoes it.
        /// </summary>
        public static uint CMDFluid_0_PauseSort = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.PauseSort);
        /// <summary>
        /// Method 8. It is the counterpart of PauseSort (7).
        /// </summary>
        public static uint CMDFluid_0_ResumeSort = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.ResumeSort);
        /// <summary>
        /// Method 29 under protocol 0. Protocol 1 reads the same quantity with method 7, so the two
        /// ids differ even though the names match. The response is a single float in Psi.
        /// </summary>
        public static uint CMDFluid_0_GetSheathRegulatorPressure = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.GetSheathRegulatorPressure);
        /// <summary>
        /// Method 9 under protocol 0. The request carries one float in Psi. Protocol 1 uses
        /// SetSheathRegulator (6), which also takes an on/off byte.
        /// </summary>
        public static uint CMDFluid_0_SetSheathRegulatorPressure = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SetSheathRegulatorPressure);
        /// <summary>
        /// Method 10. The request carries a QC status byte: 0x00 for idle and 0x01 for running.
        /// </summary>
        public static uint CMDFluid_0_QCStatusInform = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.QCStatusInform);
        /// <summary>
        /// Method 14 under protocol 0, while CMDFluid_1_SetPump is method 3 under protocol 1. Both
        /// requests carry a pump id byte then an on/off byte, but the ids are not interchangeable.
        /// </summary>
        public static uint CMDFluid_0_SetPump = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SetPump);
        /// <summary>
        /// Method 28. The response carries one float.
        /// </summary>
        public static uint CMDFluid_0_GetSamplePressure = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.GetSamplePressure);
        /// <summary>
        /// Method 11 under protocol 0. The response is one byte: 0 for no bubble, 1 for bubble.
        /// Protocol 1's GetBubbleDetectorState is also method 11, but it returns a float voltage,
        /// so only the protocol argument tells the two apart.
        /// </summary>
        public static uint CMDFluid_0_GetBubbleState = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.GetBubbleState);
        /// <summary>
        /// Method 37. The response carries one byte: 0 for off and 1 for on.
        /// </summary>
        public static uint CMDFluid_0_GetSheathState = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.GetSheathState);
        /// <summary>
        /// Method 30. It is header-only in both directions.
        /// </summary>
        public static uint CMDFluid_0_TurnOnSheath = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.TurnOnSheath);
        /// <summary>
        /// Method 13. It is header-only in both directions.
        /// </summary>
        public static uint CMDFluid_0_ShutDownInstrument = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.ShutDownInstrument);
        /// <summary>
        /// Method 31. It is header-only in both directions.
        /// </summary>
        public static uint CMDFluid_0_TurnOffSheath = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.TurnOffSheath);
        /// <summary>
        /// Method 17. It is header-only in both directions.
        /// </summary>
        public static uint CMDFluid_0_FlowCellOnLinePrime = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.FlowCellOnLinePrime);
        /// <summary>
        /// Method 24. In the request, byte 0 closes developer mode and 1 opens it.
        /// </summary>
        public static uint CMDFluid_0_SetDevelopMode = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SetDevelopMode);
        /// <summary>
        /// Method 16. It is header-only in both directions.
        /// </summary>
        public static uint CMDFluid_0_SheathFilterOnLineDebubble = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SheathFilterOnLineDebubble);
        /// <summary>
        /// Method 39. The spelling SetSamplMixing is shared by the enum member, this field and the
        /// message types, so a rename must cover all of them together.
        /// </summary>
        public static uint CMDFluid_0_SetSamplMixing = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SetSamplMixing);
        /// <summary>
        /// Method 41. The request carries one byte: 0, 1 or 2 for below, at or above 1 PSI.
        /// </summary>
        public static uint CMDFluid_0_SetDifferentialPressure = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SetDifferentialPressure);
        /// <summary>
        /// Method 60. The request carries PressureDiff, BoostTime_ms and BoostPressure_psi in that
        /// order.
        /// </summary>
        public static uint CMDFluid_0_SetLoadParameter = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SetLoadParameter);
        /// <summary>
        /// Method 64. The response carries one result byte.
        /// </summary>
        public static uint CMDFluid_0_SideStreamSelfCheck = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SideStreamSelfCheck);
        /// <summary>
        /// Method 42. The response is a ushort in seconds, so the longest reportable time is 65535
        /// s, about 18.2 hours.
        /// </summary>
        public static uint CMDFluid_0_GetBleachSoakingRemainingTime = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.GetBleachSoakingRemainingTime);
        /// <summary>
        /// Method 53. It is header-only. The result is read separately through
        /// GetBubbleDetectorCalibrationResult (54).
        /// </summary>
        public static uint CMDFluid_0_CalibrateBubbleDetector = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.CalibrateBubbleDetector);
        /// <summary>
        /// Method 54. The response is a float threshold followed by a bool result.
        /// </summary>
        public static uint CMDFluid_0_GetBubbleDetectorCalibrationResult = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.GetBubbleDetectorCalibrationResult);
        /// <summary>
        /// Method 0 under protocol 1. Protocol 0 also uses method 0, for GetFluidicNIOSVersion, so
        /// these two ids differ only by the protocol argument.
        /// </summary>
        public static uint CMDFluid_1_GetFluidicFirmwareVersion = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.GetFluidicFirmwareVersion);
        /// <summary>
        /// Method 1. The response carries two uint words, P0 then P1.
        /// </summary>
        public static uint CMDFluid_1_GetFluidicsSystemState = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.GetFluidicsSystemState);
        /// <summary>
        /// Method 42 under protocol 1, the same number GetBleachSoakingRemainingTime has under
        /// protocol 0. The response is a board id byte then a hardware version byte.
        /// </summary>
        public static uint CMDFluid_1_GetFluidicsBoardInfo = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.GetFluidicsBoardInfo);
        /// <summary>
        /// Method 49. The response carries ten values after the header, in the Order listed on the
        /// response type.
        /// </summary>
        public static uint CMDFluid_1_GetSOLParameters = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.GetSOLParameters);
        /// <summary>
        /// Method 50. The request carries one float voltage.
        /// </summary>
        public static uint CMDFluid_1_SaveBubbleDetectorVoltage = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.SaveBubbleDetectorVoltage);
        /// <summary>
        /// Method 254, the highest method number in this class. It sits among the protocol 1
        /// entries but belongs to protocol 0.
        /// </summary>
        public static uint CMDFluid_0_SetFluidicsConfiguration = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SetFluidicsConfiguration);
        /// <summary>
        /// Method 240 under protocol 0. The request carries a record type byte and an on/off byte.
        /// </summary>
        public static uint CMDFluid_0_SetFluidicsDataRecordOnOff = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SetFluidicsDataRecordOnOff);
        /// <summary>
        /// Method 241 under protocol 0. The response is a list of floats.
        /// </summary>
        public static uint CMDFluid_0_GetFluidicsDataRecord = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.GetFluidicsDataRecord);
        /// <summary>
        /// Method 2 under protocol 1. The request is a valve id byte then a switch byte.
        /// </summary>
        public static uint CMDFluid_1_SetValve = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.SetValve);
        /// <summary>
        /// Method 39 under protocol 1, the same number SetSamplMixing has under protocol 0. The
        /// request is one float gain.
        /// </summary>
        public static uint CMDFluid_1_SetSheathOnlinePressureGain = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.SetSheathOnlinePressureGain);
        /// <summary>
        /// Method 40 under protocol 1. The request is one float offset.
        /// </summary>
        public static uint CMDFluid_1_SetSheathOnlinePressureOffset = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.SetSheathOnlinePressureOffset);
        /// <summary>
        /// Method 3 under protocol 1. See CMDFluid_0_SetPump for the protocol 0 form.
        /// </summary>
        public static uint CMDFluid_1_SetPump = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.SetPump);
        /// <summary>
        /// The literal 15 equals Method_1_Fluidic.SetSampleChamberMotor, so this id and that enum
        /// member name the same command. The member is not referenced here, so keep the two equal
        /// by hand.
        /// </summary>
        public static uint CMDFluid_1_MoveSampleChamber = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, 15);
        /// <summary>
        /// The literal 19 equals Method_1_Fluidic.SetLEDsOfFluidicModule. Keep them equal by hand
        /// if either is renumbered.
        /// </summary>
        public static uint CMDFluid_1_SetLEDs = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, 19);
        /// <summary>
        /// Method 41. The request is a beep style byte (see BeepStyle) then a count byte.
        /// </summary>
        public static uint CMDFluid_1_ControlBeep = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.ControlBeep);
        /// <summary>
        /// Method 12 under protocol 1. The response carries one float.
        /// </summary>
        public static uint CMDFluid_1_GetPressureSensor = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.GetPressureSensor);
        /// <summary>
        /// Method 38. The response carries one float.
        /// </summary>
        public static uint CMDFluid_1_GetSheathOnlinePressure = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.GetSheathOnlinePressure);
        /// <summary>
        /// Method 13. The response carries one float.
        /// </summary>
        public static uint CMDFluid_1_GetVacuumSensor = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.GetVacuumSensor);
        /// <summary>
        /// Method 26. The response carries one float.
        /// </summary>
        public static uint CMDFluid_1_GetSamplerSensor = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.GetSamplerSensor);
        /// <summary>
        /// Method 35. The request is an int weight in grams.
        /// </summary>
        public static uint CMDFluid_1_SetEmptySheathTankWeight = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.SetEmptySheathTankWeight);
        /// <summary>
        /// Method 36. The response is an int weight.
        /// </summary>
        public static uint CMDFluid_1_GetSheathWeight = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.GetSheathWeight);
        /// <summary>
        /// Method 37. The response is an int weight.
        /// </summary>
        public static uint CMDFluid_1_GetOriginalWeight = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.GetOriginalWeight);
        /// <summary>
        /// Method 51. The request is one uint.
        /// </summary>
        public static uint CMDFluid_1_SetMainPumpWorkingTime = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.SetMainPumpWorkingTime);
        /// <summary>
        /// Method 52. The request is one uint, laid out like the main pump request.
        /// </summary>
        public static uint CMDFluid_1_SetWastePumpWorkingTime = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.SetWastePumpWorkingTime);
        /// <summary>
        /// Method 53. The request is three state bytes in R, G, Y order, each using LEDState
        /// values.
        /// </summary>
        public static uint CMDFluid_1_SetLEDChainState = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.SetLEDChainState);
        /// <summary>
        /// Method 20. The response is a ushort valve state then a byte pump state.
        /// </summary>
        public static uint CMDFluid_1_GetFluidicsCtrl = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.GetFluidicsCtrl);
        /// <summary>
        /// Method 4. The response carries one state byte.
        /// </summary>
        public static uint CMDFluid_1_GetFloaterState = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.GetFloaterState);
        /// <summary>
        /// Method 6 under protocol 1. The request is an on/off byte then a float pressure in PSI.
        /// </summary>
        public static uint CMDFluid_1_SetSheathRegulator = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.SetSheathRegulator);
        /// <summary>
        /// Method 7 under protocol 1. See CMDFluid_0_GetSheathRegulatorPressure for the protocol 0
        /// id, which is method 29.
        /// </summary>
        public static uint CMDFluid_1_GetSheathRegulatorPressure = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.GetSheathRegulatorPressure);
        /// <summary>
        /// Method 8. The request is an on/off byte then a float pressure in PSI.
        /// </summary>
        public static uint CMDFluid_1_SetSampleRegulator = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.SetSampleRegulator);
        /// <summary>
        /// Method 9. The response carries one float.
        /// </summary>
        public static uint CMDFluid_1_GetSampleRegulatorPressure = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.GetSampleRegulatorPressure);
        /// <summary>
        /// Method 47. The method numbers put Chamber (46) before Sampler (47), the reverse of the
        /// field order here.
        /// </summary>
        public static uint CMDFluid_1_SetSamplerPressureOffset = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.SetSamplerPressureOffset);
        /// <summary>
        /// Method 46. The request is one float offset.
        /// </summary>
        public static uint CMDFluid_1_SetChamberPressureOffset = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.SetChamberPressureOffset);
        /// <summary>
        /// Method 48. The request is one float offset.
        /// </summary>
        public static uint CMDFluid_1_SetVacuumPressureOffset = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.SetVacuumPressureOffset);
        /// <summary>
        /// Method 16. The response is a state byte from 0 to 6.
        /// </summary>
        public static uint CMDFluid_1_GetSampleChamberMotor = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.GetSampleChamberMotor);
        /// <summary>
        /// Method 10. The response carries one float temperature.
        /// </summary>
        public static uint CMDFluid_1_GetSheathTemperatureSensor = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.GetSheathTemperatureSensor);
        /// <summary>
        /// Method 14. The request is a mode byte, then a ushort interval in seconds, then a ushort
        /// speed.
        /// </summary>
        public static uint CMDFluid_1_SetSampleMixingMotor = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.SetSampleMixingMotor);
        /// <summary>
        /// Method 17. The response is one byte: 0 for not ready, 1 for ready.
        /// </summary>
        public static uint CMDFluid_1_GetChamberRunningState = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.GetChamberRunningState);
        /// <summary>
        /// Method 11 under protocol 1. See CMDFluid_0_GetBubbleState, which has the same method
        /// number under protocol 0.
        /// </summary>
        public static uint CMDFluid_1_GetBubbleDetectorState = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.GetBubbleDetectorState);
        /// <summary>
        /// Method 54 under protocol 1, the same number GetBubbleDetectorCalibrationResult has under
        /// protocol 0. The request is one float.
        /// </summary>
        public static uint CMDFluid_1_SetWeightSensorGain = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.SetWeightSensorGain);
        /// <summary>
        /// Method 24. It is header-only in both directions.
        /// </summary>
        public static uint CMDFluid_1_SetFluidicSystemSoftReset = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.SetFluidicSystemSoftReset);
        /// <summary>
        /// Method 25. It is header-only in both directions.
        /// </summary>
        public static uint CMDFluid_1_EmergencyShutdownPeripheral = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Fluidic.EmergencyShutdownPeripheral);
        /// <summary>
        /// Method 67. It is header-only. The base values come back in the
        /// StopCalculateSHTBaseAndSOLPBase response, not in this one.
        /// </summary>
        public static uint CMDFluid_0_StartCalculateSHTBaseAndSOLPBase = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.StartCalculateSHTBaseAndSOLPBase);
        /// <summary>
        /// Method 68. The response carries a state byte and a float for each base, SHT first, then
        /// SOLP.
        /// </summary>
        public static uint CMDFluid_0_StopCalculateSHTBaseAndSOLPBase = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.StopCalculateSHTBaseAndSOLPBase);
        /// <summary>
        /// Method 69. The request sends the two floats without the state bytes that the stop
        /// response returns.
        /// </summary>
        public static uint CMDFluid_0_SetSHTBaseAndSOLPBase = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 0, (uint)Method_0_Fluidic.SetSHTBaseAndSOLPBase);
        #endregion

        #region Enum definition
        /// <summary>
        /// Method id of protocol Fluid_0.
        /// </summary>
        enum Method_0_Fluidic
        {
            /// <summary>
            /// IC to APP: Get SFU NIOS version.
            /// </summary>
            GetFluidicNIOSVersion = 0,
            /// <summary>
            /// IC to APP : Set all LEDs on fluidics module.
            /// </summary>
            SetLED = 1,
            /// <summary>
            /// IC to APP : Warming up fluidic module.
            /// </summary>
            FluidicModuleWarmUp = 2,
            /// <summary>
            /// IC to APP : fluidic system self diagnose.
            /// </summary>
            FluidicSystemSelfDiagnose = 3,
            /// <summary>
            /// IC to APP : Start save and fluidic restore.
            /// </summary>
            StartRestore = 4,
            /// <summary>
            /// IC to APP : Start the fluidic start procedure.
            /// </summary>
            FluidicStartUpProcess = 5,
            /// <summary>
            /// IC to APP : Stop the fluidic start procedure.
            /// </summary>
            StopFluidicStartUp = 6,
            /// <summary>
            /// IC to APP : Set pause sorting.
            /// </summary>
            PauseSort = 7,
            /// <summary>
            /// IC to APP : Set resume sorting.
            /// </summary>
            ResumeSort = 8,
            /// <summary>
            /// IC to APP : Set sheath regulator pressure.
            /// </summary>
            SetSheathRegulatorPressure = 9,
            /// <summary>
            /// IC to APP : Set QC status.
            /// </summary>
            QCStatusInform = 10,
            /// <summary>
            /// IC to APP : Get bubble state.
            /// </summary>
            GetBubbleState = 11,
            /// <summary>
            /// IC to APP : Set sheath auto compensation.
            /// </summary>
            SetSheathAutoCompensation = 12,
            /// <summary>
            /// IC to APP : Set shut down instrument.
            /// </summary>
            ShutDownInstrument = 13,
            /// <summary>
            /// IC to APP : Set pump on or off.
            /// </summary>
            SetPump = 14,
            /// <summary>
            /// IC to APP : Set sample unload.
            /// </summary>
            SetSampleUnload = 15,
            /// <summary>
            /// IC to APP : Sheath filter on line de-bubble.
            /// </summary>
            SheathFilterOnLineDebubble = 16,
            /// <summary>
            /// IC to APP : Flow cell on line prime.
            /// </summary>
            FlowCellOnLinePrime = 17,
            /// <summary>
            /// IC to APP : Set sample flow rate parameters.
            /// </summary>
            SetSampleFlowRateParameters = 18,
            /// <summary>
            /// IC to APP : Fluidic startup stabilize sheath pressure.
            /// </summary>
            FluidicStartupStabilizeSheathPressure = 19,
            /// <summary>
            /// IC to APP : Fluidic startup clean sample probe.
            /// </summary>
            FluidicStartupCleanSampleProbe = 20,
            /// <summary>
            /// IC to APP : Sort rescue.
            /// </summary>
            SortRescue = 21,
            /// <summary>
            /// IC to APP : Set Error Simulating State.
            /// </summary>
            SetErrorSimulatingState = 22,
            /// <summary>
            /// IC to APP : Set Error Simulator Error.
            /// </summary>
            SetFluidicErrSimulatorError = 23,
            /// <summary>
            /// IC to APP : New Dna Develop Mode.
            /// </summary>
            SetDevelopMode = 24,
            /// <summary>
            /// IC to APP : Get Fluidics, squeal hint.
            /// </summary>
            ReportFluidicsInfo = 25,
            /// <summary>
            /// IC to APP : Backflush.
            /// </summary>
            Backflush = 26,
            /// <summary>
            /// IC to APP : Set Sample Pressure.
            /// </summary>
            SetSamplePressure = 27,
            /// <summary>
            /// IC to APP : Get Sample Pressure.
            /// </summary>
            GetSamplePressure = 28,
            /// <summary>
            /// IC to APP : Get Sheath Regulator Pressure.
            /// </summary>
            GetSheathRegulatorPressure = 29,
            /// <summary>
            /// IC to APP : TurnOnSheat.
            /// </summary>
            TurnOnSheath = 30,
            /// <summary>
            /// IC to APP : Turn off sheath.
            /// </summary>
            TurnOffSheath = 31,
            /// <summary>
            /// IC to APP : Start Load sample.
            /// </summary>
            SetSampleStart = 32,
            /// <summary>
            /// IC to APP : Stop Load sample.
            /// </summary>
            SetSampleStop = 33,
            /// <summary>
            /// IC to APP : SampleChamberUp.
            /// </summary>
            SampleChamberUp = 34,
            /// <summary>
            /// IC to APP : SampleChamberDown.
            /// </summary>
            SampleChamberDown = 35,
            /// <summary>
            /// IC to APP : Report Fluidics Status Error.
            /// </summary>
            ReportStatusError = 36,
            /// <summary>
            /// IC to APP : Get sheath state.
            /// </summary>
            GetSheathState = 37,
            /// <summary>
            /// IC to APP : Turn on sheath and complete flowcell and Squeal clean.
            /// </summary>
            FlowCellClean = 38,
            /// <summary>
            /// IC to APP : Sample probe mixing operation.
            /// </summary>
            SetSamplMixing = 39,
            /// <summary>
            /// IC to APP : Clean sample probe.
            /// </summary>
            CleanSampleProbe = 40,
            /// <summary>
            /// IC to APP : Set differential pressure.
            /// </summary>
            SetDifferentialPressure = 41,
            /// <summary>
            /// IC to APP : Get bleach soaking remaining time.
            /// </summary>
            GetBleachSoakingRemainingTime = 42,
            /// <summary>
            /// IC to APP : Aseptic clean prepare.
            /// </summary>
            AsepticCleanPrepare = 43,
            /// <summary>
            /// IC to APP : Aseptic clean bleach phase 1.
            /// </summary>
            AsepticCleanBleachPhase1 = 44,
            /// <summary>
            /// IC to APP : Aseptic clean bleach phase 2.
            /// </summary>
            AsepticCleanBleachPhase2 = 45,
            /// <summary>
            /// IC to APP : Aseptic clean DIWater.
            /// </summary>
            AsepticCleanDIWater = 46,
            /// <summary>
            /// IC to APP : Aseptic clean ethanol.
            /// </summary>
            AsepticCleanEthanol = 47,
            /// <summary>
            /// IC to APP : Aseptic clean perfuse PBS prepare.
            /// </summary>
            AsepticCleanPerfusePBSPrepare = 48,
            /// <summary>
            /// IC to APP : Aseptic clean perfuse PBS.
            /// </summary>
            AsepticCleanPerfusePBS = 49,
            /// <summary>
            /// IC to APP : Aseptic clean post.
            /// </summary>
            AsepticCleanPost = 50,
            /// <summary>
            /// IC to APP : Aseptic clean reset.
            /// </summary>
            AsepticCleanReset = 51,
            /// <summary>
            /// IC to APP : Start long-term shutdown.
            /// </summary>
            StartLongTermShutdown = 52,
            /// <summary>
            /// IC to APP : Calibrate Bubble Detector.
            /// </summary>
            CalibrateBubbleDetector = 53,
            /// <summary>
            /// IC to APP : Get Bubble Detector Calibration Result.
            /// </summary>
            GetBubbleDetectorCalibrationResult = 54,
            /// <summary>
            /// IC to APP : flow cell clean and shut down.
            /// </summary>
            FlowCellCleanShutDown = 55,
            /// <summary>
            /// IC to APP : flow cell clean and NOT shut down.
            /// </summary>
            FlowCellCleanNOShutDown = 56,
            /// <summary>
            /// IC to APP : Set uplink log level.
            /// </summary>
            SetFluidicLogLevel = 57,
            /// <summary>
            /// IC to APP : Set sample tube loading parameter.
            /// </summary>
            SetLoadParameter = 60,
            /// <summary>
            /// IC to APP : side stream self check.
            /// </summary>
            SideStreamSelfCheck = 64,
            /// <summary>
            /// IC to APP : side start calculate SHTBase and SOLPBase.
            /// </summary>
            StartCalculateSHTBaseAndSOLPBase = 67,
            /// <summary>
            /// IC to APP : side stop calculate SHTBase and SOLPBase.
            /// </summary>
            StopCalculateSHTBaseAndSOLPBase = 68,
            /// <summary>
            /// IC to APP : set SHTBase and SOLPBase to SFU.
            /// </summary>
            SetSHTBaseAndSOLPBase = 69,
            /// <summary>
            /// IC to APP : Set fluidics firmware capture data record on or off.
            /// </summary>
            SetFluidicsDataRecordOnOff = 240,
            /// <summary>
            /// IC to APP : Get fluidics firmware capture data record.
            /// </summary>
            GetFluidicsDataRecord = 241,
            /// <summary>
            /// IC to APP : Set Fluidics Firmware configuration.
            /// </summary>
            SetFluidicsConfiguration = 254,
        }

        /// <summary>
        /// Method id of protocol Fluidics_1.
        /// </summary>
        enum Method_1_Fluidic
        {
            /// <summary>
            /// IC to APP : Get fluidics NIOS version.
            /// </summary>
            GetFluidicFirmwareVersion = 0,
            /// <summary>
            /// IC to APP : Get fluidics System State.
            /// </summary>
            GetFluidicsSystemState = 1,
            /// <summary>
            /// IC to APP : Set valve.
            /// </summary>
            SetValve = 2,
            /// <summary>
            /// IC to APP : Set pump.
            /// </summary>
            SetPump = 3,
            /// <summary>
            /// IC to APP : Get floater state.
            /// </summary>
            GetFloaterState = 4,
            /// <summary>
            /// IC to APP : Set sheath pressure regulator.
            /// </summary>
            SetSheathRegulator = 6,
            /// <summary>
            /// IC to APP : Get sheath pressure regulator.
            /// </summary>
            GetSheathRegulatorPressure = 7,
            /// <summary>
            /// IC to APP : Set sample pressure regulator.
            /// </summary>
            SetSampleRegulator = 8,
            /// <summary>
            /// IC to APP : Get sample pressure regulator.
            /// </summary>
            GetSampleRegulatorPressure = 9,
            /// <summary>
            /// IC to APP : Get sheath temperature sensor.
            /// </summary>
            GetSheathTemperatureSensor = 10,
            /// <summary>
            /// IC to APP : Get bubble detector state.
            /// </summary>
            GetBubbleDetectorState = 11,
            /// <summary>
            /// IC to APP : Get pressure sensor.
            /// </summary>
            GetPressureSensor = 12,
            /// <summary>
            /// IC to APP : Get vacuum sensor.
            /// </summary>
            GetVacuumSensor = 13,
            /// <summary>
            /// IC to APP : Set sample mixing motor.
            /// </summary>
            SetSampleMixingMotor = 14,
            /// <summary>
            /// IC to APP : Set sample chamber motor.
            /// </summary>
            SetSampleChamberMotor = 15,
            /// <summary>
            /// IC to APP : Get sample chamber motor.
            /// </summary>
            GetSampleChamberMotor = 16,
            /// <summary>
            /// IC to APP : Get chamber running state.
            /// </summary>
            GetChamberRunningState = 17,
            /// <summary>
            /// IC to APP : Get EEPROM info.
            /// </summary>
            GetEEPROMInfo = 18,
            /// <summary>
            /// IC to APP : Set LEDs of fluidic module.
            /// </summary>
            SetLEDsOfFluidicModule = 19,
            /// <summary>
            /// IC to APP : Get fluidics ctrl.
            /// </summary>
            GetFluidicsCtrl = 20,
            /// <summary>
            /// IC to APP : Get pump current state.
            /// </summary>
            GetPumpCurrentState = 21,
            /// <summary>
            /// IC to APP : Get fluidic system LED Connection State.
            /// </summary>
            GetFluidicSystemLEDConnectionState = 22,
            /// <summary>
            /// IC to APP : Get fluidic system funs state.
            /// </summary>
            GetFluidicSystemFunsState = 23,
            /// <summary>
            /// IC to APP : SFU soft reset.
            /// </summary>
            SetFluidicSystemSoftReset = 24,
            /// <summary>
            /// IC to APP : Emergency shutdown peripheral.
            /// </summary>
            EmergencyShutdownPeripheral = 25,
            /// <summary>
            /// IC to APP : Get sampler sensor.
            /// </summary>
            GetSamplerSensor = 26,
            /// <summary>
            /// IC to APP : Start fluidic system self-test manually.
            /// </summary>
            StartSystemSelfTestManually = 27,
            /// <summary>
            /// IC to APP : Fluidic NIOS obtains current critical self-test results.
            /// </summary>
            GetSelfTestResults = 28,
            /// <summary>
            /// IC to APP : Enable regulator filter.
            /// </summary>
            EnableRegulatorFilter = 29,
            /// <summary>
            /// IC to APP : Configure Regulator Filter.
            /// </summary>
            ConfigureRegulatorFilter = 30,
            /// <summary>
            /// IC to APP : High-frequency system status query.
            /// </summary>
            HighFrequencySystemStateQuery = 31,
            /// <summary>
            /// IC to APP : Medium-frequency system status query.
            /// </summary>
            MediumFrequencySystemStateQuery = 32,
            /// <summary>
            /// IC to APP : Low-frequency system status query.
            /// </summary>
            LowFrequencySystemStateQuery = 33,
            /// <summary>
            /// IC to APP : Get last chamber running steps.
            /// </summary>
            GetLastChamberRunningSteps = 34,
            /// <summary>
            /// IC to APP : Set empty sheath tank weight.
            /// </summary>
            SetEmptySheathTankWeight = 35,
            /// <summary>
            /// IC to APP : Get sheath weight.
            /// </summary>
            GetSheathWeight = 36,
            /// <summary>
            /// IC to APP : Get original weight.
            /// </summary>
            GetOriginalWeight = 37,
            /// <summary>
            /// IC to APP : Get sheath online pressure.
            /// </summary>
            GetSheathOnlinePressure = 38,
            /// <summary>
            /// IC to APP : Set Sheath Online Pressure Gain.
            /// </summary>
            SetSheathOnlinePressureGain = 39,
            /// <summary>
            /// IC to APP : Set Sheath Online Pressure Offset.
            /// </summary>
            SetSheathOnlinePressureOffset = 40,
            /// <summary>
            /// iclib To SFU : Control Beep.
            /// </summary>
            ControlBeep = 41,
            /// <summary>
            /// IC to APP : Get fluidics board info.
            /// </summary>
            GetFluidicsBoardInfo = 42,
            /// <summary>
            /// IC to APP : Fluidics module urgent stop.
            /// </summary>
            UrgentStop = 43,
            /// <summary>
            /// IC to APP : Set chamber motor para.
            /// </summary>
            SetChamberMotorPara = 44,
            /// <summary>
            /// IC to APP : Set Fluidics Module into diagnostic mode.
            /// </summary>
            SetDiagnosticMode = 45,
            /// <summary>
            /// IC to APP : Set chamber pressure offset.
            /// </summary>
            SetChamberPressureOffset = 46,
            /// <summary>
            /// IC to APP : Set sampler pressure offset.
            /// </summary>
            SetSamplerPressureOffset = 47,
            /// <summary>
            /// IC to APP : Set vacuum pressure offset.
            /// </summary>
            SetVacuumPressureOffset = 48,
            /// <summary>
            /// IC to APP : Get sol parameters.
            /// </summary>
            GetSOLParameters = 49,
            /// <summary>
            /// IC to Fluid : Save detection voltage.
            /// </summary>
            SaveBubbleDetectorVoltage = 50,
            /// <summary>
            /// IC to APP : Set main pump working time.
            /// </summary>
            SetMainPumpWorkingTime = 51,
            /// <summary>
            /// IC to APP : Set waste pump working time.
            /// </summary>
            SetWastePumpWorkingTime = 52,
            /// <summary>
            /// IC to APP : Set LED chain state.
            /// </summary>
            SetLEDChainState = 53,
            /// <summary>
            /// IC to APP : Set weight sensor gain.
            /// </summary>
            SetWeightSensorGain = 54,
        }
        #endregion
        #region LEDID
        /// <summary>
        /// LED ID.
        /// </summary>
        public enum LEDID : byte
        {
            /// <summary>
            /// CPU Board LED.
            /// </summary>
            LEDCPU = 0,
            /// <summary>
            /// Optical LED.
            /// </summary>
            LEDLighting = 1,
            /// <summary>
            /// Button LED.
            /// </summary>
            LEDButton = 2,
            /// <summary>
            /// Chain status Y LED.
            /// </summary>
            LEDChainY = 3,
            /// <summary>
            /// Chain status R LED.
            /// </summary>
            LEDChainR = 4,
            /// <summary>
            /// Chain status G LED.
            /// </summary>
            LEDChainG = 5,
            /// <summary>
            /// Chain status 4 LED.
            /// </summary>
            LEDChain4 = 6,
        }
        #endregion
        #region LEDState
        /// <summary>
        /// LED state.
        /// </summary>
        public enum LEDState : byte
        {
            /// <summary>
            /// LED off.
            /// </summary>
            Off = 0,
            /// <summary>
            /// LED always on.
            /// </summary>
            AlwaysOn = 1,
            /// <summary>
            /// LED flashing.
            /// </summary>
            Flashing = 2,
        }
        #endregion

        #region FluidicStatusValue
        /// <summary>
        /// Fluidic status.
        /// </summary>
        public enum FluidicStatusValue : byte
        {
            /// <summary>
            /// Init state.
            /// </summary>
            Init = 0,
            /// <summary>
            /// Idle state.
            /// </summary>
            Idle = 0x01,
            /// <summary>
            /// Busy state.
            /// </summary>
            Busy = 0x02,
            /// <summary>
            /// WarmUp state.
            /// </summary>
            WarmUp = 0x03,
            /// <summary>
            /// WarmUpDone state.
            /// </summary>
            WarmUpDone = 0x04,
            /// <summary>
            /// SelfDiagnose state.
            /// </summary>
            SelfDiagnose = 0x05,
            /// <summary>
            /// SelfDiagnoseDone state.
            /// </summary>
            SelfDiagnoseDone = 0x06,
            /// <summary>
            /// FluidicStartUp state.
            /// </summary>
            FluidicStartUp = 0x07,
            /// <summary>
            /// FluidicShutDown state.
            /// </summary>
            FluidicShutDown = 0x08,
            /// <summary>
            /// Error state.
            /// </summary>
            FluidicError = 0xFF
        }

        #endregion

        #region BeepMode
        /// <summary>
        /// Beep mode.
        /// </summary>
        public enum BeepStyle : byte
        {
            /// <summary>
            /// Beep off.
            /// </summary>
            BeepOff = 0,
            /// <summary>
            /// 2s beep once.
            /// </summary>
            BeepInterval_2s = 1,
            /// <summary>
            /// 1s beep once.
            /// </summary>
            BeepInterval_1s = 2,
            /// <summary>
            /// 500ms beep once.
            /// </summary>
            BeepInterval_500ms = 3,
            /// <summary>
            /// 200ms beep once.
            /// </summary>
            BeepInterval_200ms = 4,
            /// <summary>
            /// 100ms beep once.
            /// </summary>
            BeepInterval_100ms = 5,
            /// <summary>
            /// 50ms beep once.
            /// </summary>
            BeepInterval_50ms = 6,
        }
        #endregion
        #region Fluid_0
        /// <summary>
        /// Get Fluidic NIOS version request.
        /// </summary>
        public class Fluid_0_GetFluidicNIOSVersion_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_GetFluidicNIOSVersion_Requset()
            {
                // The header reads the command id from a public static field when the instance is
                // created, so it takes whatever value that field holds at that moment. This
                // request has no payload.
                Header.SetName(CMDFluid_0_GetFluidicNIOSVersion);
            }
        }
        /// <summary>
        /// Get Fluidic NIOS version response.
        /// </summary>
        public class Fluid_0_GetFluidicNIOSVersion_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Version.
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public string Version = "";
            
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_GetFluidicNIOSVersion_Response()
            {
                // The response uses the same id as the request, so both directions carry method 0
                // under protocol 0. Version starts as an empty string, not null. Its attribute
                // names byte as the length type, and a byte holds 0 to 255.
                Header.SetName(CMDFluid_0_GetFluidicNIOSVersion);
            }
        }
        /// <summary>
        /// Set LED on fluidics module request.
        /// </summary>
        public class Fluid_0_SetLED_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// LED id. <see cref="LEDID"/>
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte LEDID = 0;

            /// <summary>
            ///  Power. 0x00 ~ 0x64 (0% ~ 100%)
            /// </summary>
            [ProtocolField(Order = 2)]
            public byte Power;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetLED_Requset()
            {
                // The payload is LEDID then Power, one byte each. Power runs 0x00 to 0x64 for 0%
                // to 100%, so 0x32 is 50%. LEDID defaults to 0, which is LEDCPU, and Power
                // defaults to 0.
                Header.SetName(CMDFluid_0_SetLED);
            }
        }
        /// <summary>
        /// Set LED on fluidics module response.
        /// </summary>
        public class Fluid_0_SetLED_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetLED_Response()
            {
                // The response carries only the header, with the same id as the request.
                Header.SetName(CMDFluid_0_SetLED);
            }
        }
        /// <summary>
        /// Fluidics module warm up request.
        /// </summary>
        public class Fluid_0_FluidicModuleWarmUp_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_FluidicModuleWarmUp_Request()
            {
                // The warm-up request is header-only; it has no duration or target field.
                Header.SetName(CMDFluid_0_FluidicModuleWarmUp);
            }
        }
        /// <summary>
        /// Fluidics module warm up response.
        /// </summary>
        public class Fluid_0_FluidicModuleWarmUp_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_FluidicModuleWarmUp_Response()
            {
                // A header-only acknowledgement with the warm-up id.
                Header.SetName(CMDFluid_0_FluidicModuleWarmUp);
            }
        }
        /// <summary>
        /// Fluidics backflush request.
        /// </summary>
        public class Fluid_0_Backflush_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_Backflush_Request()
            {
                // Backflush takes no parameters.
                Header.SetName(CMDFluid_0_Backflush);
            }
        }
        /// <summary>
        /// Fluidics backflush response.
        /// </summary>
        public class Fluid_0_Backflush_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_Backflush_Response()
            {
                // A header-only reply with the same id as the request.
                Header.SetName(CMDFluid_0_Backflush);
            }
        }
        /// <summary>
        /// Fluidics system self diagnose request.
        /// </summary>
        public class Fluid_0_FluidicSystemSelfDiagnose_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_FluidicSystemSelfDiagnose_Request()
            {
                // The self-diagnose request has no payload.
                Header.SetName(CMDFluid_0_FluidicSystemSelfDiagnose);
            }
        }
        /// <summary>
        /// Fluidics system self diagnose response.
        /// </summary>
        public class Fluid_0_FluidicSystemSelfDiagnose_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_FluidicSystemSelfDiagnose_Response()
            {
                // The response adds no result fields. FluidicStatusValue has SelfDiagnose and
                // SelfDiagnoseDone values, but this type does not carry them.
                Header.SetName(CMDFluid_0_FluidicSystemSelfDiagnose);
            }
        }
        /// <summary>
        /// Fluidics start up process request.
        /// </summary>
        public class Fluid_0_FluidicStartUpProcess_Request
        {
            /// <summary>
            /// Message Header. <seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_FluidicStartUpProcess_Request()
            {
                // Startup runs on method 5 under protocol 0. The request is header-only.
                Header.SetName(CMDFluid_0_FluidicStartUpProcess);
            }
        }
        /// <summary>
        /// Fluidics start up process response.
        /// </summary>
        public class Fluid_0_FluidicStartUpProcess_Response
        {
            /// <summary>
            /// Message Header. <seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_FluidicStartUpProcess_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_FluidicStartUpProcess);
            }
        }
        /// <summary>
        /// Stop fluidics start up process request.
        /// </summary>
        public class Fluid_0_StopFluidicStartUp_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_StopFluidicStartUp_Request()
            {
                // This stops the procedure started with method 5. It is header-only.
                Header.SetName(CMDFluid_0_StopFluidicStartUp);
            }
        }
        /// <summary>
        /// Stop fluidics start up process response.
        /// </summary>
        public class Fluid_0_StopFluidicStartUp_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_StopFluidicStartUp_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_StopFluidicStartUp);
            }
        }
        /// <summary>
        /// Fluidics pause sort request.
        /// </summary>
        public class Fluid_0_PauseSort_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_PauseSort_Request()
            {
                // Pause sort, method 7, with no payload.
                Header.SetName(CMDFluid_0_PauseSort);
            }
        }
        /// <summary>
        /// Fluidics pause sort response.
        /// </summary>
        public class Fluid_0_PauseSort_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_PauseSort_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_PauseSort);
            }
        }

        /// <summary>
        /// Fluidics resume sort request.
        /// </summary>
        public class Fluid_0_ResumeSort_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_ResumeSort_Request()
            {
                // Resume sort, method 8, with no payload.
                Header.SetName(CMDFluid_0_ResumeSort);
            }
        }
        /// <summary>
        /// Fluidics resume sort response.
        /// </summary>
        public class Fluid_0_ResumeSort_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_ResumeSort_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_ResumeSort);
            }
        }

        /// <summary>
        /// Fluidics GetSheathRegulatorPressure request.
        /// </summary>
        public class Fluid_0_GetSheathRegulatorPressure_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_GetSheathRegulatorPressure_Request()
            {
                // The protocol 0 read of sheath regulator pressure. The request is header-only.
                Header.SetName(CMDFluid_0_GetSheathRegulatorPressure);
            }
        }
        /// <summary>
        /// Fluidics GetSheathRegulatorPressure response.
        /// </summary>
        public class Fluid_0_GetSheathRegulatorPressure_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Sheath Regulator Pressure.<unit Psi>
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Pressure = 0;
            
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_GetSheathRegulatorPressure_Response()
            {
                // The reply is one float in Psi. It reads 0 until filled.
                Header.SetName(CMDFluid_0_GetSheathRegulatorPressure);
            }
        }

        /// <summary>
        /// Fluidics SetSheathRegulatorPressure request.
        /// </summary>
        public class Fluid_0_SetSheathRegulatorPressure_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Set Sheath Regulator Pressure. <unit Psi>
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Pressure = 0;
            
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetSheathRegulatorPressure_Request()
            {
                // Pressure is in Psi and defaults to 0, so an unset request asks for 0 Psi.
                Header.SetName(CMDFluid_0_SetSheathRegulatorPressure);
            }
        }
        /// <summary>
        /// Fluidics SetSheathRegulatorPressure response.
        /// </summary>
        public class Fluid_0_SetSheathRegulatorPressure_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetSheathRegulatorPressure_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_SetSheathRegulatorPressure);
            }
        }

        /// <summary>
        /// Inform application of QC status.
        /// </summary>
        public class Fluid_0_QCStatusInform_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// QCStatus, 0x00 Idle, 0x01 QCRunning.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte QCStatus = 0;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_QCStatusInform_Request()
            {
                // QCStatus defaults to 0x00 (idle). Set it to 0x01 to report that QC is running.
                Header.SetName(CMDFluid_0_QCStatusInform);
            }
        }
        /// <summary>
        /// Inform application of QC status response.
        /// </summary>
        public class Fluid_0_QCStatusInform_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_QCStatusInform_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_QCStatusInform);
            }
        }

        /// <summary>
        /// Fluidics set pump request.
        /// </summary>
        public class Fluid_0_SetPump_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Pump ID.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte PumpID = 0;

            /// <summary>
            /// 0 for turn off, 1 for turn on.
            /// </summary>
            [ProtocolField(Order = 2)]
            public byte OnOff = 0;
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetPump_Request()
            {
                // PumpID and OnOff both default to 0, so an unset request asks pump 0 to turn off.
                Header.SetName(CMDFluid_0_SetPump);
            }
        }
        /// <summary>
        /// Fluidics set pump response.
        /// </summary>
        public class Fluid_0_SetPump_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetPump_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_SetPump);
            }
        }

        /// <summary>
        /// Fluidics get sample pressure request.
        /// </summary>
        public class Fluid_0_GetSamplePressure_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_GetSamplePressure_Request()
            {
                // A header-only request, method 28.
                Header.SetName(CMDFluid_0_GetSamplePressure);
            }
        }
        /// <summary>
        /// Fluidics get sample pressure response.
        /// </summary>
        public class Fluid_0_GetSamplePressure_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Sample Pressure.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Pressure ;
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_GetSamplePressure_Response()
            {
                // Pressure has no initializer, so it reads 0 until decoded.
                Header.SetName(CMDFluid_0_GetSamplePressure);
            }
        }

        /// <summary>
        /// Fluidics Bubble Detect request.
        /// </summary>
        public class Fluid_0_GetBubbleState_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_GetBubbleState_Request()
            {
                // A header-only request, method 11 under protocol 0.
                Header.SetName(CMDFluid_0_GetBubbleState);
            }
        }
        /// <summary>
        /// Fluidics Bubble Detect response.
        /// </summary>
        public class Fluid_0_GetBubbleState_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Bubble State, 0 not bubble, 1 bubble.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte BubbleState;
            
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_GetBubbleState_Response()
            {
                // BubbleState defines only 0 (no bubble) and 1 (bubble).
                Header.SetName(CMDFluid_0_GetBubbleState);
            }
        }
        /// <summary>
        /// Set auto sheath compensation request.
        /// </summary>
        public class Fluid_0_SetSheathAutoCompensation_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// EnableAutoCompensition flag, 0 not auto;, 1 auto.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte EnableAutoCompensition = 0;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetSheathAutoCompensation_Request()
            {
                // EnableAutoCompensition defaults to 0 (manual). Set it to 1 for auto.
                Header.SetName(CMDFluid_0_SetSheathAutoCompensation);
            }
        }
        /// <summary>
        /// Set sheath auto compensation response.
        /// </summary>
        public class Fluid_0_SetSheathAutoCompensation_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetSheathAutoCompensation_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_SetSheathAutoCompensation);
            }
        }
        /// <summary>
        /// Fluidics shut down before instrument power off request.
        /// </summary>
        public class Fluid_0_ShutDownInstrument_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_ShutDownInstrument_Request()
            {
                // Sent before the instrument powers off. The request has no payload.
                Header.SetName(CMDFluid_0_ShutDownInstrument);
            }
        }
        /// <summary>
        /// Fluidics shut down before instrument power off response.
        /// </summary>
        public class Fluid_0_ShutDownInstrument_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_ShutDownInstrument_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_ShutDownInstrument);
            }
        }
        
        /// <summary>
        /// Fluidics EnableFluidicErrorSimulator request.
        /// </summary>
        public class Fluid_0_TurnFluidicErrorSimulatorOnOff_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// EnableFluidicErrorSimulator Flag: 0 not enable; 1 enable.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte EnableErrorSimulator = 0;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_TurnFluidicErrorSimulatorOnOff_Request()
            {
                // This type uses the SetErrorSimulatingState id (method 22), not an id of its own
                // name. EnableErrorSimulator defaults to 0, disabled.
                Header.SetName(CMDFluid_0_SetErrorSimulatingState);
            }
        }
        /// <summary>
        /// Fluidics EnableFluidicErrorSimulator response.
        /// </summary>
        public class Fluid_0_TurnFluidicErrorSimulatorOnOff_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_TurnFluidicErrorSimulatorOnOff_Response()
            {
                // The reply uses the same id as the on/off request.
                Header.SetName(CMDFluid_0_SetErrorSimulatingState);
            }
        }
        /// <summary>
        /// Set specified fluid error by fluid error simulator request.
        /// </summary>
        public class Fluid_0_SetFluidicErrSimulatorError_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// ErrorCode: 0 for No error; refer to ErrorCode definition Document.
            /// </summary>
            [ProtocolField(Order = 1)]
            public ushort ErrorCode = 0;

            /// <summary>
            /// 0 for not detected, 1 for detected.
            /// </summary>
            [ProtocolField(Order = 2)]
            public byte Detected = 0;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetFluidicErrSimulatorError_Request()
            {
                // The payload is ErrorCode (a ushort, 0 to 65535) then Detected (a byte).
                Header.SetName(CMDFluid_0_SetFluidicErrSimulatorError);
                // 0 means no error, so a fresh request simulates nothing until a code is set.
                this.ErrorCode = 0;
                // 0 means not detected and 1 means detected; a fresh request starts at not
                // detected.
                Detected = 0;
            }
        }
        /// <summary>
        /// Set specified fluid error by fluid error simulator response.
        /// </summary>
        public class Fluid_0_SetFluidicErrSimulatorError_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetFluidicErrSimulatorError_Response()
            {
                // A header-only reply, method 23.
                Header.SetName(CMDFluid_0_SetFluidicErrSimulatorError);
            }
        }
        /// <summary>
        /// Control flow cell pump request.
        /// </summary>
        public class Fluid_0_TurnOnSheath_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_TurnOnSheath_Request()
            {
                // Method 30, with no payload.
                Header.SetName(CMDFluid_0_TurnOnSheath);
            }
        }
        /// <summary>
        /// Control flow cell pump response.
        /// </summary>
        public class Fluid_0_TurnOnSheath_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_TurnOnSheath_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_TurnOnSheath);
            }
        }
        /// <summary>
        /// Control flow cell pump request.
        /// </summary>
        public class Fluid_0_TurnOffSheath_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_TurnOffSheath_Request()
            {
                // Method 31, with no payload.
                Header.SetName(CMDFluid_0_TurnOffSheath);
            }
        }
        /// <summary>
        /// Control flow cell pump response.
        /// </summary>
        public class Fluid_0_TurnOffSheath_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_TurnOffSheath_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_TurnOffSheath);
            }
        }

        /// <summary>
        /// Get sheath flow cell pump state request.
        /// </summary>
        public class Fluid_0_GetSheathState_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_GetSheathState_Request()
            {
                // A header-only request, method 37.
                Header.SetName(CMDFluid_0_GetSheathState);
            }
        }
        /// <summary>
        /// Get sheath flow cell pump state response.
        /// </summary>
        public class Fluid_0_GetSheathState_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 0 for turn Off, 1 for turn On.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte State;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_GetSheathState_Response()
            {
                // State has no initializer, so it reads 0 (off) until decoded.
                Header.SetName(CMDFluid_0_GetSheathState);
            }
        }

        /// <summary>
        /// Flow cell on line prime request.
        /// </summary>
        public class Fluid_0_FlowCellOnLinePrime_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_FlowCellOnLinePrime_Request()
            {
                // Method 17, with no payload.
                Header.SetName(CMDFluid_0_FlowCellOnLinePrime);
            }
        }
        /// <summary>
        /// Flow cell on line prime response.
        /// </summary>
        public class Fluid_0_FlowCellOnLinePrime_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_FlowCellOnLinePrime_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_FlowCellOnLinePrime);
            }
        }

        /// <summary>
        /// Sheath filter on-line debubble operation request.
        /// </summary>
        public class Fluid_0_SheathFilterOnLineDebubble_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SheathFilterOnLineDebubble_Request()
            {
                // Method 16, with no payload.
                Header.SetName(CMDFluid_0_SheathFilterOnLineDebubble);
            }
        }
        /// <summary>
        /// Sheath filter on-line debubble operation response.
        /// </summary>
        public class Fluid_0_SheathFilterOnLineDebubble_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SheathFilterOnLineDebubble_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_SheathFilterOnLineDebubble);
            }
        }

        /// <summary>
        /// Get get FluidicsCtrl request.
        /// </summary>
        public class Fluid_1_GetFluidicsCtrl_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetFluidicsCtrl_Request()
            {
                // Protocol 1, method 20, even though the type sits among the protocol 0 types. The
                // Fluid_1 prefix and the id agree.
                Header.SetName(CMDFluid_1_GetFluidicsCtrl);
            }
        }
        /// <summary>
        /// get FluidicsCtrl response.
        /// </summary>
        public class Fluid_1_GetFluidicsCtrl_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Valve on or off.
            /// </summary>
            [ProtocolField(Order = 1)]
            public ushort ValveState;

            /// <summary>
            /// pump on or off
            /// </summary>
            [ProtocolField(Order = 2)]
            public byte PumpState;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetFluidicsCtrl_Response()
            {
                // The payload is ValveState (a 16-bit ushort) then PumpState (an 8-bit byte), in
                // that order after the header.
                Header.SetName(CMDFluid_1_GetFluidicsCtrl);
            }
        }

        /// <summary>
        /// Set valve request.
        /// </summary>
        public class Fluid_1_SetValve_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Valve ID.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte ValveId;

            /// <summary>
            /// Valve switch.
            /// </summary>
            [ProtocolField(Order = 2)]
            public byte Switch;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetValve_Request()
            {
                // The payload is ValveId then Switch, one byte each; both default to 0.
                Header.SetName(CMDFluid_1_SetValve);
            }
        }
        /// <summary>
        /// Set valve response.
        /// </summary>
        public class Fluid_1_SetValve_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetValve_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_SetValve);
            }
        }

        /// <summary>
        /// Set fluidics develop mode.
        /// </summary>
        public class Fluid_0_SetDevelopMode_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 0: close developer mode; 1: open developer mode.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte Mode = 0;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetDevelopMode_Request()
            {
                // Mode defaults to 0, with developer mode closed.
                Header.SetName(CMDFluid_0_SetDevelopMode);
            }
        }
        /// <summary>
        /// Fluidics set develop mode.
        /// </summary>
        public class Fluid_0_SetDevelopMode_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetDevelopMode_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_SetDevelopMode);
            }
        }

        /// <summary>
        /// Set sample mixing request.
        /// </summary>
        public class Fluid_0_SetSamplMixing_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 0: STOP mixing; 1: start intermittent mix; 2: stop intermittent mix; 3: start_continuing_Mix ; 4: stop continuing mix
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte Mode = 0;

            /// <summary>
            /// IntervalTime (seconds) between 2 movements when in intermittent mixing mode.
            /// </summary>
            [ProtocolField(Order = 2)]
            public ushort MixingTime = 0;

            /// <summary>
            /// Mixing max move speed 3 ~ 15 RPM.
            /// </summary>
            [ProtocolField(Order = 3)]
            public ushort MaxMoveSpeed = 0;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetSamplMixing_Request()
            {
                // The payload order is Mode (byte), MixingTime (ushort), then MaxMoveSpeed
                // (ushort).
                Header.SetName(CMDFluid_0_SetSamplMixing);
                // 0 is STOP mixing, so a request sent as built stops mixing.
                Mode = 0;
                // This is the interval in seconds between two movements, used only by the
                // intermittent modes.
                MixingTime = 0;
                // 0 is outside the 3 to 15 RPM range given on the field, so set a speed before
                // sending a start mode.
                MaxMoveSpeed = 0;
            }
        }
        /// <summary>
        /// Fluidics set sample mixing.
        /// </summary>
        public class Fluid_0_SetSamplMixing_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetSamplMixing_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_SetSamplMixing);
            }
        }

        /// <summary>
        /// Set differential pressure.
        /// </summary>
        public class Fluid_0_SetDifferentialpressure_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// PressureDiff: <1PSI, 0; 1PSI , 1; >1PSI, 2;
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte PressureDiff;
            
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetDifferentialpressure_Requset()
            {
                // Method 41, with one byte after the header.
                Header.SetName(CMDFluid_0_SetDifferentialPressure);
                // 0x1 selects 1 PSI; 0 is below it and 2 is above.
                PressureDiff = 0x1;
            }
        }
        /// <summary>
        /// Set differential pressure.
        /// </summary>
        public class Fluid_0_SetDifferentialpressure_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetDifferentialpressure_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_SetDifferentialPressure);
            }
        }

        /// <summary>
        /// Set sample tube loading parameter.
        /// </summary>
        public class Fluid_0_SetLoadParameter_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// PressureDiff: <1PSI, 0; 1PSI , 1; >1PSI, 2;
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte PressureDiff;

            /// <summary>
            /// Operation time (in millisecond) for SQEAL-BOOST move. 0 ~ 65535
            /// </summary>
            [ProtocolField(Order = 2)]
            public uint BoostTime_ms;

            /// <summary>
            /// Operation pressure (unit in PSI) for specified SQEAL-BOOST move. 0 ~ 6
            /// </summary>
            [ProtocolField(Order = 3)] 
            public float BoostPressure_psi;

            
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetLoadParameter_Requset()
            {
                // The payload order is PressureDiff (byte), BoostTime_ms (uint), then
                // BoostPressure_psi (float).
                Header.SetName(CMDFluid_0_SetLoadParameter);
                // 0x1 selects 1 PSI, as in the differential pressure request. BoostTime_ms and
                // BoostPressure_psi stay 0. Keep BoostTime_ms within the 0 to 65535 ms given on
                // the field even though a uint holds up to 4294967295, and keep BoostPressure_psi
                // within 0 to 6.
                PressureDiff = 0x1;
            }
        }
        /// <summary>
        /// Set sample tube loading parameter response.
        /// </summary>
        public class Fluid_0_SetLoadParameter_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetLoadParameter_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_SetLoadParameter);
            }
        }

        /// <summary>
        /// Side stream self check request.
        /// </summary>
        public class Fluid_0_SideStreamSelfCheck_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SideStreamSelfCheck_Request()
            {
                // Method 64, with no payload.
                Header.SetName(CMDFluid_0_SideStreamSelfCheck);
            }
        }
        /// <summary>
        /// Side stream self check response.
        /// </summary>
        public class Fluid_0_SideStreamSelfCheck_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Self check result.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte CheckResult;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SideStreamSelfCheck_Response()
            {
                // CheckResult is one byte; no meanings are listed for its values.
                Header.SetName(CMDFluid_0_SideStreamSelfCheck);
            }
        }
        /// <summary>
        /// Get HLFG state request.
        /// </summary>
        public class Fluid_1_GetBubbleDetectorState_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetBubbleDetectorState_Request()
            {
                // Protocol 1, method 11, with no payload.
                Header.SetName(CMDFluid_1_GetBubbleDetectorState);
            }
        }
        /// <summary>
        /// get HLFG state  response.
        /// </summary>
        public class Fluid_1_GetBubbleDetectorState_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// HLFG voltage.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Voltage;
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetBubbleDetectorState_Response()
            {
                // The reply is a float voltage, unlike the protocol 0 bubble state, which is a
                // byte flag.
                Header.SetName(CMDFluid_1_GetBubbleDetectorState);
            }
        }

        /// <summary>
        /// get chamber running state request.
        /// </summary>
        public class Fluid_1_GetChamberRunningState_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetChamberRunningState_Request()
            {
                // Method 17, with no payload.
                Header.SetName(CMDFluid_1_GetChamberRunningState);
            }
        }
        /// <summary>
        /// get chamber running state  response.
        /// </summary>
        public class Fluid_1_GetChamberRunningState_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// State, 0 not ready, 1 ready.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte State;
            
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetChamberRunningState_Response()
            {
                // State has no initializer, so it reads 0 (not ready) until decoded.
                Header.SetName(CMDFluid_1_GetChamberRunningState);
            }
        }
        /// <summary>
        /// set sample mixing motor request.
        /// </summary>
        public class Fluid_1_SetSampleMixingMotor_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Mixing mode, distribute servo status. 0 None, 1 Raised, 2 Stopped, 3 Intermittent mixing, 4 Continuous mixing.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte MixingMode;

            /// <summary>
            /// Intermittent mixing interval time (seconds) between 2 movements when in intermittent mixing mode.
            /// </summary>
            [ProtocolField(Order = 2)]
            public ushort IntermittentMixingTime;

            /// <summary>
            /// mixing RPM. 3 ~ 15 RPM.
            /// </summary>
            [ProtocolField(Order = 3)]
            public ushort MovingMaxSpeed;
            
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetSampleMixingMotor_Request()
            {
                // The payload is MixingMode (byte), IntermittentMixingTime (ushort), then
                // MovingMaxSpeed (ushort). MixingMode codes differ from
                // Fluid_0_SetSamplMixing_Request's Mode. Here 2 is Stopped and 4 is Continuous.
                // There, 2 stops intermittent mixing and 4 stops continuous mixing.
                Header.SetName(CMDFluid_1_SetSampleMixingMotor);
            }
        }
        /// <summary>
        /// set sample mixing motor response.
        /// </summary>
        public class Fluid_1_SetSampleMixingMotor_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetSampleMixingMotor_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_SetSampleMixingMotor);
            }
        }

        /// <summary>
        /// Get sheath temperature sensor request.
        /// </summary>
        public class Fluid_1_GetSheathTemperatureSensor_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetSheathTemperatureSensor_Request()
            {
                // Method 10, with no payload.
                Header.SetName(CMDFluid_1_GetSheathTemperatureSensor);
            }
        }
        /// <summary>
        /// Get sheath temperature sensor response.
        /// </summary>
        public class Fluid_1_GetSheathTemperatureSensor_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// temperature 
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Temperature;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetSheathTemperatureSensor_Response()
            {
                // One float temperature follows the header.
                Header.SetName(CMDFluid_1_GetSheathTemperatureSensor);
            }
        }

        /// <summary>
        /// get sample chamber motor request.
        /// </summary>
        public class Fluid_1_GetSampleChamberMotor_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetSampleChamberMotor_Request()
            {
                // Method 16, with no payload.
                Header.SetName(CMDFluid_1_GetSampleChamberMotor);
            }
        }
        /// <summary>
        /// get sample chamber motor response.
        /// </summary>
        public class Fluid_1_GetSampleChamberMotor_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// State. 0 Unknown, 1 At ZERO, 2 At High, 3 Running, 4 Stalled, 5 Touch Up at Low, 6 At Low
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte State;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetSampleChamberMotor_Response()
            {
                // Only 0 to 6 are defined for State.
                Header.SetName(CMDFluid_1_GetSampleChamberMotor);
            }
        }

        /// <summary>
        /// Get sheath regulator pressure request.
        /// </summary>
        public class Fluid_1_GetSheathRegulatorPressure_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetSheathRegulatorPressure_Request()
            {
                // The protocol 1 read, method 7. It is header-only.
                Header.SetName(CMDFluid_1_GetSheathRegulatorPressure);
            }
        }
        /// <summary>
        /// Get sheath regulator pressure response.<unit:Psi>
        /// </summary>
        public class Fluid_1_GetSheathRegulatorPressure_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Sheath regulator pressure.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Pressure;
            
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetSheathRegulatorPressure_Response()
            {
                // One float pressure follows the header; the type summary gives Psi.
                Header.SetName(CMDFluid_1_GetSheathRegulatorPressure);
            }
        }

        /// <summary>
        /// Set fluidics pump request.
        /// </summary>
        public class Fluid_1_SetPump_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// PumpID.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte PumpID = 0;

            /// <summary>
            /// 0 for turn off, 1 for turn on.
            /// </summary>
            [ProtocolField(Order = 2)]
            public byte IsOnOff = 0;
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetPump_Request()
            {
                // PumpID then IsOnOff, both 0 by default, so an unset request turns pump 0 off.
                // The field is named IsOnOff here but OnOff in the protocol 0 type.
                Header.SetName(CMDFluid_1_SetPump);
            }
        }
        /// <summary>
        /// Fluidics set pump response.
        /// </summary>
        public class Fluid_1_SetPump_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetPump_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_SetPump);
            }
        }

        /// <summary>
        /// get SetSheathRegulator request.
        /// </summary>
        public class Fluid_1_SetSheathRegulator_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 0 for turn off, 1 for turn on.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte IsOnOff = 0;

            /// <summary>
            /// Set sheath regulator pressure <unit PSI>.
            /// </summary>
            [ProtocolField(Order = 2)]
            public float Pressure = 0;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetSheathRegulator_Requset()
            {
                // The payload is the IsOnOff byte then the Pressure float. Both default to 0, so
                // an unset request turns the regulator off at 0 PSI.
                Header.SetName(CMDFluid_1_SetSheathRegulator);
            }
        }
        /// <summary>
        /// Get SetSheathRegulator response.
        /// </summary>
        public class Fluid_1_SetSheathRegulator_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetSheathRegulator_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_SetSheathRegulator);
            }
        }

        /// <summary>
        /// Get the height sensor in the sheath tank request.
        /// </summary>
        public class Fluid_1_GetFloaterState_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetFloaterState_Requset()
            {
                // Method 4, with no payload.
                Header.SetName(CMDFluid_1_GetFloaterState);
            }
        }
        /// <summary>
        /// Get the height sensor in the sheath tank response.
        /// </summary>
        public class Fluid_1_GetFloaterState_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Floater state.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte State;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetFloaterState_Response()
            {
                // One State byte follows the header.
                Header.SetName(CMDFluid_1_GetFloaterState);
            }
        }

        /// <summary>
        /// Get fluidics firmware version request.
        /// </summary>
        public class Fluid_1_GetFluidicFirmwareVersion_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetFluidicFirmwareVersion_Requset()
            {
                // Protocol 1, method 0, with no payload.
                Header.SetName(CMDFluid_1_GetFluidicFirmwareVersion);
            }
        }
        /// <summary>
        /// Get fluidics firmware version response.
        /// </summary>
        public class Fluid_1_GetFluidicFirmwareVersion_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// firmware version
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public string Version = "";

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetFluidicFirmwareVersion_Response()
            {
                // Version starts empty, not null. Its attribute names byte as the length type,
                // which holds 0 to 255.
                Header.SetName(CMDFluid_1_GetFluidicFirmwareVersion);
            }
        }

        /// <summary>
        /// Get fluidics system state request.
        /// </summary>
        public class Fluid_1_GetFluidicsSystemState_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetFluidicsSystemState_Requset()
            {
                // Method 1, with no payload.
                Header.SetName(CMDFluid_1_GetFluidicsSystemState);
            }
        }
        /// <summary>
        /// Get fluidics system state response.
        /// </summary>
        public class Fluid_1_GetFluidicsSystemState_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// State P0
            /// </summary>
            [ProtocolField(Order = 1)]
            public uint P0;

            /// <summary>
            /// State P1
            /// </summary>
            [ProtocolField(Order = 2)]
            public uint P1;
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetFluidicsSystemState_Response()
            {
                // P0 then P1, each a 32-bit uint.
                Header.SetName(CMDFluid_1_GetFluidicsSystemState);
            }
        }

        /// <summary>
        /// Get fluidics board info request.
        /// </summary>
        public class Fluid_1_GetFluidicsBoardInfo_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetFluidicsBoardInfo_Request()
            {
                // Method 42, with no payload.
                Header.SetName(CMDFluid_1_GetFluidicsBoardInfo);
            }
        }
        /// <summary>
        /// Get fluidics board info response.
        /// </summary>
        public class Fluid_1_GetFluidicsBoardInfo_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Fluidics Circuit Board ID.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte BoardID;

            /// <summary>
            /// Fluidics Circuit Board hardware version.
            /// </summary>
            [ProtocolField(Order = 2)]
            public byte BoardVersion;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetFluidicsBoardInfo_Response()
            {
                // BoardID then BoardVersion, one byte each.
                Header.SetName(CMDFluid_1_GetFluidicsBoardInfo);
            }
        }

        /// <summary>
        /// Get SOL parameters to SFU request.
        /// </summary>
        public class Fluid_1_GetSOLParameters_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetSOLParameters_Request()
            {
                // Method 49, with no payload.
                Header.SetName(CMDFluid_1_GetSOLParameters);
            }
        }
        /// <summary>
        /// Get SOL parameters to SFU response.
        /// </summary>
        public class Fluid_1_GetSOLParameters_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// SOL Material Gain.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float OnlineGain;

            /// <summary>
            /// SOL Material Offset.
            /// </summary>
            [ProtocolField(Order = 2)]
            public float OnlineOffset;

            /// <summary>
            /// Tank Weight. <unit g>
            /// </summary>
            [ProtocolField(Order = 3)]
            public int TankWeight;

            /// <summary>
            /// Chamber Pressure Offset.
            /// </summary>
            [ProtocolField(Order = 4)]
            public float ChamberOffset;

            /// <summary>
            /// Sampler Pressure Offset.
            /// </summary>
            [ProtocolField(Order = 5)]
            public float SamplerOffset;

            /// <summary>
            /// Vacuum Pressure Offset.
            /// </summary>
            [ProtocolField(Order = 6)]
            public float VacuumOffset;

            /// <summary>
            /// Bubble detector state voltage value.
            /// </summary>
            [ProtocolField(Order = 7)]
            public float BubbleDetectorVolt;

            /// <summary>
            /// main pump work time.
            /// </summary>
            [ProtocolField(Order = 8)]
            public uint MainPumpWorkTime;

            /// <summary>
            /// waste pump work time.
            /// </summary>
            [ProtocolField(Order = 9)]
            public uint WastePumpWorkTime;

            /// <summary>
            /// weight sensor gain.
            /// </summary>
            [ProtocolField(Order = 10)]
            public float WeightSensorGain;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetSOLParameters_Response()
            {
                // TankWeight is an int in grams, while MainPumpWorkTime and WastePumpWorkTime are
                // uints. The other seven values are floats.
                Header.SetName(CMDFluid_1_GetSOLParameters);
            }
        }

        /// <summary>
        /// Save bubble detection voltage request.
        /// </summary>
        public class Fluid_1_SaveBubbleDetectorVoltage_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// voltage.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float voltage;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SaveBubbleDetectorVoltage_Requset()
            {
                // voltage has no initializer, so it sends 0 unless set.
                Header.SetName(CMDFluid_1_SaveBubbleDetectorVoltage);
            }
        }
        /// <summary>
        /// Save bubble detection voltage response.
        /// </summary>
        public class Fluid_1_SaveBubbleDetectorVoltage_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SaveBubbleDetectorVoltage_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_SaveBubbleDetectorVoltage);
            }
        }

        /// <summary>
        /// Get fluidics data record on/off request.
        /// </summary>
        public class Fluid_0_SetFluidicsDataRecordOnOff_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Record type: 0x00 None; 0x01 Pressure(P0 ~ P8).
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte RecordType;

            /// <summary>
            /// On/Off: 0x00 Off; 0x01 On.
            /// </summary>
            [ProtocolField(Order = 2)]
            public byte IsOnOff;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetFluidicsDataRecordOnOff_Request()
            {
                // RecordType then IsOnOff. Both default to 0, which means None and Off.
                Header.SetName(CMDFluid_0_SetFluidicsDataRecordOnOff);
            }
        }
        /// <summary>
        /// Get fluidics data record on/off response.
        /// </summary>
        public class Fluid_0_SetFluidicsDataRecordOnOff_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetFluidicsDataRecordOnOff_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_SetFluidicsDataRecordOnOff);
            }
        }

        /// <summary>
        /// Get fluidics data record request.
        /// </summary>
        public class Fluid_0_GetFluidicsDataRecord_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Record type: 0x00 None; 0x01 Pressure(P0 ~ P8).
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte RecordType;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_GetFluidicsDataRecord_Request()
            {
                // RecordType 0x01 selects pressure, covering P0 to P8.
                Header.SetName(CMDFluid_0_GetFluidicsDataRecord);
            }
        }
        /// <summary>
        /// Get fluidics data record response.
        /// </summary>
        public class Fluid_0_GetFluidicsDataRecord_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Pressure data list.
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public List<float> Pressures; 

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_GetFluidicsDataRecord_Response()
            {
                // Pressures has no initializer, so it stays null until filled. Its attribute names
                // byte as the length type.
                Header.SetName(CMDFluid_0_GetFluidicsDataRecord);
            }
        }

        /// <summary>
        /// Set fluidics configuration request.
        /// </summary>
        public class Fluid_0_SetFluidicsConfiguration_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Configuration values list.
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public List<float> ConfigurationValues;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetFluidicsConfiguration_Requset()
            {
                // Method 254 under protocol 0.
                Header.SetName(CMDFluid_0_SetFluidicsConfiguration);
                // The list starts empty rather than null, so callers can Add values to it
                // directly.
                ConfigurationValues = new List<float>();
            }
        }
        /// <summary>
        /// Set fluidics configuration response.
        /// </summary>
        public class Fluid_0_SetFluidicsConfiguration_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetFluidicsConfiguration_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_SetFluidicsConfiguration);
            }
        }

        /// <summary>
        /// Set sample pressure request.
        /// </summary>
        public class Fluid_0_SetSamplePressure_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Sample Pressure. <unit PSI>
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Pressure;
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetSamplePressure_Requset()
            {
                // Method 27. Pressure is a float in PSI.
                Header.SetName(CMDFluid_0_SetSamplePressure);
                // An unset request asks for 0 PSI.
                Pressure = 0;
            }
        }
        /// <summary>
        /// Set sample pressure response.
        /// </summary>
        public class Fluid_0_SetSamplePressure_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetSamplePressure_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_SetSamplePressure);
            }
        }
        /// <summary>
        /// GetSampleRegulatorPressure request.
        /// </summary>
        public class Fluid_1_GetSampleRegulatorPressure_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetSampleRegulatorPressure_Request()
            {
                // Protocol 1, method 9, with no payload.
                Header.SetName(CMDFluid_1_GetSampleRegulatorPressure);
            }
        }
        /// <summary>
        /// GetSampleRegulatorPressure response.
        /// </summary>
        public class Fluid_1_GetSampleRegulatorPressure_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Sample Pressure.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Pressure;
            
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetSampleRegulatorPressure_Response()
            {
                // One float pressure follows the header.
                Header.SetName(CMDFluid_1_GetSampleRegulatorPressure);
            }
        }

        /// <summary>
        /// SetSampleRegulator request.
        /// </summary>
        public class Fluid_1_SetSampleRegulator_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 0 for turn off, 1 for turn on.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte IsOnOff = 0;

            /// <summary>
            /// Set Sample regulator pressure. <unit PSI>
            /// </summary>
            [ProtocolField(Order = 2)]
            public float Pressure = 0;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetSampleRegulator_Requset()
            {
                // IsOnOff then Pressure in PSI. The defaults ask the regulator to turn off at 0
                // PSI.
                Header.SetName(CMDFluid_1_SetSampleRegulator);
            }
        }
        /// <summary>
        /// SetSampleRegulator response.
        /// </summary>
        public class Fluid_1_SetSampleRegulator_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetSampleRegulator_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_SetSampleRegulator);
            }
        }
        /// <summary>
        /// SetSamplerPressureOffset request.
        /// </summary>
        public class Fluid_1_SetSamplerPressureOffset_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Set SamplerPressure Offset.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Offset = 0;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetSamplerPressureOffset_Requset()
            {
                // Method 47. It sends one float Offset, defaulting to 0.
                Header.SetName(CMDFluid_1_SetSamplerPressureOffset);
            }
        }
        /// <summary>
        /// SetSamplerPressureOffset response.
        /// </summary>
        public class Fluid_1_SetSamplerPressureOffset_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetSamplerPressureOffset_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_SetSamplerPressureOffset);
            }
        }

        /// <summary>
        /// SetChamberPressureOffset request.
        /// </summary>
        public class Fluid_1_SetChamberPressureOffset_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Set ChamberPressure Offset.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Offset = 0;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetChamberPressureOffset_Requset()
            {
                // Method 46. It sends one float Offset, defaulting to 0.
                Header.SetName(CMDFluid_1_SetChamberPressureOffset);
            }
        }
        /// <summary>
        /// SetChamberPressureOffset response.
        /// </summary>
        public class Fluid_1_SetChamberPressureOffset_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetChamberPressureOffset_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_SetChamberPressureOffset);
            }
        }

        /// <summary>
        /// SetVacuumPressureOffset request.
        /// </summary>
        public class Fluid_1_SetVacuumPressureOffset_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Set VacuumPressure Offset.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Offset = 0;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetVacuumPressureOffset_Requset()
            {
                // Method 48. It sends one float Offset, defaulting to 0.
                Header.SetName(CMDFluid_1_SetVacuumPressureOffset);
            }
        }
        /// <summary>
        /// SetVacuumPressureOffset response.
        /// </summary>
        public class Fluid_1_SetVacuumPressureOffset_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetVacuumPressureOffset_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_SetVacuumPressureOffset);
            }
        }

        /// <summary>
        /// Fluidics module soft reset request.
        /// </summary>
        public class Fluid_1_SetFluidicSystemSoftReset_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetFluidicSystemSoftReset_Request()
            {
                // Method 24 under protocol 1, with no payload.
                Header.SetName(CMDFluid_1_SetFluidicSystemSoftReset);
            }
        }
        /// <summary>
        /// Fluidics module soft reset response.
        /// </summary>
        public class Fluid_1_SetFluidicSystemSoftReset_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetFluidicSystemSoftReset_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_SetFluidicSystemSoftReset);
            }
        }

        /// <summary>
        /// Emergency shutdown peripheral request.
        /// </summary>
        public class Fluid_1_EmergencyShutdownPeripheral_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_EmergencyShutdownPeripheral_Request()
            {
                // Method 25, with no payload.
                Header.SetName(CMDFluid_1_EmergencyShutdownPeripheral);
            }
        }
        /// <summary>
        /// Emergency shutdown peripheral response.
        /// </summary>
        public class Fluid_1_EmergencyShutdownPeripheral_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_EmergencyShutdownPeripheral_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_EmergencyShutdownPeripheral);
            }
        }
        /// <summary>
        /// calibrate bubble detector.
        /// </summary>
        public class Fluid_0_CalibrateBubbleDetector_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_CalibrateBubbleDetector_Requset()
            {
                // This starts calibration. The outcome is fetched with the
                // GetBubbleDetectorCalibrationResult request (method 54).
                Header.SetName(CMDFluid_0_CalibrateBubbleDetector);
            }
        }
        /// <summary>
        /// calibrate bubble detector response.
        /// </summary>
        public class Fluid_0_CalibrateBubbleDetector_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_CalibrateBubbleDetector_Response()
            {
                // A header-only reply that carries no calibration result.
                Header.SetName(CMDFluid_0_CalibrateBubbleDetector);
            }
        }

        /// <summary>
        /// Get bubble detection calibration result request.
        /// </summary>
        public class Fluid_0_GetBubbleDetectorCalibrationResult_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_GetBubbleDetectorCalibrationResult_Requset()
            {
                // Method 54, with no payload.
                Header.SetName(CMDFluid_0_GetBubbleDetectorCalibrationResult);
            }
        }
        /// <summary>
        /// Get bubble detection calibration result response.
        /// </summary>
        public class Fluid_0_GetBubbleDetectorCalibrationResult_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// The calibration result of threshold.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Threshold;

            /// <summary>
            /// The calibration result of bubble detector. 
            /// </summary>
            [ProtocolField(Order = 2)]
            public bool CalibrationResult;
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_GetBubbleDetectorCalibrationResult_Response()
            {
                // The payload is the Threshold float then the CalibrationResult bool.
                Header.SetName(CMDFluid_0_GetBubbleDetectorCalibrationResult);
            }
        }

        /// <summary>
        /// set get sample unload request.
        /// </summary>
        public class Fluid_0_UnloadSample_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_UnloadSample_Request()
            {
                // The id is built from the literal 15, the value of SetSampleUnload. There is no
                // payload.
                Header.SetName(CMDFluid_0_UnloadSample);
            }
        }
        /// <summary>
        /// set sample get sample unload response.
        /// </summary>
        public class Fluid_0_UnloadSample_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_UnloadSample_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_UnloadSample);
            }
        }

        /// <summary>
        /// Set sample probe move down request.
        /// </summary>
        public class Fluid_0_SampleChamberDown_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SampleChamberDown_Request()
            {
                // Method 35, with no payload.
                Header.SetName(CMDFluid_0_SampleChamberDown);
            }
        }
        /// <summary>
        /// Fluidics set sample probe move down response.
        /// </summary>
        public class Fluid_0_SampleChamberDown_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SampleChamberDown_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_SampleChamberDown);
            }
        }

        /// <summary>
        /// Set sample probe move up request.
        /// </summary>
        public class Fluid_0_SampleChamberUp_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SampleChamberUp_Request()
            {
                // Method 34, with no payload.
                Header.SetName(CMDFluid_0_SampleChamberUp);
            }
        }
        /// <summary>
        /// Fluidics sample probe move up response.
        /// </summary>
        public class Fluid_0_SampleChamberUp_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SampleChamberUp_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_SampleChamberUp);
            }
        }

        /// <summary>
        /// Get the height sensor in the water tank request.
        /// </summary>
        public class Fluid_1_GetSheathWeight_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetSheathWeight_Requset()
            {
                // Method 36, with no payload.
                Header.SetName(CMDFluid_1_GetSheathWeight);
            }
        }

        /// <summary>
        /// Get the height sensor in the water tank response.
        /// </summary>
        public class Fluid_1_GetSheathWeight_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Sheath Weight in the tank .
            /// </summary>
            [ProtocolField(Order = 1)]
            public int Weight;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetSheathWeight_Response()
            {
                // Weight is a signed int, so a negative reading can be represented.
                Header.SetName(CMDFluid_1_GetSheathWeight);
            }
        }

        /// <summary>
        /// Set empty sheath tank weight request.
        /// </summary>
        public class Fluid_1_SetEmptySheathTankWeight_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Empty Sheath Tank Weight(g).
            /// </summary>
            [ProtocolField(Order = 1)]
            public int Weight;   

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetEmptySheathTankWeight_Requset()
            {
                // Weight is a signed int in grams and defaults to 0.
                Header.SetName(CMDFluid_1_SetEmptySheathTankWeight);
            }
        }
        /// <summary>
        /// Set sheath tank weight response.
        /// </summary>
        public class Fluid_1_SetEmptySheathTankWeight_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetEmptySheathTankWeight_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_SetEmptySheathTankWeight);
            }
        }

        /// <summary>
        /// get SheathOnline Pressure request.
        /// </summary>
        public class Fluid_1_GetSheathOnlinePressure_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetSheathOnlinePressure_Request()
            {
                // Method 38, with no payload.
                Header.SetName(CMDFluid_1_GetSheathOnlinePressure);
            }
        }
        /// <summary>
        /// Get SheathOnline Pressure response.
        /// </summary>
        public class Fluid_1_GetSheathOnlinePressure_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Sheath on-line pressure sensor value.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Pressure;
            
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetSheathOnlinePressure_Response()
            {
                // One float pressure follows the header.
                Header.SetName(CMDFluid_1_GetSheathOnlinePressure);
            }
        }

        /// <summary>
        /// Set SheathOnlinePressureGain request.
        /// </summary>
        public class Fluid_1_SetSheathOnlinePressureGain_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Sheath OnlinePressure Gain .
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Gain = 0;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetSheathOnlinePressureGain_Request()
            {
                // Gain defaults to 0, so an unset request sends a zero gain.
                Header.SetName(CMDFluid_1_SetSheathOnlinePressureGain);
            }
        }
        /// <summary>
        /// Set OnlinePressureGain response.
        /// </summary>
        public class Fluid_1_SetSheathOnlinePressureGain_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetSheathOnlinePressureGain_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_SetSheathOnlinePressureGain);
            }
        }

        /// <summary>
        /// SetSheathOnlinePressureOffset request.
        /// </summary>
        public class Fluid_1_SetSheathOnlinePressureOffset_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Set Sheath OnlinePressure Offset.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Offset = 0;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetSheathOnlinePressureOffset_Request()
            {
                // Offset defaults to 0.
                Header.SetName(CMDFluid_1_SetSheathOnlinePressureOffset);
            }
        }
        /// <summary>
        /// SetSheathOnlinePressureOffset response.
        /// </summary>
        public class Fluid_1_SetSheathOnlinePressureOffset_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetSheathOnlinePressureOffset_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_SetSheathOnlinePressureOffset);
            }
        }

        /// <summary>
        /// Control sample load chamber request.
        /// </summary>
        public class Fluid_1_MoveSampleChamber_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 0 for Down, 1 for Up.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte UpDown;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_MoveSampleChamber_Request()
            {
                // Uses the id built from the literal 15 under protocol 1. UpDown has no
                // initializer, so an unset request moves the chamber down.
                Header.SetName(CMDFluid_1_MoveSampleChamber);
            }
        }
        /// <summary>
        /// Control sample load chamber response.
        /// </summary>
        public class Fluid_1_MoveSampleChamber_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_MoveSampleChamber_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_MoveSampleChamber);
            }
        }

        /// <summary>
        /// start sample loading request.
        /// </summary>
        public class Fluid_0_LoadSample_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 0=PRESS_TO_LOAD;1=FAST_LOAD;2=MAX_LOAD;3=AUTO_LOAD.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte WorkflowFlag;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_LoadSample_Request()
            {
                // Uses the SetSampleStart id (method 32), although the type is named LoadSample.
                Header.SetName(CMDFluid_0_SetSampleStart);
                // Without this line the field would be 0, which is PRESS_TO_LOAD.
                WorkflowFlag = 0x01; // FAST_LOAD
            }
        }
        /// <summary>
        /// start sample loading response.
        /// </summary>
        public class Fluid_0_LoadSample_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_LoadSample_Response()
            {
                // A header-only reply with the SetSampleStart id.
                Header.SetName(CMDFluid_0_SetSampleStart);
            }
        }

        /// <summary>
        /// stop loading request.
        /// </summary>
        public class Fluid_0_SetSampleStop_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetSampleStop_Request()
            {
                // Method 33, with no payload.
                Header.SetName(CMDFluid_0_SetSampleStop);
            }
        }
        /// <summary>
        /// stop loading response.
        /// </summary>
        public class Fluid_0_SetSampleStop_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetSampleStop_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_SetSampleStop);
            }
        }

        /// <summary>
        /// Get bleach soaking remaining time request.
        /// </summary>
        public class Fluid_0_GetBleachSoakingRemainingTime_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_GetBleachSoakingRemainingTime_Request()
            {
                // Method 42, with no payload.
                Header.SetName(CMDFluid_0_GetBleachSoakingRemainingTime);
            }
        }
        /// <summary>
        /// Get bleach soaking remaining time response.
        /// </summary>
        public class Fluid_0_GetBleachSoakingRemainingTime_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Remaining time: 0~65535 s.
            /// </summary>
            [ProtocolField(Order = 1)]
            public ushort RemainingTime;
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_GetBleachSoakingRemainingTime_Response()
            {
                // RemainingTime is a ushort count of seconds: 3600 is one hour, and 65535 is the
                // cap.
                Header.SetName(CMDFluid_0_GetBleachSoakingRemainingTime);
            }
        }

        /// <summary>
        /// Set LEDs request.
        /// </summary>
        public class Fluid_1_SetLEDs_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// LED ID. 0 cpu 1 lighting 2 button.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte LEDID;

            /// <summary>
            /// Off = 0, AlwaysOn = 1 , Flashing = 2.
            /// </summary>
            [ProtocolField(Order = 2)]
            public byte OnOff;

            /// <summary>
            /// Is flashing.
            /// </summary>
            [ProtocolField(Order = 3)]
            public byte IsFlashing;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetLEDs_Request()
            {
                // The payload is LEDID, OnOff and IsFlashing, one byte each. The field note lists
                // LEDID values 0 to 2, while the LEDID enum also defines chain LEDs 3 to 6. OnOff
                // uses LEDState values, including Flashing (2), and IsFlashing is a separate byte.
                Header.SetName(CMDFluid_1_SetLEDs);
            }
        }
        /// <summary>
        /// set LEDs response.
        /// </summary>
        public class Fluid_1_SetLEDs_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetLEDs_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_SetLEDs);
            }
        }

        /// <summary>
        /// Control Beep request.
        /// </summary>
        public class Fluid_1_ControlBeep_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Beeper on-off, 0:off, 1~6:on(2s,1s,500ms,200ms, 100ms and 50ms).
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte BeepStyle;

            /// <summary>
            /// Beep number: 1~99.
            /// </summary>
            [ProtocolField(Order = 2)]
            public byte BeepNumber;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_ControlBeep_Request()
            {
                // BeepStyle takes BeepStyle enum values 0 to 6, and BeepNumber runs 1 to 99. Both
                // default to 0, which is BeepOff.
                Header.SetName(CMDFluid_1_ControlBeep);
            }
        }
        /// <summary>
        /// Control Beep response.
        /// </summary>
        public class Fluid_1_ControlBeep_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_ControlBeep_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_ControlBeep);
            }
        }

        /// <summary>
        /// GetPressureSensor request.
        /// </summary>
        public class Fluid_1_GetPressureSensor_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetPressureSensor_Requset()
            {
                // Method 12, with no payload.
                Header.SetName(CMDFluid_1_GetPressureSensor);
            }
        }
        /// <summary>
        /// GetPressureSensor response.
        /// </summary>
        public class Fluid_1_GetPressureSensor_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// ChamberPressure Value.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Pressure;
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetPressureSensor_Response()
            {
                // One float follows the header: the chamber pressure.
                Header.SetName(CMDFluid_1_GetPressureSensor);
            }
        }

        /// <summary>
        /// GetVacuum request.
        /// </summary>
        public class Fluid_1_GetVacuumSensor_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetVacuumSensor_Requset()
            {
                // Method 13, with no payload.
                Header.SetName(CMDFluid_1_GetVacuumSensor);
            }
        }
        /// <summary>
        /// GetVacuum response.
        /// </summary>
        public class Fluid_1_GetVacuumSensor_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Vacuum Value.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Pressure;
            
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetVacuumSensor_Response()
            {
                // One float vacuum value follows the header.
                Header.SetName(CMDFluid_1_GetVacuumSensor);
            }
        }

        /// <summary>
        /// GetSamplerSensor request.
        /// </summary>
        public class Fluid_1_GetSamplerSensor_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetSamplerSensor_Request()
            {
                // Method 26, with no payload.
                Header.SetName(CMDFluid_1_GetSamplerSensor);
            }
        }
        /// <summary>
        /// GetSamplerSensor response.
        /// </summary>
        public class Fluid_1_GetSamplerSensor_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Sampler pressure value.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Pressure;
            
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetSamplerSensor_Response()
            {
                // One float sampler pressure follows the header.
                Header.SetName(CMDFluid_1_GetSamplerSensor);
            }
        }

        /// <summary>
        /// Set main pump working time request.
        /// </summary>
        public class Fluid_1_SetMainPumpWorkingTime_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Main pump working time value.
            /// </summary>
            [ProtocolField(Order = 1)]
            public uint WorkingTime;
            
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetMainPumpWorkingTime_Request()
            {
                // WorkingTime is a 32-bit uint, 0 to 4294967295, and defaults to 0.
                Header.SetName(CMDFluid_1_SetMainPumpWorkingTime);
            }
        }
        /// <summary>
        /// Set main pump working time response.
        /// </summary>
        public class Fluid_1_SetMainPumpWorkingTime_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetMainPumpWorkingTime_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_SetMainPumpWorkingTime);
            }
        }

        /// <summary>
        /// Set waste pump working time request.
        /// </summary>
        public class Fluid_1_SetWastePumpWorkingTime_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Waste pump working time value.
            /// </summary>
            [ProtocolField(Order = 1)]
            public uint WorkingTime;
            
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetWastePumpWorkingTime_Request()
            {
                // Same layout as the main pump request: one uint.
                Header.SetName(CMDFluid_1_SetWastePumpWorkingTime);
            }
        }
        /// <summary>
        /// Set Waste pump working time response.
        /// </summary>
        public class Fluid_1_SetWastePumpWorkingTime_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetWastePumpWorkingTime_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_SetWastePumpWorkingTime);
            }
        }

        /// <summary>
        /// Set LED chain state request.
        /// </summary>
        public class Fluid_1_SetLEDChainState_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// R LED: 0-Off, 1-OnAlways, 2-Flashing.
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte RChainState;

            /// <summary>
            /// G LED: 0-Off, 1-OnAlways, 2-Flashing.
            /// </summary>
            [ProtocolField(Order = 2)]
            public byte GChainState;

            /// <summary>
            /// Y LED: 0-Off, 1-OnAlways, 2-Flashing.
            /// </summary>
            [ProtocolField(Order = 3)]
            public byte YChainState;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetLEDChainState_Request()
            {
                // The order is R, G, Y, which differs from the LEDID enum order Y, R, G (3, 4, 5).
                // All three default to 0, which is off.
                Header.SetName(CMDFluid_1_SetLEDChainState);
            }
        }
        /// <summary>
        /// Set LED chain state response.
        /// </summary>
        public class Fluid_1_SetLEDChainState_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetLEDChainState_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_SetLEDChainState);
            }
        }

        /// <summary>
        /// Set weight sensor gain request.
        /// </summary>
        public class Fluid_1_SetWeightSensorGain_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Sheath tank weight sensor gain.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Gain;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetWeightSensorGain_Request()
            {
                // One float gain with no initializer, so it sends 0 unless set.
                Header.SetName(CMDFluid_1_SetWeightSensorGain);
            }
        }
        /// <summary>
        /// Set weight sensor gain response.
        /// </summary>
        public class Fluid_1_SetWeightSensorGain_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_SetWeightSensorGain_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_1_SetWeightSensorGain);
            }
        }

        /// <summary>
        /// Get the height original weight in the water tank request.
        /// </summary>
        public class Fluid_1_GetOriginalWeight_Requset
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetOriginalWeight_Requset()
            {
                // Method 37, with no payload.
                Header.SetName(CMDFluid_1_GetOriginalWeight);
            }
        }
        /// <summary>
        /// Get the height original weight in the water tank response.
        /// </summary>
        public class Fluid_1_GetOriginalWeight_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Original weight in the tank.
            /// </summary>
            [ProtocolField(Order = 1)]
            public int Weight;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_1_GetOriginalWeight_Response()
            {
                // One signed int weight follows the header.
                Header.SetName(CMDFluid_1_GetOriginalWeight);
            }
        }

        /// <summary>
        /// start calculate SHTBase and SOLPBase request.
        /// </summary>
        public class Fluid_0_StartCalculateSHTBaseAndSOLPBase_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_StartCalculateSHTBaseAndSOLPBase_Request()
            {
                // Method 67, with no payload.
                Header.SetName(CMDFluid_0_StartCalculateSHTBaseAndSOLPBase);
            }
        }
        /// <summary>
        /// start calculate SHTBase and SOLPBase response.
        /// </summary>
        public class Fluid_0_StartCalculateSHTBaseAndSOLPBase_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_StartCalculateSHTBaseAndSOLPBase_Response()
            {
                // A header-only reply; the base values arrive in the stop response.
                Header.SetName(CMDFluid_0_StartCalculateSHTBaseAndSOLPBase);
            }
        }

        /// <summary>
        /// Stop calculate SHTBase and SOLPBase request.
        /// </summary>
        public class Fluid_0_StopCalculateSHTBaseAndSOLPBase_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_StopCalculateSHTBaseAndSOLPBase_Request()
            {
                // Method 68, with no payload.
                Header.SetName(CMDFluid_0_StopCalculateSHTBaseAndSOLPBase);
            }
        }
        /// <summary>
        /// Stop calculate SHTBase and SOLPBase response.
        /// </summary>
        public class Fluid_0_StopCalculateSHTBaseAndSOLPBase_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// CalculateSheathTempBase valid state: enum ValidState.<seealso cref="ValidState"/>
            /// </summary>
            [ProtocolField(Order = 1)]
            public byte SheathTempBaseState;
            /// <summary>
            /// Sheath temperature Base.
            /// </summary>
            [ProtocolField(Order = 2)]
            public float SheathTempBase;
            /// <summary>
            /// calculate SOLPressureBase valid state: enum ValidState.<seealso cref="ValidState"/>
            /// </summary>
            [ProtocolField(Order = 3)]
            public byte SOLPressureBaseState;
            /// <summary>
            /// SOL pressure Base.
            /// </summary>
            [ProtocolField(Order = 4)]
            public float SOLPressureBase;

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_StopCalculateSHTBaseAndSOLPBase_Response()
            {
                // Each base is preceded by its own state byte, in the order SheathTempBaseState,
                // SheathTempBase, SOLPressureBaseState, SOLPressureBase.
                Header.SetName(CMDFluid_0_StopCalculateSHTBaseAndSOLPBase);
            }
        }

        /// <summary>
        /// Set SHTBase and SOLPBase to SFU request.
        /// </summary>
        public class Fluid_0_SetSHTBaseAndSOLPBase_Request
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Sheath temperature Base.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float SheathTempBase;
            /// <summary>
            /// SOL pressure Base.
            /// </summary>
            [ProtocolField(Order = 2)]
            public float SOLPressureBase;
            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetSHTBaseAndSOLPBase_Request()
            {
                // Sends the two floats back without their state bytes, SheathTempBase first, then
                // SOLPressureBase.
                Header.SetName(CMDFluid_0_SetSHTBaseAndSOLPBase);
            }
        }
        /// <summary>
        /// Set SHTBase and SOLPBase to SFU response.
        /// </summary>
        public class Fluid_0_SetSHTBaseAndSOLPBase_Response
        {
            /// <summary>
            /// Message Header.<seealso cref="MsgHeader"/>
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// 构造函数.
            /// </summary>
            public Fluid_0_SetSHTBaseAndSOLPBase_Response()
            {
                // A header-only reply.
                Header.SetName(CMDFluid_0_SetSHTBaseAndSOLPBase);
            }
        }
        #endregion
    }
}
