/*
 * Error values that ProtocolDriver places in the low 16 bits of its result codes; zero is success.
 */
namespace Kernel.Interface.Driver
{
    public enum DriverError : ushort
    {
        Driver_SUCCESS = 0x00,
        Driver_CRCError = 0x01,
        Driver_CommandFormatError = 0x02,
        Driver_Disconnect = 0x03,
        Driver_ByteNotEnough = 0x04,
        Driver_TimeOut = 0x05
    }
}
