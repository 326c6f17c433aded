/*
 * Builds a DNS query from the questions added to it.
 */
using System.Collections.Generic;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A DNS query message (id 0, no flags, as multicast DNS asks).
    /// </summary>
    public class Request
    {
        private readonly List<Question> _questions = new List<Question>();

        public void AddQuestion(Question question)
        {
            _questions.Add(question);
        }

        public byte[] Data
        {
            get
            {
                // The 12-byte header stays all zero except the question count at bytes 4 and 5,
                // big-endian; for example, one question gives 0x00 0x01.
                List<byte> data = new List<byte>(new byte[12]);
                data[4] = (byte)(_questions.Count >> 8);
                data[5] = (byte)_questions.Count;
                foreach (Question question in _questions)
                {
                    // Questions follow the header in the order they were added.
                    data.AddRange(question.Data);
                }
                return data.ToArray();
            }
        }
    }
}
