/*
 * XML root, element MyPoints, wrapping a list of PointTO as Points/Point elements.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ServiceTool.TransferObjects
{
    [Serializable()]
    [XmlRoot("MyPoints")]
    public class PointsTO
    {
        #region Fields
        /// <summary>
        /// Not created by default; Points stays null until a list is assigned.
        /// </summary>
        private List<PointTO> points;
        #endregion Fields

        #region Properties
        [XmlArray("Points"), XmlArrayItem("Point", typeof(PointTO))]
        public List<PointTO> Points
        {
            get { return points; }
            set { points = value; }
        }
        #endregion Properties
    }
}
