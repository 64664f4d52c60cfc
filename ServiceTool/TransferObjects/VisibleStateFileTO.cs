/*
 * Root object for an XML file of visible states: XmlSerializer maps a VisibleStateFile element
 * holding a version and a VisibleStates wrapper with one VisibleState element per item. Both
 * members stay null until they are set or read from a file.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ServiceTool.TransferObjects
{
    [Serializable]
    [XmlRoot("VisibleStateFile")]
    public class VisibleStateFileTO
    {
        private List<VisibleStateTO> visible_states;
        private VersionTO version;

        /// <summary>
        /// Has no XML attribute, so XmlSerializer writes it as a Version element with Name, Major
        /// and Minor children taken from the public properties.
        /// </summary>
        public VersionTO Version
        {
            get
            {
                return version;
            }

            set
            {
                version = value;
            }
        }

        [XmlArray("VisibleStates")]
        [XmlArrayItem("VisibleState", typeof(VisibleStateTO))]
        public List<VisibleStateTO> VisibleStates
        {
            get
            {
                return visible_states;
            }

            set
            {
                visible_states = value;
            }
        }
    }
}
