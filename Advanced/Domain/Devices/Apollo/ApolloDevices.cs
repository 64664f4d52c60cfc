/*
 * Declares a device class with an empty constructor and no members.
 */
namespace Advanced.Domain.Devices.Apollo
{
    public class ApolloDevices
    {
        public ApolloDevices()
        {
        }
    }
}
