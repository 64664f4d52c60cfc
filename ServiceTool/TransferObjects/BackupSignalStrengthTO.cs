/*
 * An empty class with nothing but a parameterless constructor.
 */
namespace ServiceTool.TransferObjects
{
    public class BackupSignalStrengthTO
    {

        public BackupSignalStrengthTO()
        {
        }
    }
}
