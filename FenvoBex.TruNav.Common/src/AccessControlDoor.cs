/*
 * Door device that adds a state, the last command, linked cameras and reader and parent ids; the
 * open and locked flags are derived from State, not stored.
 */
using System.Collections.Generic;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Common
{
    public class AccessControlDoor : AccessControlDevice
    {
        public AccessConntrolDoorState State { get; set; }

        public AccessConntrolDoorCommand LastCommand { get; set; }

        /// <summary>
        /// True only for the HeldOpen and ForcedOpen states; every other state, Locked included,
        /// reads as not open.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return (State == AccessConntrolDoorState.HeldOpen || State == AccessConntrolDoorState.ForcedOpen);
            }
        }

        public bool IsLocked
        {
            get
            {
                return (State == AccessConntrolDoorState.Locked);
            }
        }

        public bool IsInDefaultState { get; set; }

        public List<Camera> LinkedCameras { get; set; }

        public int ReaderId { get; set; }

        public int ParrentId { get; set; }
    }
}
