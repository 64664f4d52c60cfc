/*
 * Holds one operand row tagged with DBTable and DBColumn attributes for the ServiceTool.DataAccess
 * layer. The operand id, filter id and sequence are mapped integer columns, and OperandString is
 * the mapped text column. Text has no DBColumn attribute, so it lives only in memory. The copy
 * constructor and Copy transfer just OperandString and Text, so a copied operand keeps its own ids
 * and sequence.
 */
using ServiceTool.DataAccess;
using System.Data;

namespace ServiceTool.Domain
{
    [DBTable("Operands", "dbo")]
    public class Operand
    {
        public Operand()
        {

        }
        /// <summary>
        /// Copies only the text and operand string, so OperandId, FilterId and OperandSequence stay
        /// 0 in the new object.
        /// </summary>
        public Operand(Operand operand)
        {
            text = operand.Text;
            operand_string = operand.OperandString;
        }
        public Operand(string text, string operand_string, int index)
        {
            this.text = text;
            this.operand_string = operand_string;
        }
        public Operand(string text, string operand_string)
        {
            this.text = text;
            this.operand_string = operand_string;
        }

        #region Properties
        private int operand_id;
        private int filter_id;
        private int operand_sequence;
        private string operand_string;
        private string text;
        [DBColumn("OperandId", SqlDbType.Int, true, true, false)]
        public int OperandId
        {
            get { return operand_id; }
            set { operand_id = value; }
        }
        [DBColumn("FilterId", SqlDbType.Int, true)]
        public int FilterId
        {
            get { return filter_id; }
            set { filter_id = value; }
        }
        [DBColumn("OperandSequence", SqlDbType.Int, true)]
        public int OperandSequence
        {
            get { return operand_sequence; }
            set { operand_sequence = value; }
        }
        [DBColumn("OperandString", SqlDbType.NText, true)]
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
        #endregion Properties

        public void Copy(Operand operand)
        {
            operand_string = operand.OperandString;
            text = operand.Text;
        }
    }
}
