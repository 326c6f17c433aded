namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A service record: where a service instance listens.
    /// </summary>
    public class RecordSrv : Record
    {
        public ushort Priority;
        public ushort Weight;
        public ushort Port;
        public string Target;

        public RecordSrv(RecordReader rr)
        {
            Priority = rr.ReadUInt16();
            Weight = rr.ReadUInt16();
            Port = rr.ReadUInt16();
            Target = rr.ReadDomainName();
        }
    }
}
