using System;
using System.Collections.Generic;
using Advanced.Buffer;
using Advanced.Message;
using Advanced.Message.Network;
using Advanced.Types;
using Advanced.Checksum;

namespace Advanced.Communication.Protocol.Advanced
{
    /// <summary>
    /// Serial packet protocol: each packet is SON, stuffed payload plus a two-byte CRC, then EOQ
    /// for a question or EOA for an answer.
    /// </summary>
    public class AdvancedNetworkProtocol : IProtocol
    {
        private const UInt16 PACKET_BUFFER_LENGTH = 1000;

        private CircularBuffer circular_buffer;
        private int messageCount;
        private Framing start_of_frame;

        public AdvancedNetworkProtocol() : this(Framing.SON)
        {
        }

        protected AdvancedNetworkProtocol(Framing start_of_frame)
        {
            this.start_of_frame = start_of_frame;
            circular_buffer = new CircularBuffer(PACKET_BUFFER_LENGTH);
            messageCount = 0;
        }

        //IProtocol virtual method
        public void Add(System.IO.MemoryStream buffer)
        {
            circular_buffer.Add(buffer);
        }

        //IProtocol virtual method
        public void Remove(UInt16 length)
        {
            circular_buffer.Remove(length);
        }

        //IProtocol virtual method
        public bool Find(ref System.IO.MemoryStream buffer)
        {
            bool fnd = false;
            
            int hdr = -1;
            int end = -1;
            // Bytes before the first SON are dropped by moving the tail up to it, so stray noise
            // cannot block the search for later packets.
            hdr = circular_buffer.Find(Convert.ToByte(start_of_frame));
            if (hdr != -1)
            {
                if (hdr != circular_buffer.Tail.Value)
                {
                    circular_buffer.Tail.Value = (UInt16)hdr;
                }
                // The end search starts at the header, so an EOQ left over from an earlier packet
                // is never paired with this SON. Only EOQ ends a packet here; an EOA-terminated
                // packet is not matched by this search.
                end = circular_buffer.Find(Convert.ToByte(Framing.EOQ), (UInt16)hdr);
                if (end != -1)
                {
                    // Find returns false until both markers are in the buffer; partial packets
                    // stay buffered for the next Add.
                    fnd = circular_buffer.Copy(ref buffer, Convert.ToUInt16(end));
                }
            }

            return fnd;
        }

        /// <summary>
        /// Replaces the contents of buffer with SON, the stuffed bytes, then EOQ or EOA. Stuffing
        /// keeps every marker value out of the payload, so markers are unambiguous.
        /// </summary>
        private void Frame(ref System.IO.MemoryStream buffer, MessageType message_type)
        {

            UInt16 i;
            byte current;


            System.IO.MemoryStream frame_memory = new System.IO.MemoryStream();

            //write start of frame
            frame_memory.WriteByte(Convert.ToByte(start_of_frame));

            //go through packet byte by byte
            for (i = 0; i < buffer.Length; i++)
            {
                //set the position to what we want to read
                buffer.Position = i;

                // Any byte at or above STUFF becomes STUFF followed by the byte minus 250. For
                // example 0xFE becomes STUFF then 0x04. The reduced value is below STUFF only
                // while STUFF is at least 250.
                current = Convert.ToByte(buffer.ReadByte());

                //check if we need to stuff
                if (current >= Convert.ToByte(Framing.STUFF))
                {
                    //write the stuff byte
                    frame_memory.WriteByte(Convert.ToByte(Framing.STUFF));
                    //write the stuffed byte
                    frame_memory.WriteByte(Convert.ToByte(Convert.ToByte(current) - 250));
                }
                else
                {
                    frame_memory.WriteByte(current);
                }
            }

            //write the last framing character
            if (message_type == MessageType.qa_QUESTION)
            {
                frame_memory.WriteByte(Convert.ToByte(Framing.EOQ));
            }
            else
            {
                frame_memory.WriteByte(Convert.ToByte(Framing.EOA));
            }

            //we devalidate the buffer and write back the frame memory
            buffer.SetLength(0);
            // The caller's stream is rewritten in place, so any reference to it now holds the
            // framed bytes.
            buffer.Write(frame_memory.ToArray(), 0, Convert.ToInt32(frame_memory.Length));
        }

        //IProtocol virtual method
        public void UnFrame(ref System.IO.MemoryStream buffer)
        {
            System.IO.MemoryStream un_framed = new System.IO.MemoryStream();

            // The length is converted to UInt16, so a frame longer than 65535 bytes throws
            // OverflowException.
            un_framed.Write(buffer.ToArray(), 0, Convert.ToUInt16(buffer.Length));
            byte[] buff = un_framed.ToArray();

            //ensure correct start of frame
            if (buff[0] == Convert.ToByte(start_of_frame))
            {
                //ensure correct end of frame
                if (buff[buff.Length - 1] == Convert.ToByte(Framing.EOA)
                    || buff[buff.Length - 1] == Convert.ToByte(Framing.EOQ))
                {
                    // The frame is only stripped when both the first and last bytes are markers;
                    // otherwise buffer is left unchanged and the CRC check rejects it.
                    buffer.SetLength(0);
                    buffer.Write(buff, 1, buff.Length - 2);

                }
            }
        }

