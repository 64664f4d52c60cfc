/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace ServiceTool.TransferObjects
{
    public class DetectorNumberTO
    {

        public DetectorNumberTO()
        {
        }
    }
}
