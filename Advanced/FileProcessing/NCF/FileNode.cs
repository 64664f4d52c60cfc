/*
 * One node from the SITE records; its NodeName names the .pcf file whose records later fill
 * Protocol, PanelZone, Sector and the Points list, which starts empty.
 */
using System;
using System.Collections.Generic;

namespace Advanced.FileProcessing.NCF
{
    public class FileNode
    {
        public String NodeName { get; set; }
        public Byte NodeId { get; set; }
        public Byte ProductCode { get; set; }
        public byte Protocol { get; set; }
        public byte Sector { get; set; }
        public ushort PanelZone { get; set; }
        public List<FilePoint> Points { get; set; }

        public FileNode()
        {
            Points = new List<FilePoint>();
        }
    }
}
