/*
 * Builds a fixed catalogue of instrument errors as static fields. Each one packs a type, a level
 * and a base into an ErrorFirstField, wraps it with a 0 and a distinguishing number in a
 * ProtocolErrorCode, and passes that to ErrorCodeCommon, which returns an InstrumentError holding
 * the full code, a localized description and the state-transfer flag. The fields are set once,
 * when the class is first touched. Every description is therefore in whatever
 * CommandDriverFactory.Culture held at that moment, and changing the culture later leaves them
 * unchanged.
 */
using Protocol_CSharp.ProtocolStruct.ErrorCode;

namespace CommunicationAPI.Errors
{
    /// <summary>
    /// InstrumentError does not override equality, so two of these errors with the same code match
    /// only when their FullCode values are compared, not their references.
    /// </summary>
    public static class CytExpertErrors
    {
        /// <summary>
        /// This field and the five below pass the same three casts and the same middle 0, and
        /// differ only in their last number.
        /// </summary>
        public static InstrumentError MessageFormatError = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)3, (ErrorBases)1), 0, 5));
        public static InstrumentError InvalidParametersValueError = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)3, (ErrorBases)1), 0, 18));
        public static InstrumentError MessageFormatBadCRC = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)3, (ErrorBases)1), 0, 17));
        public static InstrumentError InvalidMethod = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)3, (ErrorBases)1), 0, 15));
        public static InstrumentError InvalidClass = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)3, (ErrorBases)1), 0, 13));
        public static InstrumentError InvalidInstance = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)3, (ErrorBases)1), 0, 14));
        /// <summary>
        /// From here to 144 the second cast becomes (ErrorLevels)1, so these entries share a
        /// different first field from those above; the last number still tells them apart.
        /// </summary>
        public static InstrumentError SheathWarning = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)1, (ErrorBases)1), 0, 22));
        public static InstrumentError SheathEmptyError = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)1, (ErrorBases)1), 0, 24));
        public static InstrumentError SheathFullError = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)1, (ErrorBases)1), 0, 23));
        public static InstrumentError WasteWarning = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)1, (ErrorBases)1), 0, 25));
        public static InstrumentError WasteFullError = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)1, (ErrorBases)1), 0, 26));
        public static InstrumentError VacummChamberFullError = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)1, (ErrorBases)1), 0, 27));
        public static InstrumentError PressureChamberFullError = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)1, (ErrorBases)1), 0, 28));
        public static InstrumentError RegisterCtrlServiceClientFailed = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)3, (ErrorBases)1), 0, 4));

        /// <summary>
        /// ConnectCtrlServiceFailed and CommandTimeout go back to (ErrorLevels)3, while
        /// PressureDifferenceOutofRange between them keeps (ErrorLevels)1.
        /// </summary>
        public static InstrumentError ConnectCtrlServiceFailed = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)3, (ErrorBases)1), 0, 3));
        public static InstrumentError PressureDifferenceOutofRange = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)1, (ErrorBases)1), 0, 21));

        public static InstrumentError CommandTimeout = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)3, (ErrorBases)1), 0, 2));
        /// <summary>
        /// This field and the four after it are built from exactly the same arguments as
        /// MessageFormatBadCRC, InvalidMethod, InvalidParametersValueError, InvalidClass and
        /// InvalidInstance. They are still separate objects, so a test by reference sees each pair
        /// as two different errors.
        /// </summary>
        public static InstrumentError UnsupportedProtocolBadCRC = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)3, (ErrorBases)1), 0, 17));
        public static InstrumentError UnsupportedMethod = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)3, (ErrorBases)1), 0, 15));
        public static InstrumentError UnsupportedParameters = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)3, (ErrorBases)1), 0, 18));
        public static InstrumentError UnsupportedClass = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)3, (ErrorBases)1), 0, 13));
        public static InstrumentError UnsupportedInstance = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)3, (ErrorBases)1), 0, 14));
        public static InstrumentError DisconnectError = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)3, (ErrorBases)1), 0, 1));
        public static InstrumentError SendCommandSocketError = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)3, (ErrorBases)1), 0, 6));
        /// <summary>
        /// From here to 164 the first cast is (ErrorTypes)0 rather than 1, with level 3 for this
        /// entry and SetHardwareConfigurationError and level 1 for the rest.
        /// </summary>
        public static InstrumentError CameraConnectError = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)0, (ErrorLevels)3, (ErrorBases)1), 0, 29));
        public static InstrumentError InterlockOpenInCarrierCalibration = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)0, (ErrorLevels)1, (ErrorBases)1), 0, 30));
        public static InstrumentError CleanReservoirEmptyError = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)0, (ErrorLevels)1, (ErrorBases)1), 0, 31));
        public static InstrumentError SetHardwareConfigurationError = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)0, (ErrorLevels)3, (ErrorBases)1), 0, 32));
        public static InstrumentError SystemStateIsSwitching = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)0, (ErrorLevels)1, (ErrorBases)1), 0, 34));
        public static InstrumentError MixingMotorWarning = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)0, (ErrorLevels)1, (ErrorBases)1), 0, 35));
        public static InstrumentError SheathTemperatureWarning = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)0, (ErrorLevels)1, (ErrorBases)1), 0, 36));
        /// <summary>
        /// The last two entries pair (ErrorTypes)1 with (ErrorLevels)2, a combination used nowhere
        /// else in this class.
        /// </summary>
        public static InstrumentError BubbleDetectorCalibrationThresholdOutofRang = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)2, (ErrorBases)1), 0, 37));
        public static InstrumentError SetPlateConfigurationOutOfRange = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)2, (ErrorBases)1), 0, 38));

    }

    /// <summary>
    /// Shared by CytExpertErrors and MasterNIOSErrors to turn a protocol error into the API's
    /// InstrumentError; internal, so only this assembly can call it.
    /// </summary>
    internal static class ErrorCodeCommon
    {
        internal static InstrumentError GetInstrumentErrorByProtocolError(ProtocolErrorCode protocolError)
        {
            // The description is looked up with CommandDriverFactory.Culture at the moment of the
            // call. The full code and flag are plain values, so the result keeps no link to the
            // ProtocolErrorCode.
            return new InstrumentError(protocolError.FullCode, protocolError.GetDescription(CommandDriverFactory.Culture),protocolError.IsStateTransferErrorCode);
        }
    }
}
