/*
 * Receiving side of the driver: MessageReceived takes raw bytes and ClearBuffer drops partial
 * data.
 */
namespace Kernel.Interface.Device
{
    public interface IDriverContext
    {
        uint MessageReceived(byte[] buffer);
        void ClearBuffer();
    }
}
