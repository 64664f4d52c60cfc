/*
 * Shape of both panel detail records; the reader keeps only Protocol and PanelZone.
 */
namespace Advanced.FileProcessing.NCF
{
    public class FilePanelDetail
    {
        public byte NetworkId { get; set; }
        public byte PanelType { get; set; }
        public byte NumberOfLoops { get; set; }
        public byte Protocol { get; set; }
        public ushort PanelZone { get; set; }
    }
}
