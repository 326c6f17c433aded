// Stand-in for SlimDX's DirectInput: no input device is attached on this machine.
using System;
using System.Collections.Generic;

namespace SlimDX.DirectInput
{
    public class DirectInput : IDisposable
    {
        public IList<DeviceInstance> GetDevices(DeviceType type, DeviceEnumerationFlags flags)
        {
            return new List<DeviceInstance>();
        }

        public void Dispose()
        {
        }
    }
}
