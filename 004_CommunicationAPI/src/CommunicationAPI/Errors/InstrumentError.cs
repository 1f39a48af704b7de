/*
 * Holds one instrument error as a 32-bit code with a description and a state-transfer flag, and
 * derives a display string, a byte-reordered code and a level from that code's bits.
 */
using Protocol_CSharp.ProtocolStruct.ErrorCode;

namespace CommunicationAPI.Errors
{
    public class InstrumentError
    {
        public InstrumentError(uint fullErrorCode, string description, bool isStateTransferErrorCode)
        {
            FullCode = fullErrorCode;
            Description = description;
            IsStateTransferErrorCode = isStateTransferErrorCode;
        }

        /// <summary>
        /// Gets/sets error code
        /// </summary>
        public uint FullCode { get; set; }

        /// <summary>
        /// Description of the error
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// GetState Transfer Error Code
        /// </summary>
        public bool IsStateTransferErrorCode { get; set; }

        /// <summary>
        /// 显示错误码：首字节低5位转换为两位十进制，低2字节转换为四位十进制
        /// </summary>
        public string DisplayErrorCode 
        { 
            get 
            {
                // Example: for 0x23010012, first is 0x23, whose low five bits give "03", and end
                // 0x0012 gives "0018", so the result is "030018"; D4 only pads, so an end above
                // 9999 prints five digits.
                byte first = (byte)((FullCode & 0xFF000000) >> 24);
                byte middle = (byte)((FullCode & 0x00FF0000) >> 16);
                ushort end = (ushort)(FullCode & 0x0000FFFF);
                string result = (first & 0x1F).ToString("D2") + end.ToString("D4");
                return result;
            } 
        }

        /// <summary>
        /// 恢复成原始字节顺序的错误码
        /// </summary>
        public uint RestoreErrorCode 
        { 
            get 
            {
                byte first = (byte)((FullCode & 0xFF000000) >> 24);
                byte middle = (byte)((FullCode & 0x00FF0000) >> 16);
                ushort end = (ushort)(FullCode & 0x0000FFFF);
                // Same example: end moves to the top 16 bits, middle 0x01 to bits 8 to 15 and
                // first 0x23 to the bottom, giving 0x00120123.
                uint result = (uint)(end << 16) | (uint)(middle << 8) | first;
                return result;
            } 
        }

        /// <summary>
        /// 等级：info、warning、error
        /// </summary>
        public ErrorLevels Level 
        {
            get
            {
                // Bits 5 and 6 of the top byte give 0 to 3; for 0x23, masking with 0x60 leaves
                // 0x20, which shifts to 1.
                byte first = (byte)((byte)((FullCode & 0xFF000000) >> 24 & 0x60) >> 5);
                return (ErrorLevels)first;
            }
        }

    }
}
