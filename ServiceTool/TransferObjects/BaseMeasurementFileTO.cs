/*
 * XML root for a base measurement file: a version plus a list of base measurement types, written
 * as BaseMeasurements/BaseMeasurement elements.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ServiceTool.TransferObjects
{
    [Serializable()]
    [XmlRoot("BaseMeasurementFile")]
    public class BaseMeasurementFileTO
    {
        #region Fields

        /// <summary>
        /// No constructor creates this list, so BaseMeasurementTypes reads null until a list is
        /// assigned; Version is null too until set.
        /// </summary>
        private List<BaseMeasurementTypeTO> base_measurement_types;
        private VersionTO version;

        #endregion Fields

        #region Properties
        public VersionTO Version
        {
            get { return version; }
            set { version = value; }
        }

        [XmlArray("BaseMeasurements"), XmlArrayItem("BaseMeasurement", typeof(BaseMeasurementTypeTO))]
        public List<BaseMeasurementTypeTO> BaseMeasurementTypes
        {
            get { return base_measurement_types; }
            set { base_measurement_types = value; }
        }

        #endregion Properties
    }
}
