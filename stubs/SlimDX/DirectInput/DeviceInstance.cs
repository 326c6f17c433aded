// Stand-in for SlimDX DirectInput's description of an attached device.
using System;

namespace SlimDX.DirectInput
{
    public class DeviceInstance
    {
        public Guid InstanceGuid { get; }
        public string ProductName { get; }
    }
}
