/*
 * A spin editor for decimal values that steps by 0.01. It rejects any edit that is empty or falls
 * outside MinValue..MaxValue, and both limits read and write the editor's Properties.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using DevExpress.XtraLayout;

namespace ServiceTool.Controls
{
    public class DecimalEdit : SpinEdit
    {
        public decimal MaxValue
        {
            get { return Properties.MaxValue; }
            set { Properties.MaxValue = value; }
        }

        public decimal MinValue
        {
            get { return Properties.MinValue; }
            set { Properties.MinValue = value; }
        }

        private void SetMaxValue(decimal value)
        {
            Properties.MaxValue = value;
        }

        public DecimalEdit()
        {
            Width = 100;
            EditValueChanging += new ChangingEventHandler(DecimalEditEditValueChanging);
            Properties.Increment = Convert.ToDecimal(0.01);
        }

        void DecimalEditEditValueChanging(object sender, ChangingEventArgs e)
        {
            // Cancelling keeps the previous value. With MinValue 0 and MaxValue 10, typing 10.5 is
            // refused. If the two limits are equal, only that one value passes.
            if (Convert.ToString(e.NewValue) == "" || Convert.ToDecimal(e.NewValue) > Properties.MaxValue || Convert.ToDecimal(e.NewValue) < Properties.MinValue)
            {
                e.Cancel = true;
            }
        }
    }
}
