/*
 * Collects the capability records that one application reports, built from PanelCapability
 * messages or added one at a time, and answers whether a given capability id is present. Each
 * message entry is copied into its own MemoryStream and parsed by Capability's stream constructor.
 * The size field holds the expected record count. The message constructor takes it from the
 * message, Add(Capability) increments it, and Complete compares it with the number of records in
 * the list.
 */
using System;
using System.IO;
using Advanced.Message.PC;
using System.Collections.Generic;

namespace ServiceTool.Domain
{
    public class ApplicationCapability
    {
        private byte id;
        /// <summary>
        /// Expected number of records. It stays 0 after the parameterless constructor, and because
        /// it is a byte it wraps from 255 to 0 on the next increment.
        /// </summary>
        private byte size;
        private List<Capability> capabilities;

        public ApplicationCapability()
        {
            id = 0;
            capabilities = new List<Capability>();
        }

        public ApplicationCapability(PanelCapability capability_msg)
        {
            this.capabilities = new List<Capability>();

            this.id = capability_msg.ApplicationId;
            this.size = capability_msg.Size;
            int start_index = capability_msg.StartIndex;
            int num_entries = capability_msg.NumberOfEntries;
            int size_of_entry = capability_msg.SizeOfEntry;

            for (byte loop = 0; loop < num_entries; ++loop)
            {
                // A fresh stream per entry keeps each Capability's buffer separate from the
                // previous entry's.
                MemoryStream memory_stream = new MemoryStream();
                Capability capability;

                capability_msg.GetCapability(ref memory_stream, loop);

                capability = new Capability(memory_stream);

                this.capabilities.Add(capability);
            }
        }

        /// <summary>
        /// Appends the entries of a further message but leaves size unchanged, unlike the message
        /// constructor and Add(Capability), so Complete is judged against the size already set.
        /// </summary>
        public void Add(PanelCapability capability_msg)
        {
            int num_entries = capability_msg.NumberOfEntries;
            int size_of_entry = capability_msg.SizeOfEntry;

            for (byte loop = 0; loop < num_entries; ++loop)
            {
                MemoryStream memory_stream = new MemoryStream();
                capability_msg.GetCapability(ref memory_stream, loop);

                Capability capability = new Capability(memory_stream);
                this.capabilities.Add(capability);
            }
        }

        public void Add(Capability capability)
        {
            this.size++;
            this.capabilities.Add(capability);
        }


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

        public byte Size
        {
            get
            {
                return this.size;
            }
        }

        public List<Capability> Capabilities
        {
            get
            {
                return this.capabilities;
            }
        }

        public bool Complete
        {
            get
            {
                return GotAllCapabilities();
            }
        }

        private bool GotAllCapabilities()
        {
            return this.capabilities.Count == this.size;
        }

        /// <summary>
        /// True when any record has this id; an empty list gives false.
        /// </summary>
        public bool IsCapable(byte capability_id)
        {
            bool result = false;
            foreach (Capability capability in this.capabilities)
            {
                if (capability.Id == capability_id)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Scans the whole list without stopping early. With duplicate ids the last match is
        /// returned, and null is returned when nothing matches.
        /// </summary>
        public Capability GetCapability(byte capability_id)
        {
            Capability result = null;

            foreach (Capability capability in this.capabilities)
            {
                if (capability.Id == capability_id)
                {
                    result = capability;
                }
            }

            return result;
        }
    } // Application Capability
} // Namespace ServiceTool.Domain
