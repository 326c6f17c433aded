/*
 * Reads big-endian fields from a DNS message through a public Position cursor that callers may
 * also move. Compressed names are expanded by reading from the offset they point to.
 */
using System.Text;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Reads the fields of a DNS message, following compressed names.
    /// </summary>
    public class RecordReader
    {
        private readonly byte[] _data;

        public int Position;

        public RecordReader(byte[] data)
        {
            _data = data;
        }

        public byte ReadByte()
        {
            // Past the end it returns 0 instead of throwing, so a short message yields zero fields
            // and a name read stops there.
            return Position < _data.Length ? _data[Position++] : (byte)0;
        }

        public ushort ReadUInt16()
        {
            // Network byte order: bytes 0x01 0x02 give 0x0102.
            return (ushort)((ReadByte() << 8) | ReadByte());
        }

        public uint ReadUInt32()
        {
            return ((uint)ReadUInt16() << 16) | ReadUInt16();
        }

        public byte[] ReadBytes(int count)
        {
            byte[] bytes = new byte[count];
            for (int i = 0; i < count; i++)
            {
                bytes[i] = ReadByte();
            }
            return bytes;
        }

        public string ReadDomainName()
        {
            StringBuilder name = new StringBuilder();
            int length;
            while ((length = ReadByte()) != 0)
            {
                // The top two bits set mark a pointer, whose 14-bit offset comes from the low bits
                // and the next byte; for example, 0xC0 0x0C gives offset 12.
                if ((length & 0xC0) == 0xC0)
                {
                    // A separate reader follows the pointer, so this reader's Position ends just
                    // after the two pointer bytes.
                    RecordReader pointer = new RecordReader(_data);
                    pointer.Position = ((length & 0x3F) << 8) | ReadByte();
                    name.Append(pointer.ReadDomainName());
                    return name.ToString();
                }
                // Each label gets a trailing dot, so the label "local" gives "local."; a name with
                // no labels gives ".".
                name.Append(Encoding.UTF8.GetString(ReadBytes(length))).Append('.');
            }
            return name.Length == 0 ? "." : name.ToString();
        }
    }
}
