namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The data part of a DNS resource record.
    /// </summary>
    public class Record
    {
        /// The resource record this data belongs to.
        public RR RR;
    }
}
