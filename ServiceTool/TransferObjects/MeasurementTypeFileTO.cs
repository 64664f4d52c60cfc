/*
 * XML root, element MeasurementFile, holding a version and a list of MeasurementTypeTO written as
 * Measurements/Measurement; same shape as the base measurement file.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ServiceTool.TransferObjects
{
    [Serializable()]
    [XmlRoot("MeasurementFile")]
    public class MeasurementTypeFileTO
    {
        #region Fields

        /// <summary>
        /// No constructor creates this list, so MeasurementTypes and Version are both null until
        /// assigned.
        /// </summary>
        private List<MeasurementTypeTO> measurement_types;
        private VersionTO version;

        #endregion Fields

        #region Properties
        public VersionTO Version
        {
            get { return version; }
            set { version = value; }
        }

        [XmlArray("Measurements"), XmlArrayItem("Measurement", typeof(MeasurementTypeTO))]
        public List<MeasurementTypeTO> MeasurementTypes
        {
            get { return measurement_types; }
            set { measurement_types = value; }
        }

        #endregion Properties
    }
}
