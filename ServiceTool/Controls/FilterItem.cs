/*
 * Lets the user tick one field from a checked list and shows that field's comparison operators
 * and, for int fields, a bounded number box. AddListItem keeps list_items and itemsList.Items in
 * the same order, so a list index picks its FilterItemDetails. Checking an item, by click or
 * through SelectedIndex, runs itemsList_ItemCheck, which refreshes the operators and value box and
 * records current_index. The spinner key handlers read current_index, so they assume an item is
 * checked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ServiceTool.Controls
{
    public partial class FilterItem : UserControl
    {
        IList<ServiceTool.Controls.FilterItemDetails> list_items;
        IList<string> operators;
        /// <summary>
        /// Index of the single checked item, or -1 before any item has been checked.
        /// </summary>
        int current_index = -1;
        /// <summary>
        /// Set by KeyDown when a typed digit would exceed the field's maximum; KeyPress reads it to
        /// drop that character.
        /// </summary>
        private bool invalid_number = false;
        public FilterItem()
        {
            InitializeComponent();
            
            list_items = new List<ServiceTool.Controls.FilterItemDetails>();
            operators = new List<string>();
        }
        public void AddListItem(string text, string field, Type type)
        {
            FilterItemDetails item = new FilterItemDetails(text, field, type);
            list_items.Add(item);
            itemsList.Items.Add(text);
        }

        public void AddListItem(string text, string field, Type type, int minimum, int maximum)
        {
            FilterItemDetails item = new FilterItemDetails(text, field, type, minimum, maximum);
            list_items.Add(item);
            itemsList.Items.Add(text);
        }
        public int SelectedIndex
        {
            set
            {
                SelectIndex(value);
            }
        }
        /// <summary>
        /// Only the upper bound is checked; checking the item raises itemsList_ItemCheck, which
        /// does the remaining updates.
        /// </summary>
        private void SelectIndex(int index)
        {
            if (itemsList.Items.Count > index)
            {
                itemsList.SelectedIndex = index;
                itemsList.SetItemChecked(index, true);
            }

        }
        private void ShowValueBox(int index)
        {
            Type type = list_items[index].Type;
            if (type == typeof(int) || type == typeof(UInt16))
            {
                numberSpinner.Maximum = list_items[index].Maximum;
                numberSpinner.Minimum = list_items[index].Minimum;
                numberSpinner.Visible = true;
            }
            else if (type == typeof(string))
            {
                numberSpinner.Visible = false;                
            }
        }
        private void UpdateOperators(int index)
        {
            // Compares with the previous item's type, so it must run before current_index changes;
            // moving between fields of the same type keeps the chosen operator.
            if (current_index == -1 || list_items[index].Type != list_items[current_index].Type)
            {
                Type type = list_items[index].Type;
                if (type == typeof(int) || type == typeof(UInt16))
                {
                    AddNumericalOperators();
                } 
                else if (type == typeof(string))
                {
                    AddStringOperators();
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
        }
        private void AddNumericalOperators()
        {            
            // Unbinds before the shared operators list is refilled, then rebinds so the box shows
            // the new entries.
            operatorsComboBox.DataSource = null;
            operators.Clear();
            operators.Add("EQUAL");
            operators.Add("NOT EQUAL");
            operators.Add("GREATER THAN");
            operators.Add("LESS THAN");
            operators.Add("GREATER OR EQUAL");
            operators.Add("LESS OR EQUAL"); 
            operatorsComboBox.DataSource = operators;
            operatorsComboBox.SelectedIndex = 0;
        }
        private void AddStringOperators()
        {
            operatorsComboBox.DataSource = null;
            operators.Clear();
            operators.Add("IS");
            operators.Add("IS NOT");
            operatorsComboBox.DataSource = operators;
            operatorsComboBox.SelectedIndex = 0;
        }
        private void numberSpinner_KeyDown(object sender, KeyEventArgs e)
        {
            // The digit is appended to the current Value: with Value 12 and key '5' (KeyValue 53),
            // str is "125" and 125 is compared with Maximum.
            if (e.KeyValue>=48 && e.KeyValue<=58)
            {
                string str = System.Convert.ToString(numberSpinner.Value);
                str += System.Convert.ToString(e.KeyValue - 48);
                int result = System.Convert.ToInt32(str);
                if (result > list_items[current_index].Maximum)
                {
                    invalid_number = true;
                    return;
                }
                else invalid_number = false;
            }
            else if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
            {
                invalid_number = false;
            }
        }
        private void numberSpinner_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyDown runs before KeyPress for the same key, so this drops the digit flagged
            // there.
            if (invalid_number)
            {
                e.Handled = true;
            }
        }
        private void itemsList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e.NewValue == CheckState.Checked)
            {
                // Unchecking the old item raises ItemCheck again with Unchecked, which is ignored,
                // so only one item stays checked.
                if (current_index != -1)
                {
                    itemsList.SetItemChecked(current_index, false);
                }
                UpdateOperators(e.Index);
                ShowValueBox(e.Index);
                current_index = e.Index;
            }
        }
    }
}
