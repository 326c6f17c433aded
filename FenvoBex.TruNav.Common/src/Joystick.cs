/*
 * Joystick description: connection state, model, type, button count and a map from buttons to
 * custom commands.
 */
using System;
using System.Collections.Generic;
using static FenvoBex.TruNav.Common.JoystickDriver;

namespace FenvoBex.TruNav.Common
{
    public class Joystick
    {
        public bool IsConnected { get; set; }
        public string ModelName { get; set; }
        public JoystickType Type { get; set; }
        
        public int ButtonCount
        {
            get;
            set;
        }
        /// <summary>
        /// Starts empty; each button holds at most one command, since dictionary keys are unique.
        /// </summary>
        public Dictionary<JoystickDriver.JoystickButton, JoysticCustomCommand> CustumizeCommands = new Dictionary<JoystickDriver.JoystickButton, JoysticCustomCommand>();
    }
}
