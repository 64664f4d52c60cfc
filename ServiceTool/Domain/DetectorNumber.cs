using Advanced.Message;

namespace ServiceTool.Domain
{
    /// <summary>
    /// Represents the class of Detector number.
    /// </summary>
    public class DetectorNumber
    {
        public const int MINIMUM = 1;
        public const int MAXIMUM = 32;

        /// <summary>
        /// Returns the maximum value allowed.
        /// </summary>
        public static int GetMax()
        {
            return MAXIMUM;
        }

        /// <summary>
        /// Returns the minimum value allowed.
        /// </summary>
        public static int GetMin()
        {
            return DetectorNumber.MINIMUM;
        }
    }
} // namespace ServiceTool.Domain
