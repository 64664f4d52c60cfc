/*
 * IntegerEdit is the whole-number form of DecimalEdit: a spin editor whose int limits read and
 * write the editor's Properties, and whose edits are cancelled when empty or out of range.
 * FilterItemDetails holds one filter entry: display text, field name, value type, an optional int
 * range, and a value that starts as null.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using DevExpress.XtraLayout;

namespace ServiceTool.Controls
{
    public class IntegerEdit : SpinEdit
    {
        public int MaxValue
        {
            // Properties holds decimals, so the int properties convert on read and widen on write.
            get { return Convert.ToInt32(Properties.MaxValue); }
            set { SetMaxValue(value); }
        }

        public int MinValue
        {
            get { return Convert.ToInt32(Properties.MinValue); }
            set { Properties.MinValue = value; }
        }

        private void SetMaxValue(int value)
        {
            Properties.MaxValue = value;
        }

        public IntegerEdit()
        {
            Width = 50;
            EditValueChanging += new ChangingEventHandler(IntegerEditEditValueChanging);
            Properties.EditMask = "D";
        }

        /// <summary>
        /// Cancelling keeps the previous value. With MinValue 1 and MaxValue 99, entering 100 or
        /// clearing the box is refused.
        /// </summary>
        void IntegerEditEditValueChanging(object sender, ChangingEventArgs e)
        {
            if (Convert.ToString(e.NewValue) == "" || Convert.ToInt32(e.NewValue) > Properties.MaxValue || Convert.ToInt32(e.NewValue) < Properties.MinValue)
            {
                e.Cancel = true;
            }
        }
    }
    public class FilterItemDetails
    {
        private string text;
        private string field;
        private Type type;
        private int minimum;
        private int maximum;
        private object value;

        public string Text { get { return text; } set { text = value; } }
        public string Field { get { return field; } set { field = value; } }
        public Type Type { get { return type; } set { type = value; } }
        public int Minimum { get { return minimum; } set { minimum = value; } }
        public int Maximum { get { return maximum; } set { maximum = value; } }
        public object Value { get { return value; } set { this.value = value; } }

        /// <summary>
        /// Minimum and Maximum stay 0 with this constructor. The five-argument one sets the range.
        /// </summary>
        public FilterItemDetails(string text, string field, Type type)
        {
            this.text = text;
            this.field = field;
            this.type = type;
            this.value = null;
        }

        public FilterItemDetails(string text, string field, Type type, int minimum, int maximum)
        {
            this.text = text;
            this.field = field;
            this.type = type;
            this.minimum = minimum;
            this.maximum = maximum;
            this.value = null;
        }
    }
}
