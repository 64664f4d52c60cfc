/*
 * Holds one base measurement type as plain settable values: a Type string, a SiteId, a numeric
 * Value, display Text and an Expanded flag; no member does more than get and set its field.
 */
using System;

namespace ServiceTool.TransferObjects
{
    public class BaseMeasurementTypeTO
    {
        #region fields

        private string type;
        private int site_id;
        private int value;
        private string text;
        private bool expanded;

        #endregion fields

        #region properties

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public int SiteId
        {
            get { return site_id; }
            set { site_id = value; }
        }

        public int Value
        {
            get { return value; }
            // this.value is needed because the setter's implicit parameter is also named value.
            set { this.value = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; }
        }

        #endregion properties
    }
}
