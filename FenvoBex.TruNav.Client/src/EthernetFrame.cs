using System;
using System.Linq;
using System.Text;
using System.Net.NetworkInformation;
using System.IO;

namespace FenvoBex.TruNav.Client
{
    public class EthernetFrame
    {
        public PhysicalAddress DestinationMacAddress;
        public PhysicalAddress SourceMacAddress;
        public UInt16 Protocol;
        public byte[] Data;

        /// <summary>
        /// Serializes the 14-byte header followed by the payload; both addresses and Data must be
        /// set before reading it.
        /// </summary>
        public byte[] Bytes
        {
            get
            {
                MemoryStream stream = new MemoryStream();
                stream.Write( DestinationMacAddress.GetAddressBytes(), 0, 6 );
                stream.Write( SourceMacAddress.GetAddressBytes(), 0, 6 );
                byte[] protocolBytes = new byte[2];
                protocolBytes = BitConverter.GetBytes( Protocol );
                // On a little-endian host, 0x0800 comes back as {0x00,0x08} and reversing gives
                // {0x08,0x00}, the same order the constructor reads from bytes 12 and 13.
                Array.Reverse( protocolBytes );
                stream.Write( protocolBytes, 0, 2 );
                stream.Write( Data, 0, Data.Length );
                return stream.ToArray();
            }
        }

        public EthernetFrame() { }

        public EthernetFrame( byte[] bytes )
        {
            // Shorter input leaves every field at its default: null addresses, zero protocol and
            // null Data.
            if (bytes.Length < 14)
                return;
            byte[] mac_dest = new byte[6];
            byte[] mac_src = new byte[6];
            Array.Copy( bytes, 0, mac_dest, 0, 6 );
            DestinationMacAddress = new PhysicalAddress( mac_dest );
            Array.Copy( bytes, 6, mac_src, 0, 6 );
            SourceMacAddress = new PhysicalAddress( mac_src );
            Protocol = (UInt16)( ( bytes[12] << 8 ) + bytes[13] );
            // A header-only 14-byte frame leaves Data null.
            if (bytes.Length < 15)
                return;
            // The payload is everything after the header, so a 60-byte frame gives 46 bytes of
            // Data.
            Data = new byte[bytes.Length - 14];
            Array.Copy( bytes, 14, Data, 0, Data.Length );
        }
    }
}
