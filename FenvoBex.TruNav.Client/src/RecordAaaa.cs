using System.Net;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// An IPv6 address record.
    /// </summary>
    public class RecordAaaa : Record
    {
        public IPAddress Address;

        public RecordAaaa(RecordReader rr)
        {
            Address = new IPAddress(rr.ReadBytes(16));
        }
    }
}
