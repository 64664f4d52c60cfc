/*
 * Describes one point for export: Node, Loop, Address and SubAddress numbers, Description, Status,
 * Type and value strings, and an Enabled flag. ExportZoneTO collects these under Points, where
 * XmlSerializer writes each as a Point element.
 */
using System;

namespace ServiceTool.TransferObjects
{
    [Serializable()]
    public class ExportPointTO
    {
        #region fields

        private int node;
        private int loop;
        private int address;
        private int sub_address;
        private string description;
        private string status;
        private string type;
        /// <summary>
        /// Backs the ValueString property, so the value is serialized under that name rather than
        /// device_value.
        /// </summary>
        private string device_value;

        /// <summary>
        /// Defaults to false, so a point reads as not enabled unless a caller sets Enabled.
        /// </summary>
        private bool enabled;

        #endregion fields

        #region properties

        /// <summary>
        /// No constructor is declared; all four int location fields start at 0.
        /// </summary>
        public int Node
        {
            get { return node; }
            set { node = value; }
        }

        public int Loop
        {
            get { return loop; }
            set { loop = value; }
        }

        public int Address
        {
            get { return address; }
            set { address = value; }
        }

        public int SubAddress
        {
            get { return sub_address; }
            set { sub_address = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public string ValueString
        {
            get { return device_value; }
            set { device_value = value; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }


        #endregion properties
    }
}
