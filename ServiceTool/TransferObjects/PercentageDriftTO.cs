/*
 * An empty class holding only a parameterless constructor.
 */
namespace ServiceTool.TransferObjects
{
    public class PercentageDriftTO
    {

        public PercentageDriftTO()
        {
        }
    }
}
