using System.Net;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// An IPv4 address record.
    /// </summary>
    public class RecordA : Record
    {
        public IPAddress Address;

        public RecordA(RecordReader rr)
        {
            Address = new IPAddress(rr.ReadBytes(4));
        }
    }
}
