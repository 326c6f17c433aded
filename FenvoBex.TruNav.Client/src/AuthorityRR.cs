namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Same shape as AnswerRR: no members beyond the base constructor call.
    /// </summary>
    public class AuthorityRR : RR
    {
        public AuthorityRR(RecordReader br)
            : base(br)
        {
        }
    }
}
