/*
 * A ushort position that wraps to zero on reaching a fixed maximum, used for head, tail and scan
 * positions. The comparison operators look only at the raw values and never at distance from tail,
 * so callers handle wrapping themselves. Instances are mutable, and both ++ and the setter change
 * the object in place.
 */
using System;

namespace Advanced.Buffer
{
	public class CircularIndex
    {
        /// <summary>
        /// Exclusive upper bound for value, fixed by the constructor.
        /// </summary>
        private ushort maximum;

        private ushort value;
        public ushort Value
        {
		    get { return value;}
		    // A value at or above maximum is ignored, and the previous value is kept.
		    set { SetValue(value); }
		}

        public ushort Maximum
        {
            get { return maximum; }
        }

        /// <summary>
        /// Lets an index serve directly as an array subscript or be compared with numbers.
        /// </summary>
        public static implicit operator ushort (CircularIndex index)
        {
            return index.Value;
        }

        /// <summary>
        /// Changes the operand and returns the same object, so prefix and postfix forms both
        /// advance the shared instance. Example: with maximum 8, a value of 7 becomes 0.
        /// </summary>
        public static CircularIndex operator ++ (CircularIndex index1)
        {
            index1.value++;
            if(index1.value >= index1.maximum)
            {
                index1.value = 0;
            }
            return index1;
        }

		/// <summary>
		/// Two indices with different maximums but the same value compare equal.
		/// </summary>
		public static bool operator == (CircularIndex index1, CircularIndex index2)
        {
            if(Object.ReferenceEquals(index1, index2))
            {
                return true;
            }

            if(((object)index1 == null) || ((object)index2 == null))
            {
                return false;
            }

            return index1.value == index2.value;
        }

		public static bool operator != (CircularIndex index1, CircularIndex index2)
        {
            if(Object.ReferenceEquals(index1, index2))
            {
                return false;
            }

            if(((object)index1 == null) || ((object)index2 == null))
            {
                return false;
            }

            return index1.value != index2.value;
        }

		/// <summary>
		/// Compares raw positions, so after a wrap a later logical position can compare as smaller.
		/// </summary>
		public static bool operator > (CircularIndex index1, CircularIndex index2)
        {
            if(Object.ReferenceEquals(index1, index2))
            {
                return false;
            }

            if(((object)index1 == null) || ((object)index2 == null))
            {
                return false;
            }

            return index1.value > index2.value;
        }

		public static bool operator < (CircularIndex index1, CircularIndex index2)
        {
            if(Object.ReferenceEquals(index1, index2))
            {
                return false;
            }

            if(((object)index1 == null) || ((object)index2 == null))
            {
                return false;
            }

            return index1.value < index2.value;
        }

		public static bool operator >= (CircularIndex index1, CircularIndex index2)
        {
            if(Object.ReferenceEquals(index1, index2))
            {
                return false;
            }

            if(((object)index1 == null) || ((object)index2 == null))
            {
                return false;
            }

            return index1.value >= index2.value;
        }

		public static bool operator <= (CircularIndex index1, CircularIndex index2)
        {
            if(Object.ReferenceEquals(index1, index2))
            {
                return false;
            }

            if(((object)index1 == null) || ((object)index2 == null))
            {
                return false;
            }

            return index1.value <= index2.value;
        }


        /// <summary>
        /// Matches == by comparing values only, without maximum.
        /// </summary>
        public override bool Equals (object obj)
        {
            if (obj == null)
            {
                return false;
            }

            CircularIndex index = obj as CircularIndex;
            if ((object)index == null)
            {
                return false;
            }
    
            return value == index.value;
        }


        /// <summary>
        /// Gives the same hash for every instance; value is mutable, so a hash built from it could
        /// change while the object is stored in a hash table.
        /// </summary>
        public override int GetHashCode ()
        {
            return 0;
        }

        private void SetValue(ushort value)
        {
            if(value < maximum)
            {
                this.value = value;
            }
        }

		/// <summary>
		/// value starts at 0; with a maximum of 0 the setter accepts nothing, and ++ always resets
		/// to 0.
		/// </summary>
		public CircularIndex (ushort maximum)
        {
            this.maximum = maximum;
        }
	}
}
