/*
 * Holds the sector number parsed from a network-options JSON record.
 */
using System.Web.Script.Serialization;

namespace Advanced.FileProcessing.NCF
{
    public class FileNetworkOptions
    {
        public byte Sector { get; set; }
    }
}
