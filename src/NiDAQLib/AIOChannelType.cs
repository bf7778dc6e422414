/*
 * Lists the two analog channel kinds that can be selected: current or voltage.
 */
using SmartCore.Auxiliary;

namespace NiDAQLib
{
    public enum AIOChannelType
    {
        Current,
        Voltage
    }
}
