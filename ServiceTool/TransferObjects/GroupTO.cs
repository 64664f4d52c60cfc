/*
 * Holds one group of conditions within a filter: GroupId, FilterId, a GroupSequence position, an
 * OperandString, and its ConditionTO list.
 */
using System.Collections.Generic;

using ServiceTool.Domain;

namespace ServiceTool.TransferObjects
{
    [DomainObject(typeof(Group))]
    public class GroupTO
    {
        #region Fields

        private int group_id;
        private int filter_id;
        private int group_sequence;
        private OperandTO logical_operand = new OperandTO();
        private string operand_string;
        /// <summary>
        /// Created with the object and exposed without a setter, so Conditions is not null and
        /// callers add to this list instead of replacing it; XmlSerializer fills a get-only list
        /// like this by adding items to it.
        /// </summary>
        private List<ConditionTO> conditions = new List<ConditionTO>();

        #endregion Fields

        #region properties

        public int GroupId
        {
            get { return group_id; }
            set { group_id = value; }
        }

        public int FilterId
        {
            get { return filter_id; }
            set { filter_id = value; }
        }

        public int GroupSequence
        {
            get { return group_sequence; }
            set { group_sequence = value; }
        }

        public string OperandString
        {
            get { return operand_string; }
            set { operand_string = value; }
        }

        [System.Xml.Serialization.XmlArray("Conditions"), System.Xml.Serialization.XmlArrayItem("Condition", typeof(ConditionTO))]
        public List<ConditionTO> Conditions
        {
            get { return conditions; }
        }

        #endregion properties
    }
}
