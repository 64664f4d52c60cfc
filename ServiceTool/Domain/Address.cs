namespace ServiceTool.Domain
{
    /// <summary>
    /// Represents the address of a panel.
    /// </summary>
    public class Address
    {
        public const int MINIMUM_ADDRESS = 1;
        public const int MAXIMUM_ADDRESS = 255;

        public Address()
        {

        }

        /// <summary>
        /// Returns the maximum value allowed.
        /// </summary>
        public static int GetMax()
        {
            return MAXIMUM_ADDRESS;
        }

        /// <summary>
        /// Returns the minimum value allowed.
        /// </summary>
        public static int GetMin()
        {
            return Address.MINIMUM_ADDRESS;
        }

        public static object GetInitialValue()
        {
            return 1;
        }
    } // class Address

} // namespace ServiceTool.Domain
