/*
 * Holds the trigger channel, mode and level fields.
 */
namespace CommunicationAPI
{
    public class OscilloscopeParameters
    {
        public byte Trig_Ch;
        public byte Trig_Mode;
        public short Trig_Level;
    }
}
