/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace ServiceTool.TransferObjects
{
    public class AddressTO
    {
        public AddressTO()
        {
        }
    }
}
