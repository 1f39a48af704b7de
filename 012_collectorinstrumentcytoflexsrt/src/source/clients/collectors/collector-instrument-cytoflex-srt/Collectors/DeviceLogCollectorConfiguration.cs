/*
 * Default module and level masks passed to the device log query as filters.
 */
namespace MeldaLin.Connect.Collectors.CytoFlexSRT;

public class DeviceLogCollectorConfiguration : SrtCollectorConfiguration
{
    public uint ModuleMask { get; set; } = 0b00000000_00000100_00000011_11100000;
    public ushort LevelMask { get; set; } = 0b0000_1111;
}
