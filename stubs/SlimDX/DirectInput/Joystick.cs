// Stand-in for SlimDX DirectInput's Joystick: no joystick is attached, so none can be opened.
using System;

namespace SlimDX.DirectInput
{
    public class Joystick
    {
        public Joystick(DirectInput directInput, Guid instanceGuid)
        {
            throw new DirectInputException("No joystick is attached.");
        }

        public Capabilities Capabilities { get; private set; }
        public DeviceInstance Information { get; private set; }

        public Result Acquire() { return new Result { IsFailure = true }; }
        public Result Poll() { return new Result { IsFailure = true }; }
        public Result Unacquire() { return new Result(); }
        public JoystickState GetCurrentState() { return new JoystickState(); }
    }
}
