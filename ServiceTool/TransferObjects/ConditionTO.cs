/*
 * Holds one condition of a filter group: a ConditionId, a GroupId, a ConditionSequence, the
 * ColumnName it refers to, an OperandString and a comparison value. The value has one slot per
 * kind, bool, string, int, decimal and DateTime, plus an index, and nothing in the class records
 * which slot is meant to be read.
 */
using System;

using ServiceTool.Domain;

namespace ServiceTool.TransferObjects
{
    [DomainObject(typeof(Condition))]
    public class ConditionTO
    {
        #region Fields

        private int condition_id;
        private int group_id;
        private int condition_sequence;
        private string column_name;
        private OperandTO operand = new OperandTO();
        private string operand_string;
        /// <summary>
        /// Starts at -1, not the int default of 0, so an index that was never assigned can be told
        /// apart from index 0; the constructor sets -1 again.
        /// </summary>
        int value_index = -1;
        private bool value_bool;
        private string value_string;
        private int value_integer;
        /// <summary>
        /// Despite the property name ValueFloat, this holds a decimal, so it keeps exact base-10
        /// digits rather than binary floating point.
        /// </summary>
        private decimal value_float;
        /// <summary>
        /// Defaults to DateTime.MinValue until set.
        /// </summary>
        private DateTime value_date_time;

        #endregion Fields

        #region properties

        public int ConditionId
        {
            get { return condition_id; }
            set { condition_id = value; }
        }

        public int GroupId
        {
            get { return group_id; }
            set { group_id = value; }
        }

        public int ConditionSequence
        {
            get { return condition_sequence; }
            set { condition_sequence = value; }
        }

        public string ColumnName
        {
            get { return column_name; }
            set { column_name = value; }
        }

        public string OperandString
        {
            get { return operand_string; }
            set { operand_string = value; }
        }

        public bool ValueBool
        {
            get { return value_bool; }
            set { value_bool = value; }
        }

        public int ValueIndex
        {
            get { return value_index; }
            set { value_index = value; }
        }

        public string ValueString
        {
            get { return value_string; }
            set { value_string = value; }
        }

        public int ValueInteger
        {
            get { return value_integer; }
            set { value_integer = value; }
        }

        public decimal ValueFloat
        {
            get { return value_float; }
            set { value_float = value; }
        }

        public DateTime ValueDateTime
        {
            get { return value_date_time; }
            set { value_date_time = value; }
        }

        #endregion properties

        #region constructor

        /// <summary>
        /// Re-applies the same defaults the field initializers already give: ValueIndex -1 and
        /// ValueString null.
        /// </summary>
        public ConditionTO()
        {
            value_index = -1;
            value_string = null;
        }

        #endregion constructor
    }
}
