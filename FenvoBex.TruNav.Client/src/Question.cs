using System.Collections.Generic;
using System.Text;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// One entry of the question section of a DNS request.
    /// </summary>
    public class Question
    {
        public string QName;
        public QType QType;
        public QClass QClass;

        public Question(string qName, QType qType, QClass qClass)
        {
            QName = qName;
            QType = qType;
            QClass = qClass;
        }

        /// <summary>
        /// The question as written on the wire: labels, type, class.
        /// </summary>
        public byte[] Data
        {
            get
            {
                List<byte> data = new List<byte>();
                foreach (string label in QName.TrimEnd('.').Split('.'))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(label);
                    data.Add((byte)bytes.Length);
                    data.AddRange(bytes);
                }
                data.Add(0);
                data.Add((byte)((ushort)QType >> 8));
                data.Add((byte)QType);
                data.Add((byte)((ushort)QClass >> 8));
                data.Add((byte)QClass);
                return data.ToArray();
            }
        }
    }
}
