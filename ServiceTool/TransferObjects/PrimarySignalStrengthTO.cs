/*
 * An empty class whose sole member is a parameterless constructor.
 */
namespace ServiceTool.TransferObjects
{
    public class PrimarySignalStrengthTO
    {

        public PrimarySignalStrengthTO()
        {
        }
    }
}
