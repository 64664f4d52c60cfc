/*
 * Holds one group row of the dbo.Groups table, linked to its filter by FilterId and ordered by
 * GroupSequence. It also holds the Condition list it owns and a logical Operand kept outside the
 * mapped columns.
 */
using ServiceTool.DataAccess;
using System.Collections.Generic;
using System.Data;

namespace ServiceTool.Domain
{
    [DBTable("Groups", "dbo")]
    public class Group
    {
        private int group_id;
        private int filter_id;
        private int group_sequence;
        private string operand_string;

        /// <summary>
        /// Created once per group and never reassigned, so references taken from LogicalOperand
        /// stay tied to this group.
        /// </summary>
        private Operand logical_operand = new Operand();
        private List<Condition> conditions = new List<Condition>();

        public Group() { }

        [DBColumn("GroupId", SqlDbType.Int, true, true, false)]
        public int GroupId
        {
            get
            {
                return this.group_id;
            }
            set
            {
                this.group_id = value;
            }
        }


        [DBColumn("FilterId", SqlDbType.Int, true)]
        public int FilterId
        {
            get
            {
                return this.filter_id;
            }
            set
            {
                this.filter_id = value;
            }
        }

        [DBColumn("GroupSequence", SqlDbType.Int, true)]
        public int GroupSequence
        {
            get
            {
                return group_sequence;
            }
            set
            {
                group_sequence = value;
            }
        }

        [DBColumn("OperandString", SqlDbType.NText, true)]
        public string OperandString
        {
            get
            {
                return this.operand_string;
            }
            set
            {
                this.operand_string = value;
            }
        }

        public Operand LogicalOperand
        {
            get
            {
                return this.logical_operand;
            }
            // Assignment does not replace the held Operand. It passes the value to
            // logical_operand.Copy, so the same object stays in place.
            set
            {
                SetLogicalOperand(value);
            }
        }

        private void SetLogicalOperand(Operand operand)
        {
            this.logical_operand.Copy(operand);
        }

        /// <summary>
        /// The list is get-only but mutable, so callers add and remove conditions on the returned
        /// list directly.
        /// </summary>
        public List<Condition> Conditions
        {
            get
            {
                return this.conditions;
            }
        }


    } // Group class
}
