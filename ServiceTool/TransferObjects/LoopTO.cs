/*
 * An empty class containing just a parameterless constructor.
 */
namespace ServiceTool.TransferObjects
{
    public class LoopTO
    {

        public LoopTO()
        {
        }
    }
}
