/*
 * Parses a DNS reply with one shared reader: the header counts first, then each section in wire
 * order, each record starting where the previous one ended.
 */
using System.Collections.Generic;
using System.Net;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A DNS reply parsed into its questions, answers, authorities and additionals.
    /// </summary>
    public class Response
    {
        /// <summary>
        /// The endpoint the reply came from, as passed in by the caller.
        /// </summary>
        public IPEndPoint Server;
        public List<Question> Questions = new List<Question>();
        public List<AnswerRR> Answers = new List<AnswerRR>();
        public List<AuthorityRR> Authorities = new List<AuthorityRR>();
        public List<AdditionalRR> Additionals = new List<AdditionalRR>();

        public Response(IPEndPoint server, byte[] data)
        {
            Server = server;
            RecordReader rr = new RecordReader(data);
            // Skips the id and flags bytes to reach the four counts.
            rr.Position = 4;
            int questions = rr.ReadUInt16();
            int answers = rr.ReadUInt16();
            int authorities = rr.ReadUInt16();
            int additionals = rr.ReadUInt16();
            // The sections must be read in this order, because a record's position is only known
            // once the records before it have been parsed.
            for (int i = 0; i < questions; i++)
            {
                Questions.Add(new Question(rr.ReadDomainName(), (QType)rr.ReadUInt16(), (QClass)rr.ReadUInt16()));
            }
            for (int i = 0; i < answers; i++)
            {
                Answers.Add(new AnswerRR(rr));
            }
            for (int i = 0; i < authorities; i++)
            {
                Authorities.Add(new AuthorityRR(rr));
            }
            for (int i = 0; i < additionals; i++)
            {
                Additionals.Add(new AdditionalRR(rr));
            }
        }
    }
}
