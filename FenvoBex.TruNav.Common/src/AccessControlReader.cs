/*
 * Reader device with a state, a name and the id of the door it belongs to.
 */
namespace FenvoBex.TruNav.Common
{
    public class AccessControlReader : AccessControlDevice
    {
        public AccessConntrolReaderState State { get; set; }

        public int DoorId { get; set; }

        public string Name { get; set; }
    }
}
