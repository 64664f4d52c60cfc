/*
 * Holds one base measurement row for a site, with each property tied by DBColumn to a column of
 * the dbo.BaseMeasurements table declared by DBTable. It stores values only and has no logic of
 * its own.
 */
using System;
using ServiceTool.DataAccess;
using System.Data;

namespace ServiceTool.Domain
{
    [DBTable("BaseMeasurements", "dbo")]
    public class BaseMeasurementType
    {
        private int base_measurement_id;
        private int site_id;
        private string type;
        private int value;
        private string text;
        private bool expanded;

        /// <summary>
        /// A new instance reads as unset: Value is -1, Type and Text are null, Expanded is false,
        /// and both ids keep their default of 0.
        /// </summary>
        public BaseMeasurementType()
        {
            this.text = null;
            this.value = -1;
            this.type = null;
            this.expanded = false;
        } // BaseMeasurementType

        /// <summary>
        /// Uses the five-argument DBColumn form, as the integer id columns ConditionId, FilterId
        /// and GroupId do.
        /// </summary>
        [DBColumn("BaseMeasurementId", SqlDbType.Int, true, true, false)]
        public int BaseMeasurementId
        {
            get
            {
                return this.base_measurement_id;
            }
            set
            {
                this.base_measurement_id = value;
            }
        }


        [DBColumn("SiteId", SqlDbType.Int, true)]
        public int SiteId
        {
            get
            {
                return this.site_id;
            }
            set
            {
                this.site_id = value;
            }
        }

        /// <summary>
        /// The Type property maps to the column named Name, so the property name and the column
        /// name differ here.
        /// </summary>
        [DBColumn("Name", SqlDbType.NText, true)]
        public string Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        [DBColumn("Value", SqlDbType.Int, true)]
        public int Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }

        [DBColumn("Text", SqlDbType.NText, true)]
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

        [DBColumn("Expanded", SqlDbType.Bit, true)]
        public bool Expanded
        {
            get
            {
                return this.expanded;
            }
            set
            {
                this.expanded = value;
            }
        }
    } // class BaseMeasurementType
}
