/*
 * Gives the valid sub-address range, 0 to 15, through static getters; GetInitialValue returns the
 * minimum boxed as an object.
 */
namespace ServiceTool.Domain
{
    public class SubAddress
    {
        public const int MINIMUM_SUB_ADDRESS = 0;
        public const int MAXIMUM_SUB_ADDRESS = 15;

        public static int GetMax()
        {
            return MAXIMUM_SUB_ADDRESS;
        }
        public static int GetMin()
        {
            return MINIMUM_SUB_ADDRESS;
        }
        public static object GetInitialValue()
        {
            return MINIMUM_SUB_ADDRESS;
        }
    }
}
