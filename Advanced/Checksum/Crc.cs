using System;
using System.IO;

namespace Advanced.Checksum
{
    /// <summary>
    /// A 16-bit check value, high byte and low byte.
    /// </summary>
    public interface ICrc
    {
        byte High { get; }
        byte Low { get; }
    }

    /// <summary>
    /// CRC-CCITT over the whole of a stream: polynomial 0x1021, initial value 0xFFFF, most
    /// significant bit first.
    /// </summary>
    public class CCITTCrc : ICrc
    {
        private ushort value = 0xFFFF;

        public CCITTCrc(MemoryStream data)
        {
            foreach (byte item in data.ToArray())
            {
                value ^= (ushort)(item << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    value = (ushort)((value & 0x8000) != 0 ? (value << 1) ^ 0x1021 : value << 1);
                }
            }
        }

        public byte High
        {
            get { return (byte)(value >> 8); }
        }

        public byte Low
        {
            get { return (byte)(value & 0xFF); }
        }
    }

    /// <summary>
    /// The check value of a packet, worked out by the algorithm it is given.
    /// </summary>
    public class Crc : ICrc
    {
        private ICrc algorithm;

        public Crc(ICrc algorithm)
        {
            this.algorithm = algorithm;
        }

        public byte High
        {
            get { return algorithm.High; }
        }

        public byte Low
        {
            get { return algorithm.Low; }
        }
    }
}
