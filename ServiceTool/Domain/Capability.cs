/*
 * Describes one capability record: an id byte, three 16-bit levels and a fixed-width text, either
 * set directly or parsed from the raw bytes of a stream. An optional ApplyCapability callback can
 * be attached through the full constructor or the Apply field. The other two constructors leave it
 * null, so callers must check it before invoking.
 */
using System;
using System.IO;

namespace ServiceTool.Domain
{
    public class Capability
    {
        /// <summary>
        /// Description width in bytes; the stream constructor reads exactly this many characters
        /// starting at byte 7.
        /// </summary>
        const int MaxCapabilityChars = 26;

        public enum CapabilityId : int
        {
            DEVICES = 0,
            LOGS = 1,
            HISTORIES = 2,
            DRIFT = 3,
            SIMULATION = 4,
            WIRELESS = 5,
        }

        public enum CapabilityState : int
        {
            UNUSED = 0,
            USED_BUT_NOT_SUPPORTED = 0xff
        }

        private byte id;
        private ushort maximum_supported_level;
        private ushort level_used;
        private ushort minimum_supported_level;
        private string description;

        public Capability()
        {
            this.id = 0;
            this.maximum_supported_level = 0;
            this.level_used = 0;
            this.minimum_supported_level = 0;
            this.description = "";
            this.Apply = null;
        }

        /// <summary>
        /// The buffer needs at least 33 bytes, 7 header bytes plus 26 text bytes, or indexing past
        /// the end of the array throws.
        /// </summary>
        public Capability(MemoryStream data)
        {
            byte[] buffer = data.ToArray();

            this.id = buffer[0];

            // Levels are little-endian: bytes 0x34 then 0x12 give (0x12 << 8) + 0x34 = 0x1234 =
            // 4660.
            this.maximum_supported_level = System.Convert.ToUInt16((buffer[2] << 8) + buffer[1]);
            this.level_used = System.Convert.ToUInt16((buffer[4] << 8) + buffer[3]);
            this.minimum_supported_level = System.Convert.ToUInt16((buffer[6] << 8) + buffer[5]);
            // Each byte becomes the char with the same code, so padding bytes such as 0 stay in
            // Description as '\0' characters and are not trimmed.
            for (int loop = 0; loop < Capability.MaxCapabilityChars; ++loop)
            {
                this.description += System.Convert.ToChar(buffer[7 + loop]);
            }

            this.Apply = null;
        }

        public Capability(byte id, ushort maximum_supported_level, ushort level_used, ushort minimum_supported_level, string description, Capability.ApplyCapability apply_capability_function)
        {
            this.id = id;
            this.maximum_supported_level = maximum_supported_level;
            this.level_used = level_used;
            this.minimum_supported_level = minimum_supported_level;
            this.description = description;

            this.Apply = apply_capability_function;
        }

        public delegate void ApplyCapability(int capability_level);

        public byte Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public ushort MaximumSupportedLevel
        {
            get
            {
                return this.maximum_supported_level;
            }
            set
            {
                this.maximum_supported_level = value;
            }
        }

        public ushort LevelUsed
        {
            get
            {
                return this.level_used;
            }
            set
            {
                this.level_used = value;
            }
        }

        public ushort MinimumSupportedLevel
        {
            get
            {
                return this.minimum_supported_level;
            }
            set
            {
                this.minimum_supported_level = value;
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }

        public ApplyCapability Apply;

        /// <summary>
        /// A level of 0 counts as unused and any other level as used; a null argument throws
        /// NullReferenceException.
        /// </summary>
        public static bool IsUsed(Capability capability)
        {
            return capability.LevelUsed != 0;
        }
    } // class Capability
}
