/*
 * Adds nothing to RR; the RecordReader goes straight to the base constructor.
 */
namespace FenvoBex.TruNav.Client
{
    public class AdditionalRR : RR
    {
        public AdditionalRR(RecordReader br)
            : base(br)
        {
        }
    }
}
