/*
 * One point record parsed from JSON and appended to its node's Points list. JavaScriptSerializer
 * fills properties by name, so each property name must match a key in the record's JSON; keys
 * absent from the record leave the default, such as 0, false or null. The reader sets none of
 * these values itself.
 */
using System;

namespace Advanced.FileProcessing.NCF
{
    public class FilePoint
    {
        public Byte NodeId { get; set; }
        public Byte SectorId { get; set; }
        public Byte Loop { get; set; }
        public Byte Address { get; set; }
        public Byte SubAddress { get; set; }
        public Byte DetectorNumber { get; set; }
        public String LocationText { get; set; }
        public ushort Zone { get; set; }
        public byte InputDevice { get; set; }
        public byte OutputDevice { get; set; }
        public byte AnalogDevice { get; set; }
        public byte Action { get; set; }
        public byte Measurement { get; set; }
        public byte State { get; set; }
        public bool Enabled { get; set; }
        public Int32 BaseMeasurement { get; set; }
        public byte InputLatched { get; set; }
        public byte InputAction { get; set; }
        public byte AllowDelays { get; set; }
        public byte AllowVariableThreshold { get; set; }
        public byte InputTrigger { get; set; }
        public byte SensitivityMode { get; set; }
        public byte Device { get; set; }
    }
}
