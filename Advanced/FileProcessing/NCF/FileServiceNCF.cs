/*
 * Reads a packed project file into an NCFFile model through native routines in ncf.dll, which
 * unpack it into a temp folder and hand back each record as JSON. Open first reads the SITE record
 * file, whose SiteNode records build the node list. It then opens one .pcf file per node and
 * attaches panel, point and network-option records to that node through the shared currentNode
 * field. Zone records from either pass go to the file-wide zone list. The type and compression
 * arguments are not used, and saving is not supported.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace Advanced.FileProcessing.NCF
{
    public class FileServiceNCF : IFileService
    {
        /// <summary>
        /// Result under construction; set to null at the start of each Open and left null when the
        /// input is missing or any step throws.
        /// </summary>
        NCFFile ncfFile;
        /// <summary>
        /// Node that per-node records are written into; DeserialiseRecord reads it, so Open sets it
        /// before reading each node's .pcf file.
        /// </summary>
        FileNode currentNode;
        /// <summary>
        /// Base folder; the unpacked files go to its temp subfolder, joined with backslashes.
        /// </summary>
        string application_data_path;

        public FileServiceNCF(string application_data_path)
        {
            this.application_data_path = application_data_path;
        }

        #region Import from DataExport

        /// <summary>
        /// Called once per Open with the source path and the temp folder that the later record
        /// files are opened from.
        /// </summary>
        [DllImport("ncf.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public extern static void OpenProject([MarshalAs(UnmanagedType.LPStr)]string sourceFileName, [MarshalAs(UnmanagedType.LPStr)]string destinationPath);

        /// <summary>
        /// Sets fileHandle through the ref argument; Open treats only a positive value as a usable
        /// handle.
        /// </summary>
        [DllImport("ncf.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public extern static void OpenRecordFile(ref Int32 fileHandle, [MarshalAs(UnmanagedType.LPStr)]string fileName);

        [DllImport("ncf.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public extern static void CloseRecordFile(Int32 fileHandle);

        /// <summary>
        /// Open treats true as one record read, with recordId set and the buffer holding its JSON,
        /// and stops its loop at false.
        /// </summary>
        [DllImport("ncf.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public extern static Boolean GetJSONStringForNextRecord(Int32 fileHandle, ref Int32 recordId, ref StringBuilder buffer);
        #endregion

        /// <summary>
        /// Record kinds as numbered by the native reader; Open casts the raw recordId to this enum,
        /// and DeserialiseRecord acts on six of them.
        /// </summary>
        private enum NCFRecordId
        {
            PanelDetails = 0,       /* Panel Configuration */
            CardDetails = 1,        /* Input/Output card configuration */
            PointDetails = 2,       /* Device Configuration */
            ZoneDetails = 3,        /* Virtual Zone Names */
            ClockDetails = 4,       /* Clock item -WARNING. Do Not Move */
            SSM = 5,                /* SSM Settings record.... uses NCSPanelSSM */
            Passwords = 6,          /* Passswords structure.... */
            PanelTextDetails = 7,   /* Panel location name */
            RingingStyle = 8,       /* Channel ringing style */
            OutputRule = 9,			/* Hochiki output rule.... */
            FillerRecord = 10,			/* Filler used to offset net sector records .... */
            FileIdentifier = 11,	/* File identifier record */
            NetSectorRecord = 12,	/* Sector details within this file. (To be updated as files are transfered) */
            NetZoneStateRecord = 13,/* Zone state details within this file. */
            NetOptions = 14,		/* Network options for this panel. */
            Event = 15,				/* Sequences Of Events */
            Logic	= 16,			/* Logic Assignment */
            ClockGate = 17,			/* Clock Gates */
            SiteNode = 18,			/* Node on the site */
            AutoTests = 19,			/* Automated Tests */
            TemporalPattern = 20,	/* Temporal Signal Patterns */
            PanelDetails2 = 21,     /* Extra details (separated to maintain 4.6 compat) */
            DisableGroupText = 22,  /* Disabled Test Texts */
            HochikiTones = 23,		/* Hochiki sounder tones stored here */
            TCPIP1 = 24,			/* TCPIP server record */
            TCPIP2 = 25,
            TCPIP3 = 26,			/* tcp ip secondary repeater record */
            TCPIP4 = 27,
            VersionInfo = 28,       /* Release Info */
            LEDInfo = 29,           /* LED Info */
            PointDetails2 = 30,		/* Additional Point Parameters */
            PhoneBookEntry = 31,	/* Phone book entries for GSM message transmission */
        };

        /// <summary>
        /// Turns one JSON record into model data; kinds without a case are skipped.
        /// JavaScriptSerializer matches JSON keys to property names, so a missing key leaves that
        /// property at its default, such as 0.
        /// </summary>
        private void DeserialiseRecord(NCFRecordId recordId, string buffer)
        {
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();

            FilePanelDetail filePanelDetail;
            FilePanelDetail filePanelDetail2;            
            FilePoint filePoint;
            FileZone fileZone;
            FileNode fileNode;
            FileNetworkOptions fileNetworkOptions;

            switch (recordId)
            {
                // Only Protocol is kept from the main panel record; both panel record kinds share
                // the FilePanelDetail class.
                case NCFRecordId.PanelDetails:
                    filePanelDetail = serializer.Deserialize<FilePanelDetail>(buffer.ToString());
                    currentNode.Protocol = filePanelDetail.Protocol;
                    break;
                case NCFRecordId.PanelDetails2:
                    filePanelDetail2 = serializer.Deserialize<FilePanelDetail>(buffer.ToString());
                    currentNode.PanelZone = filePanelDetail2.PanelZone;
                    break;
                // Each point record adds one entry, so a .pcf file with 3 point records gives its
                // node 3 points.
                case NCFRecordId.PointDetails:
                    filePoint = serializer.Deserialize<FilePoint>(buffer.ToString());
                    currentNode.Points.Add(filePoint);
                    break;
                // Zones belong to the whole file, not to currentNode.
                case NCFRecordId.ZoneDetails:
                    fileZone = serializer.Deserialize<FileZone>(buffer.ToString());
                    ncfFile.Zones.Add(fileZone);
                    break;
                // Node records come from the SITE file and decide which .pcf files Open reads
                // next.
                case NCFRecordId.SiteNode:
                    fileNode = serializer.Deserialize<FileNode>(buffer.ToString());
                    ncfFile.Nodes.Add(fileNode);
                    break;
                // Only the sector number is taken from the network options.
                case NCFRecordId.NetOptions:
                    fileNetworkOptions = serializer.Deserialize<FileNetworkOptions>(buffer.ToString());
                    currentNode.Sector = fileNetworkOptions.Sector;
                    break;
            }
        }


        /// <summary>
        /// Returns an NCFFile, or null when the file does not exist or any step throws; a partly
        /// read result is never returned.
        /// </summary>
        public Object Open(string filename, Type type, FileCompression compression)
        {
            int fileHandle = -1;
            bool result;
            int recordId = -1;
            ncfFile = null;

            if (File.Exists(filename))
            {
                try
                {
                    string s;
                    // Buffer handed to the native reader for each record's JSON, with a starting
                    // capacity of 400.
                    StringBuilder jsonString = new StringBuilder(400);
                    // We need the temp directory to uncompress the files
                    Directory.CreateDirectory(application_data_path + "\\temp");
                    ncfFile = new NCFFile();
                    // De-Compress File
                    OpenProject(filename, application_data_path + "\\temp");

                    // Site Record
                    OpenRecordFile(ref fileHandle,
                        application_data_path + "\\temp\\SITE");
                    // Records are read only from a positive handle; otherwise the SITE pass adds
                    // no nodes and the per-node loop below does nothing.
                    if (fileHandle > 0)
                    {
                        result = GetJSONStringForNextRecord(fileHandle, ref recordId, ref jsonString);
                        while (result)
                        {
                            DeserialiseRecord((NCFRecordId)recordId, jsonString.ToString());
                            jsonString = new StringBuilder(400);
                            result = GetJSONStringForNextRecord(fileHandle, ref recordId, ref jsonString);
                        }
                    }
                    CloseRecordFile(fileHandle);
                    // Reset so that a later open which does not set the handle leaves -1, which
                    // the positive-handle checks skip.
                    fileHandle = -1;
                    foreach (FileNode node in ncfFile.Nodes)
                    {
                        // Each node's records live in a file named after it, so a node named N1 is
                        // read from temp\N1.pcf.
                        s = node.NodeName + ".pcf";
                        OpenRecordFile(ref fileHandle, application_data_path + "\\temp\\" + s);
                        if (fileHandle > 0)
                        {
                            jsonString = new StringBuilder(400);
                            // Set before reading so panel, point and network-option records from
                            // this file land on this node.
                            currentNode = node;
                            result = GetJSONStringForNextRecord(fileHandle,
                                ref recordId,
                                ref jsonString);
                            while (result)
                            {
                                DeserialiseRecord((NCFRecordId)recordId, jsonString.ToString());
                                jsonString = new StringBuilder(400);
                                result = GetJSONStringForNextRecord(fileHandle, 
                                    ref recordId, 
                                    ref jsonString);
                            }                                                        
                        }
                        CloseRecordFile(fileHandle);
                        fileHandle = -1;
                    }
                }
                catch
                {
                    // Any exception raised while reading closes a still-open handle and discards
                    // the partial result.
                    if (fileHandle > 0)
                        CloseRecordFile(fileHandle);
                    ncfFile = null;
                }
            }
            

            return ncfFile;
        }

        public void Save(string filename, Type type, FileCompression compression, Object obj)
        {
            // This service only reads; every Save call throws.
            throw new System.NotSupportedException();
        }
    }
}
