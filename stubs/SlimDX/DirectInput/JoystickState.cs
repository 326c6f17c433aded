// Stand-in for SlimDX DirectInput's joystick state.
namespace SlimDX.DirectInput
{
    /// <summary>
    /// Never written, so every button reads unpressed.
    /// </summary>
    public class JoystickState
    {
        private readonly bool[] _buttons = new bool[128];

        public int X { get; }
        public int Y { get; }
        public int Z { get; }
        public int RotationX { get; }

        public bool[] GetButtons() { return (bool[])_buttons.Clone(); }
        public bool IsPressed(int button) { return _buttons[button]; }
    }
}
