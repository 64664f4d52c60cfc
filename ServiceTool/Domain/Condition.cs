/*
 * Holds one condition row of the dbo.Conditions table: the column it refers to, an operand as
 * text, and a value stored in several typed fields, one per kind of value. GroupId ties the
 * condition to a Group, and ConditionSequence orders it within that group. Besides the mapped
 * columns it carries an Operand object that has no DBColumn tag.
 */
using System;
using ServiceTool.DataAccess;
using System.Data;

namespace ServiceTool.Domain
{
    [DBTable("Conditions", "dbo")]
    public class Condition
    {
        private int condition_id;
        private int group_id;
        private int condition_sequence;
        private string column_name;
        private string operand_string;
        /// <summary>
        /// The typed value fields sit side by side, and nothing here marks which one holds the live
        /// value. The others keep their defaults of false, 0, null, 0m and DateTime.MinValue.
        /// </summary>
        private bool value_bool;
        private int value_index;
        private string value_string;
        private int value_integer;
        private decimal value_float;
        private DateTime value_date_time;

        /// <summary>
        /// Every new Condition gets its own Operand, so Operand returns null only if null is
        /// assigned through the setter.
        /// </summary>
        private Operand operand = new Operand();

        public Condition() { }

        [DBColumn("ConditionId", SqlDbType.Int, true, true, false)]
        public int ConditionId
        {
            get
            {
                return this.condition_id;
            }
            set
            {
                this.condition_id = value;
            }
        }


        [DBColumn("GroupId", SqlDbType.Int, true)]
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


        /// <summary>
        /// Orders conditions inside their group; the value is stored as given, and nothing here
        /// checks it for gaps or duplicates.
        /// </summary>
        [DBColumn("ConditionSequence", SqlDbType.Int, true)]
        public int ConditionSequence
        {
            get
            {
                return this.condition_sequence;
            }
            set
            {
                condition_sequence = value;
            }
        }


        [DBColumn("ColumnName", SqlDbType.NText, true)]
        public string ColumnName
        {
            get
            {
                return this.column_name;
            }
            set
            {
                column_name = value;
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
                operand_string = value;
            }
        }

        [DBColumn("ValueIndex", SqlDbType.Int, true)]
        public int ValueIndex
        {
            get
            {
                return this.value_index;
            }
            set
            {
                value_index = value;
            }
        }

        [DBColumn("ValueString", SqlDbType.NText, true)]
        public string ValueString
        {
            get
            {
                return this.value_string;
            }
            set
            {
                this.value_string = value;
            }
        }


        [DBColumn("ValueInteger", SqlDbType.Int, true)]
        public int ValueInteger
        {
            get
            {
                return this.value_integer;
            }
            set
            {
                this.value_integer = value;
            }
        }


        /// <summary>
        /// The value is a decimal mapped as SqlDbType.Decimal, so it keeps exact base-10 digits.
        /// </summary>
        [DBColumn("ValueFloat", SqlDbType.Decimal, true)]
        public decimal ValueFloat
        {
            get
            {
                return this.value_float;
            }
            set
            {
                this.value_float = value;
            }
        }

        [DBColumn("ValueDateTime", SqlDbType.DateTime, true)]
        public DateTime ValueDateTime
        {
            get
            {
                return this.value_date_time;
            }
            set
            {
                this.value_date_time = value;
            }
        }

        [DBColumn("ValueBool", SqlDbType.Bit, true)]
        public bool ValueBool
        {
            get
            {
                return this.value_bool;
            }
            set
            {
                value_bool = value;
            }
        }

        /// <summary>
        /// The setter swaps in the given instance, unlike Group.LogicalOperand, which passes the
        /// value to the Operand it already holds. A caller that keeps the assigned object will see
        /// later changes made through this condition.
        /// </summary>
        public Operand Operand
        {
            get
            {
                return this.operand;
            }
            set
            {
                this.operand = value;
            }
        }


    } // Condition class
}
