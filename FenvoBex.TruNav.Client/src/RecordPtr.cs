namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A pointer record naming a service instance.
    /// </summary>
    public class RecordPtr : Record
    {
        public string DomainName;

        public RecordPtr(RecordReader rr)
        {
            DomainName = rr.ReadDomainName();
        }
    }
}
