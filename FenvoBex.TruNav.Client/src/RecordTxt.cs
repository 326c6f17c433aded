/*
 * Reads length-prefixed strings until the record's data length is used up.
 */
using System.Collections.Generic;
using System.Text;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A text record; its "key=value" strings are kept by key.
    /// </summary>
    public class RecordTxt : Record
    {
        public Dictionary<string, string> Strings = new Dictionary<string, string>();

        public RecordTxt(RecordReader rr, int length)
        {
            int end = rr.Position + length;
            while (rr.Position < end)
            {
                string text = Encoding.UTF8.GetString(rr.ReadBytes(rr.ReadByte()));
                int equals = text.IndexOf('=');
                string key = equals < 0 ? text : text.Substring(0, equals);
                // Text before the first '=' is the key and the rest is the value. Without '=', the
                // whole string is the key with an empty value. A repeated key keeps its last
                // value.
                Strings[key] = equals < 0 ? string.Empty : text.Substring(equals + 1);
            }
        }
    }
}