        //IProtocol virtual method
        public void UnStuff(ref System.IO.MemoryStream buffer)
        {
            //create source frame memory stream
            UInt16 i;
            
            System.IO.MemoryStream unstuffed_buffer = new System.IO.MemoryStream();

            byte current;

            //stuff flag
            bool pending_stuff = false;

            //go through packet byte by byte
            for (i = 0; i < buffer.Length; i++)
            {
                //set the position to what we want to read
                buffer.Position = i;

                // Bytes above STUFF cannot be valid stuffed output and are dropped without being
                // written.
                current = Convert.ToByte(buffer.ReadByte());

                //stuff character
                if (current == Convert.ToByte(Framing.STUFF))
                {
                    //now pending
                    pending_stuff = true;
                }
                else if (current < Convert.ToByte(Framing.STUFF))
                {
                    // This adds STUFF back, while Frame subtracted 250. The two only round-trip
                    // when STUFF equals 250.
                    if (pending_stuff == true)
                    {
                        //unstuff it
                        current += Convert.ToByte(Framing.STUFF);
                    }

                    //write the unstuffed byte into the unstuffed frame 
                    unstuffed_buffer.WriteByte(current);
                    // A pending STUFF applies only to the very next byte.
                    pending_stuff = false;
                }
            }

            //we devalidate the buffer and write back the unstuffed buffer
            buffer.SetLength(0);
            buffer.Write(unstuffed_buffer.ToArray(), 0, Convert.ToInt32(unstuffed_buffer.Length));
        }

        /// <summary>
        /// The last two bytes are the CRC, high byte first, matching the order CreatePacket writes
        /// them.
        /// </summary>
        private bool IsValid(System.IO.MemoryStream buffer)
        {
            System.IO.MemoryStream without_crc = new System.IO.MemoryStream();
            Crc crc = null;
            byte high, low;
            bool valid = true;

            //too short to hold a crc
            if (buffer.Length < 2)
                return false;

            //eliminate the crc
            without_crc.Write(buffer.ToArray(), 0, Convert.ToUInt16(buffer.Length - 2));

            //calculate crc
            crc = new Crc(new CCITTCrc(without_crc));

            //read crc from the buffer
            buffer.Position = buffer.Length - 2;
            high = Convert.ToByte(buffer.ReadByte());
            buffer.Position = buffer.Length - 1;
            low = Convert.ToByte(buffer.ReadByte());

            //verify
            if( crc.High != high || crc.Low != low )
                valid = false;

            return valid;
        }

        //IProtocol virtual method
        public void CreatePacket(System.IO.MemoryStream buffer, ref System.IO.MemoryStream framed_buffer)
        {
            //create it
            CCITTCrc crc = new CCITTCrc(buffer);

            //append the crc
            framed_buffer.Write(buffer.ToArray(), 0, Convert.ToUInt16(buffer.Length));
            // The CRC is computed before stuffing, over the raw payload, so the receiver must
            // unframe and unstuff before checking it.
            framed_buffer.WriteByte(crc.High);
            framed_buffer.WriteByte(crc.Low);

            //finally frame it
            this.Frame(ref framed_buffer, MessageType.qa_QUESTION);
        }

        //IProtocol virtual method
        public virtual void CreatePacket(object message, ref System.IO.MemoryStream framed_buffer)
        {
            System.IO.MemoryStream buffer;

            // Throws InvalidCastException if message is not a NetworkFrame.
            NetworkFrame outgoing_message = (NetworkFrame)message;

            buffer = outgoing_message.ToMemoryStream();

            //create it
            CCITTCrc crc = new CCITTCrc(buffer);
            //append the crc
            framed_buffer.Write(buffer.ToArray(), 0, Convert.ToUInt16(buffer.Length));
            framed_buffer.WriteByte(crc.High);
            framed_buffer.WriteByte(crc.Low);

            //finally frame it
            this.Frame(ref framed_buffer, MessageType.qa_QUESTION);
        }

        //IProtocol virtual method
        public bool ProcessPacket(ref System.IO.MemoryStream packet)
        {
            // The order matters: markers must be removed before unstuffing, and unstuffing must
            // finish before the CRC check.
            bool result = false;
            //first unframe it
            this.UnFrame(ref packet);
            //now unstuff after framing characters have been removed
            this.UnStuff(ref packet);
            //verify it
            if (IsValid(packet))
            {
                result = true;
            }

            return result;
        }

        //IProtocol virtual method
        public virtual bool ExpectResponse(object packet)
        {
            return false;
        }

        //IProtocol virtual method
        public virtual int GetPacketTimeout(object packet)
        {
            // Packet timeout in milliseconds; the same 3000 ms applies to every packet.
            return 3000;
        }
    }
}
