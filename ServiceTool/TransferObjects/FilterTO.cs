/*
 * Holds a saved filter: FilterId, Title, Description, a Query string and Filename, plus its Groups
 * and Operands. Groups carry the ConditionTO entries, so a filter serializes as Filter with
 * Groups/Group, each holding Conditions/Condition, alongside Operands/Operand.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using ServiceTool.Domain;
using ServiceTool.DataAccess;

namespace ServiceTool.TransferObjects
{
    [Serializable()]
    [DomainObject (typeof(Filter))]
    public class FilterTO
    {
        #region Fields

        private int filter_id;
        private string title;
        private string description;
        private string query;
        private string filename;
        /// <summary>
        /// Both lists are created with the object, so Groups and Operands are empty rather than
        /// null until a setter replaces them.
        /// </summary>
        private List<GroupTO> groups = new List<GroupTO>();
        private List<OperandTO> operands = new List<OperandTO>();

        #endregion Fields

        #region Properties

        public int FilterId
        {
            get { return filter_id; }
            set { filter_id = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Query is a free string; nothing here builds it from Groups or keeps the two in step.
        /// </summary>
        public string Query
        {
            get { return query; }
            set { query = value; }
        }

        public string Filename
        {
            get { return filename; }
            set { filename = value; }
        }

        [XmlArray("Groups"), XmlArrayItem("Group", typeof(GroupTO))]
        public List<GroupTO> Groups
        {
            get { return groups; }
            set { groups = value; }
        }

        [XmlArray("Operands"), XmlArrayItem("Operand", typeof(OperandTO))]
        public List<OperandTO> Operands
        {
            get { return operands; }
            set { operands = value; }
        }

        #endregion Properties

    }
}
