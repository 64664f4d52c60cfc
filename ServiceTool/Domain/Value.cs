/*
 * An empty class with only a parameterless constructor and no state.
 */
namespace ServiceTool.Domain
{
    public class Value
    {
        public Value()
        {
        }
    }
}
