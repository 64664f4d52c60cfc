using System;

namespace Advanced.FileProcessing.NCF
{
    /// <summary>
    /// One zone name record, filled by JavaScriptSerializer from a ZoneDetails record; property
    /// names must match the JSON keys.
    /// </summary>
    public class FileZone
    {
        public int Number { get; set; }
        public String Name { get; set; }
    }
}
