/*
 * Provides a byte counter that runs from 0 up to a chosen maximum and then wraps back to 0. The ++
 * operator changes the instance in place, so every reference to the same object sees the advance.
 */
namespace Advanced.Data
{
    #region SequenceNumber
    public class SequenceNumber
    {
        #region Variables
        private byte number;
        private byte maximum;
        #endregion

        #region Properties
        public byte Value
        {
            get
            {
                return number;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Skapar ett sequence number som sträcker sig från 0-maximum
        /// </summary>
        /// <param name="maximum">Maximalt värde</param>
        public SequenceNumber(byte maximum)
        {
            this.maximum = maximum;
            Reset();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// With maximum 3 the values run 0, 1, 2, 3, 0. With maximum 255 the byte itself wraps to
        /// 0, because byte arithmetic is unchecked by default. The same object is returned, so even
        /// a postfix expression yields the already-advanced counter.
        /// </summary>
        public static SequenceNumber operator ++(SequenceNumber sequenceNumber)
        {
            sequenceNumber.number++;
            if(sequenceNumber.number > sequenceNumber.maximum)
            {
                sequenceNumber.Reset();
            }
            
            return sequenceNumber;
        }

        /// <summary>
        /// Nollställer talet
        /// </summary>
        public void Reset()
        {
            number = 0;
        }
        #endregion
    }
    #endregion
}
