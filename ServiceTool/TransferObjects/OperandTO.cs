/*
 * Holds one operand entry of a filter: an OperandId, the FilterId it carries, its OperandSequence
 * position, an OperandString and display Text. FilterTO keeps a list of these under
 * Operands/Operand.
 */
using ServiceTool.Domain;

namespace ServiceTool.TransferObjects
{
    /// <summary>
    /// No constructor is declared, so ids and sequence start at 0 and both strings at null.
    /// </summary>
    [DomainObject(typeof(Operand))]
    public class OperandTO
    {
        #region Fields

        private int operand_id;
        private int filter_id;
        private int operand_sequence;
        private string operand_string;
        private string text;

        #endregion Fields

        #region properties

        public int OperandId
        {
            get { return operand_id; }
            set { operand_id = value; }
        }

        public int FilterId
        {
            get { return filter_id; }
            set { filter_id = value; }
        }

        public int OperandSequence
        {
            get { return operand_sequence; }
            set { operand_sequence = value; }
        }

        public string OperandString
        {
            get { return operand_string; }
            set { operand_string = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        #endregion properties
    }
}
