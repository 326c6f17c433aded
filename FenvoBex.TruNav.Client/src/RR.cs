/*
 * Parses one resource record from the shared reader: name, type, class, TTL and data length, then
 * the data according to its type.
 */
namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A DNS resource record: name, type, class, time to live and its data.
    /// </summary>
    public class RR
    {
        public string Name;
        public DnsParameterType Type;
        public ushort Class;
        public uint Ttl;
        public Record Record;

        public RR(RecordReader rr)
        {
            Name = rr.ReadDomainName();
            Type = (DnsParameterType)rr.ReadUInt16();
            Class = rr.ReadUInt16();
            Ttl = rr.ReadUInt32();
            int length = rr.ReadUInt16();
            // The end is fixed before the data is parsed, so the reader can be placed just past
            // the record whatever the parser read.
            int end = rr.Position + length;
            switch (Type)
            {
                case DnsParameterType.A:
                    Record = new RecordA(rr);
                    break;
                case DnsParameterType.Aaaa:
                    Record = new RecordAaaa(rr);
                    break;
                case DnsParameterType.Ptr:
                    Record = new RecordPtr(rr);
                    break;
                case DnsParameterType.Srv:
                    Record = new RecordSrv(rr);
                    break;
                case DnsParameterType.Txt:
                    Record = new RecordTxt(rr, length);
                    break;
            }
            // Types other than A, AAAA, PTR, SRV and TXT leave Record null.
            if (Record != null)
            {
                Record.RR = this;
            }
            // Keeps the stream aligned for the next record; for example, an unknown type with
            // length 10 still advances Position by exactly 10.
            rr.Position = end;
        }
    }
}
