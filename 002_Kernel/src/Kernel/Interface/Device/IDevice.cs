/*
 * Transport behind ProtocolDriver: SyncWrite sends encoded frames, AsyncRead requests more bytes
 * for an incomplete frame, and Context holds the decoding driver.
 */
namespace Kernel.Interface.Device
{
    public interface IDevice
    {
        bool Open();
        bool Close();
        bool Run();
        bool Stop();
        bool SyncWrite(byte[] buffer);
        bool AsyncRead(int length);
        bool SyncRead(int length);
        void SetTransTimeout(uint ulMilliSecond);
        bool IsNormal();
        int GetLastError();
        IDriverContext Context { get; set; }
    }
}
