/*
 * Parameter ids requested from the device history query; by default the forty ids 0 through 39.
 */
using System.Collections.Generic;

namespace MeldaLin.Connect.Collectors.CytoFlexSRT;

public class DeviceParameterCollectorConfiguration : SrtCollectorConfiguration
{
    public List<int> ParameterIds { get; set; } = new() { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39 };
}
