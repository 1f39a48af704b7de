/*
 * Defines five shared InstrumentError instances built through ErrorCodeCommon exactly as in
 * CytExpertErrors, so their descriptions too are fixed in whatever culture CommandDriverFactory
 * held when this class was first used.
 */
using Protocol_CSharp.ProtocolStruct.ErrorCode;

namespace CommunicationAPI.Errors
{
    public static class MasterNIOSErrors
    {
        /// <summary>
        /// All five pass (ErrorTypes)1, (ErrorLevels)2 and (ErrorBases)8 with a middle 0 and differ
        /// only in their last number.
        /// </summary>
        public static InstrumentError NoStreamDetected = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)2, (ErrorBases)8), 0, 118));
        public static InstrumentError PiezoDriverError = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)2, (ErrorBases)8), 0, 68));
        public static InstrumentError HighVoltageError = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)2, (ErrorBases)8), 0, 66));
        public static InstrumentError HighVoltageArcError = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)2, (ErrorBases)8), 0, 87));
        public static InstrumentError ChargeDriverError = ErrorCodeCommon.GetInstrumentErrorByProtocolError(new ProtocolErrorCode(new ErrorFirstField((ErrorTypes)1, (ErrorLevels)2, (ErrorBases)8), 0, 69));

    }
}
