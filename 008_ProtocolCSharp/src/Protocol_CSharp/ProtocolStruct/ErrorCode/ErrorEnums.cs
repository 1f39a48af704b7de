namespace Protocol_CSharp.ProtocolStruct.ErrorCode
{
    // The fields of an error code's first byte (see ErrorFirstField): type bit 7, level bits 6-5, base bits 4-0.
    // Values as the error tables in CommunicationAPI use them: CytExpert errors are (type 1, level 3, base 1),
    // the same error that ErrorDefine.CreateExpertError builds from (Instant, Error, Expertise).

    public enum ErrorTypes : byte
    {
        Instant = 1
    }

    public enum ErrorLevels : byte
    {
        Info = 1,
        /// <summary>
        /// Level occupies bits 6-5, so 3 is the highest level that fits; Error sets both bits.
        /// </summary>
        Error = 3
    }

    public enum ErrorBases : byte
    {
        None = 0,
        Expertise = 1
    }
}
