/*
 * Stores bytes in a fixed-size ring array, where head marks the slot for the next write and tail
 * marks the oldest stored byte. Both are CircularIndex objects that wrap to zero at the capacity.
 * Add writes a whole message at head and Remove advances tail. Copy and Find read from tail toward
 * head through separate index objects, so neither pointer moves. Head equal to tail means empty,
 * so at most capacity minus one bytes can be held.
 */
using System;
using System.IO;

namespace Advanced.Buffer
{
	public class CircularBuffer
    {
        private byte[] buffer;
        private CircularIndex head;
        private CircularIndex tail;
        /// <summary>
        /// Capacity given to the constructor; it is also the wrap point of every index this class
        /// creates.
        /// </summary>
        private ushort length;

        public ushort Length
        {
            get { return length; }
        }

        public CircularIndex Head
        {
            get { return head; }
        }

        public CircularIndex Tail
        {
            get { return tail; }
        }

        public byte[] Buffer
        {
            get { return buffer; }
        }

		public CircularBuffer (ushort length)
        {
            buffer = new byte[length];
            head = new CircularIndex(length);
            tail = new CircularIndex(length);
            this.length = length;
        }

        /// <summary>
        /// Either the whole message is stored and true is returned, or head is put back and false
        /// is returned; a message longer than the capacity is rejected before any copying. Example:
        /// capacity 8, both indices at 0, an 8-byte message: the eighth write wraps head to 0,
        /// which meets tail, so the write fails and only 7-byte messages fit. An empty stream
        /// returns false because the loop never runs.
        /// </summary>
        public bool Add(MemoryStream data)
        {
            ushort i;
            byte[] message = data.ToArray();
            bool done = false;
            bool result = false;

            // Kept so that a write that fills the buffer can be undone.
            ushort original_head = head.Value;

			if(message.Length <= length)
            {
        	    for (i = 0; (i < message.Length) && !done; i++)
        	    {
                    buffer[head.Value] = message[i];
                    head++;
                    // Check buffer is full
                    if (head == tail)
                    {
                        done = true;
                        result = false;
                        // Bytes already copied stay in the array but fall outside the tail-to-head
                        // range, so readers never see them.
                        head.Value  = original_head;
                    }
                    // Check we've written all the data.
                    else if (i == data.Length-1)
                    {
                        done = true;
                        result = true;
                    }
				}
        	}

			return result;
        }

        /// <summary>
        /// Discards up to length bytes by moving tail forward, and stops moving once tail reaches
        /// head. A count larger than what is stored empties the buffer and still returns true; only
        /// a count above the capacity returns false.
        /// </summary>
        public bool Remove(ushort length)
        {
			ushort i;
         	bool result = false;
            if(length <= this.length)
            {
        	    for (i = 0; (i < length); i++)
        	    {
            	    if (tail != head)
            	    {
                	    tail++;
            	    }
				}
                result = true;
            }
    
			return result;
        }

        /// <summary>
        /// True when index is in the stored range but is not the tail slot itself. Example with
        /// capacity 8, tail 6 and head 2: only 7, 0 and 1 qualify. An empty buffer (head equals
        /// tail) gives false.
        /// </summary>
        private bool IsValidIndex(CircularIndex index)
        {
            bool result = false;
            if(tail > head)
            {
                if((index > tail) && (index < index.Maximum))
                {
                    result = true;
                }
                else if(index < head)
                {
                    result = true;
                }
            }
            else if((head > tail) && (index > tail) && (index < head))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Appends the bytes from tail through end, end included, to data without consuming them,
        /// and returns false with nothing written when end fails IsValidIndex.
        /// </summary>
        public bool Copy(ref MemoryStream data, ushort end)
        {
            bool result = false;
            CircularIndex index = new CircularIndex(length);
            CircularIndex end_index = new CircularIndex(length);
            index.Value = tail.Value;
            // The setter ignores an end at or above the capacity, which leaves end_index at 0.
            end_index.Value = end;

            if(IsValidIndex(end_index))
            {
                while(index != end_index)
                {
                    data.WriteByte(buffer[index.Value]);
                    index++;
                }
                // The loop exits on end without writing it, so this write makes the range
                // inclusive. With tail 3 and end 5, bytes 3, 4 and 5 are written.
                data.WriteByte(buffer[index.Value]);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns the array position of the first matching byte between tail and head, not its
        /// offset from tail, or -1 when the buffer is empty or holds no match.
        /// </summary>
        public int Find(byte value)
        {
            bool found = false;
            int index = -1;
            CircularIndex i = new CircularIndex(this.Length);
            i.Value = tail.Value;

            while((i != head) && !found)
            {
                if(buffer[i.Value] == value)
                {
                    found = true;
                    index = i.Value;
                }
                else
                {
                    i++;
                }
            }

            return index;
        }

        /// <summary>
        /// Like IsValidIndex, but the tail slot counts as stored.
        /// </summary>
        private bool InBuffer(CircularIndex index)
        {
            bool result = false;
            if(head > tail)
            {
                if((index >= tail) && (index < head))
                {
                    result = true;
                }
            }
            else if(head < tail)
            {
                // index converts implicitly to ushort when compared with the plain numbers length
                // and 0.
                if((index >= tail) && (index < length) || 
                   (index >= 0) && (index < head))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Same search as Find(byte), but it starts at start_index and returns -1 at once when that
        /// position is not in the stored range.
        /// </summary>
        public int Find(byte value, ushort start_index)
        {
            bool found = false;
            int index = -1;
            CircularIndex i = new CircularIndex(this.Length);
            i.Value = start_index;

            if(InBuffer(i))
            {
                while((i != head) && !found)
                {
                    if(buffer[i.Value] == value)
                    {
                        found = true;
                        index = i.Value;
                    }
                    else
                    {
                        i++;
                    }
                }
            }
            return index;
        }
	}
}
