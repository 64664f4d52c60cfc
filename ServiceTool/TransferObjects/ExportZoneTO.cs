/*
 * One exported zone: a Number, a Text label and the list of ExportPointTO points, written as
 * Points/Point elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ServiceTool.TransferObjects
{
    [Serializable()]
    public class ExportZoneTO
    {
        #region fields

        private int number;
        private string text;
        /// <summary>
        /// Created empty at construction; ExportZoneTO(List) swaps in the caller's list itself, and
        /// passing null leaves Points null.
        /// </summary>
        private List<ExportPointTO> points = new List<ExportPointTO>();

        #endregion fields

        #region properties

        public int Number
        {
            get { return number; }
            set { number = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        [XmlArray("Points"), XmlArrayItem("Point", typeof(ExportPointTO))]
        public List<ExportPointTO> Points
        {
            get { return points; }
            set { points = value; }
        }

        #endregion properties

        #region constructors

        /// <summary>
        /// XmlSerializer requires this public parameterless constructor to create zones while
        /// reading.
        /// </summary>
        public ExportZoneTO()
        {
        }

        public ExportZoneTO(List<ExportPointTO> points)
        {
            this.points = points;
        }

        #endregion constructors
    }
}
