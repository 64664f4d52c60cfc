/*
 * Holds one measurement type as plain values: a Type string, a numeric Value, display Text and an
 * int Base.
 */
using System;

namespace ServiceTool.TransferObjects
{
    public class MeasurementTypeTO
    {
        #region fields

        private string type;
        private int value;
        private string text;
        /// <summary>
        /// Exposed as Base; it is a plain int and nothing here links it to a BaseMeasurementTypeTO.
        /// </summary>
        private int base_measurement;

        #endregion fields

        #region properties

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public int Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public int Base
        {
            get { return base_measurement; }
            set { base_measurement = value; }
        }

        #endregion properties
    }
}
