/*
 * Builds an editable tree of query filters. A FilterFilter holds FilterGroups, and each group
 * holds a logical operand and a list of FilterConditions that pair a column, an operand and a
 * typed value. GroupNode and LogicNode are tree nodes that show popup-menu editors and copy the
 * chosen FilterOperand back into the model; GroupNode also creates ConditionNodes, adds their
 * conditions to its group and removes both together. FilterValueEdit shows a value as a clickable
 * label and swaps in a registered DevExpress editor when the label is clicked or space is pressed.
 * Enter or focus loss commits the editor's value and Escape restores the last committed one.
 * Per-type metadata such as editor type, limits, mask and list items comes from
 * FilterPanel.GetValueType, and FilterCondition turns its stored value into a query literal
 * through SqlValue.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.ComponentModel;
using Advanced.Types;
using System.Resources;
using System.Reflection;
using System.Globalization;

namespace ServiceTool.Controls
{
    /// <summary>
    /// The panel holds exactly one child at a time, either text_label or current_edit, and OpenEdit
    /// and RemoveEdit swap between them. Editors must be supplied through Add before OpenEdit can
    /// find one, because GetEdit looks them up by the value type's EditType.
    /// </summary>
    public class FilterValueEdit: Panel
    {
        /// <summary>
        /// Raised from SetEditValue and again at the end of RemoveEdit, so handlers see both
        /// programmatic assignments and edits finished by the user.
        /// </summary>
        public event EventHandler EditValueChanged;

        /// <summary>
        /// Maps an editor's runtime type to the single instance passed to Add; a later editor of
        /// the same class is ignored.
        /// </summary>
        private Hashtable repository = new Hashtable();
        /// <summary>
        /// Register fills this through Hashtable.Add, so registering the same object type twice
        /// throws ArgumentException.
        /// </summary>
        private Hashtable object_repository = new Hashtable();

        /// <summary>
        /// Supplies the localized placeholder and true/false texts shown in the label.
        /// </summary>
        private ResourceManager resourceManager;
            
        private Type type;
        /// <summary>
        /// Lets Validate tell whether Type really changed, so reassigning the same type keeps the
        /// current value.
        /// </summary>
        private Type previous_type;
        public Type Type
        {
            get { return type; }
            set { SetType(value); }
        }

        /// <summary>
        /// Validate runs on every assignment, so a change of type immediately resets both the
        /// stored value and the label text.
        /// </summary>
        private void SetType(Type type)
        {
            previous_type = this.type;
            this.type = type;
            Validate();
        }

        /// <summary>
        /// The editor currently shown in place of the label; it is null while only the label is
        /// visible, and RemoveEdit does nothing in that state.
        /// </summary>
        private BaseEdit current_edit;

        /// <summary>
        /// The value Escape goes back to; it is set by Validate and by every commit in RemoveEdit.
        /// </summary>
        private object initial_edit_value;
        /// <summary>
        /// For list-backed types this holds the selected item's Index, not the IndexedValue itself,
        /// because RemoveEdit stores value.Index.
        /// </summary>
        private object edit_value;
        public object EditValue
        {
            get { return edit_value; }
            set { SetEditValue(value); }
        }

        private FilterPanel filter_panel;
        public FilterPanel FilterPanel
        {
            get { return filter_panel; }
            set { filter_panel = value; }
        }

        /// <summary>
        /// A FilterEdit with its buttons cleared and no border, so it reads as plain text that can
        /// still take focus and keys.
        /// </summary>
        private FilterEdit text_label = new FilterEdit();

        /// <summary>
        /// SetEditValue and OpenEdit read List from this field, so Validate must have set it before
        /// EditValue is assigned or an editor is opened.
        /// </summary>
        private ValueType value_type;

        /// <summary>
        /// filter_panel must not be null, since Validate calls GetValueType on it. The placeholder
        /// text stays until a Type is assigned.
        /// </summary>
        public FilterValueEdit(FilterPanel filter_panel)
        {
            resourceManager = new ResourceManager("ServiceTool.Controls.Resources.ServiceToolControls", typeof(FilterValueEdit).Assembly);
            
            this.filter_panel = filter_panel;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            
            text_label.Properties.Buttons.Clear();
            text_label.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            text_label.Text = "<enter a value>";
            text_label.AutoSize = true;
            text_label.KeyDown += new KeyEventHandler(FilterValueKeyDown);
            text_label.Click += new EventHandler(TextLabelClick);
            text_label.MouseEnter += new EventHandler(TextLabelMouseEnter);
            text_label.MouseLeave += new EventHandler(TextLabelMouseLeave);
            text_label.KeyPress += new KeyPressEventHandler(TextLabelKeyPress);
            text_label.Cursor = Cursors.Hand;
            Controls.Add(text_label);
            Tag = true;
        }

        /// <summary>
        /// Forwards key-downs from the label to the panel's own OnKeyDown, so KeyDown handlers
        /// attached to the panel also fire while the label has focus.
        /// </summary>
        private void FilterValueKeyDown(object sender, KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Passes focus on to the label so that a following space key reaches TextLabelKeyPress and
        /// opens the editor.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            text_label.Focus();
            
            base.OnGotFocus(e);
        }

        private void TextLabelKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == ' ')
            {
                OpenEdit();
            }
        }

        /// <summary>
        /// Handlers are attached only the first time an editor class is added. Each registered
        /// editor therefore commits once on focus loss and reacts to Enter and Escape, without
        /// duplicate subscriptions.
        /// </summary>
        public void Add(BaseEdit edit)
        {
            if (!repository.ContainsKey(edit.GetType()))
            {
                edit.LostFocus += new EventHandler(EditLostFocus);
                edit.KeyPress += new KeyPressEventHandler(EditKeyPress);
                repository.Add(edit.GetType(), edit);
            }
        }

        private void EditKeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is Enter and commits the edited value; 27 is Escape and discards it.
            // Other keys pass through to the editor.
            if (e.KeyChar == 13)
            {
                RemoveEdit(true);
            }
            else if (e.KeyChar == 27)
            {
                RemoveEdit(false);
            }
        }

        /// <summary>
        /// Only the editor's runtime type is stored, not the editor instance.
        /// </summary>
        public void Register(Type object_type, object edit)
        {
            Type edit_type = edit.GetType();
            object_repository.Add(object_type, edit_type);
        }

        /// <summary>
        /// The first assignment always initializes because previous_type starts null. A bool starts
        /// as true, a string starts with the localized prompt, and any other type takes
        /// value_type.InitialValue. For example, switching from string to DateTime replaces the
        /// prompt with InitialValue, shown as a short date.
        /// </summary>
        public void Validate()
        {
            if (previous_type == null || previous_type != type)
            {
                value_type = filter_panel.GetValueType(type);
                if (type == typeof(bool))
                {
                    SetEditValue(true);
                    initial_edit_value = EditValue;
                }
                else if (type == typeof(string))
                {
                    SetEditValue(resourceManager.GetString("Str_Enter_Text"));
                    initial_edit_value = EditValue;
                }
                else
                {
                    SetEditValue(value_type.InitialValue);
                    initial_edit_value = EditValue;
                }
            }
        }

        /// <summary>
        /// The label text is chosen in this order: a list lookup, then a DateTime as a short date
        /// in the current culture, then a bool as localized text, then plain Convert.ToString.
        /// Without a list, a null value throws on value.GetType(). If a list is present but no item
        /// matches, the label keeps its previous text.
        /// </summary>
        private void SetEditValue(object value)
        {
            edit_value = value;

            if (value_type.List != null)
            {
                foreach (IndexedValue next in value_type.List)
                {
                    // Comparing both sides as strings lets an integer index match a string value,
                    // for example Index 2 against "2", so the item's Value text is shown.
                    if (Convert.ToString(next.Index) == Convert.ToString(value))
                    {
                        text_label.Text = next.Value.ToString();
                        break;
                    }
                }
            }
            else if (value.GetType() == typeof(DateTime))
            {
                text_label.Text = Convert.ToDateTime(value).ToString("d");
            }
            else if (value.GetType() == typeof(bool))
            {
                if ((bool)value)
                {
                    text_label.Text = resourceManager.GetString("Str_True");
                }
                else
                {
                    text_label.Text = resourceManager.GetString("Str_False");
                }
            }
            else
            {
                text_label.Text = Convert.ToString(value);
            }

            if (EditValueChanged != null)
                EditValueChanged(this, new EventArgs());
        }

        /// <summary>
        /// Commits only while the editor is still a child of the panel; a focus loss after it has
        /// been taken off does nothing.
        /// </summary>
        private void EditLostFocus(object sender, EventArgs e)
        {
            if (Controls.Contains(current_edit))
            {
                RemoveEdit(true);
            }
        }

        private void TextLabelMouseLeave(object sender, EventArgs e)
        {
            // Together with the MouseEnter handler, the underline appears only while the pointer
            // is over the label, marking it as clickable.
            text_label.SetFontStyle(FontStyle.Regular);
        }

        private void TextLabelMouseEnter(object sender, EventArgs e)
        {
            text_label.SetFontStyle(FontStyle.Underline);
        }

        /// <summary>
        /// Returns null when type is null or GetValueType returns null. The local value_type hides
        /// the field, so the field set by Validate is left unchanged here. Constraints are
        /// reapplied on every call, because the same shared editor instance serves any type that
        /// maps to its class.
        /// </summary>
        private BaseEdit GetEdit(Type type)
        {
            BaseEdit edit = null;
            ValueType value_type;
            if (type != null)
            {
                value_type = filter_panel.GetValueType(type);
                if (value_type != null)
                {
                    edit = (BaseEdit)repository[value_type.EditType];
                    SetupConstraints(ref edit, value_type);
                }
            }
            return edit;
        }

        /// <summary>
        /// Properties are set by name through reflection, so this works with any RepositoryItem
        /// class that exposes MaxValue, MinValue, EditMask or Items. Limits are converted with
        /// Convert.ToDecimal and are skipped when the property is a DateTime, so for example a
        /// Maximum of 100 sets MaxValue to 100m. GetProperty returns null when a name is absent,
        /// and a limit or mask then fails with NullReferenceException.
        /// </summary>
        private void SetupConstraints(ref BaseEdit edit, ValueType value_type)
        {
            RepositoryItem properties = edit.Properties;
            Type repository_type = properties.GetType();

            if (value_type.Maximum != null)
            {
                PropertyInfo pi = repository_type.GetProperty("MaxValue");
                if (pi.PropertyType.Name != "DateTime")
                    pi.SetValue(properties, Convert.ToDecimal(value_type.Maximum), null);
            }

            if (value_type.Minimum != null)
            {
                PropertyInfo pi = repository_type.GetProperty("MinValue");
                if (pi.PropertyType.Name != "DateTime")
                    pi.SetValue(properties, Convert.ToDecimal(value_type.Minimum), null);
            }

            if (value_type.EditMask != null)
            {
                PropertyInfo pi = repository_type.GetProperty("EditMask");
                pi.SetValue(properties, value_type.EditMask, null);
            }

            // The item collection is cleared and refilled through its own Clear and Add methods,
            // found by reflection, so the dropdown holds exactly the IndexedValue objects of the
            // list in list order.
            if (value_type.List != null)
            {
                PropertyInfo pi = repository_type.GetProperty("Items");
                PropertyInfo pi_ci = repository_type.GetProperty("SelectedIndex");
                Object combo_collection = pi.GetValue(properties, null);

                Type combo_type = pi.PropertyType;
                List<IndexedValue> list = value_type.List;

                combo_type.InvokeMember("Clear", BindingFlags.InvokeMethod, null, combo_collection, null);
                foreach (Object o in list)
                {
                    combo_type.InvokeMember("Add", BindingFlags.InvokeMethod, null, combo_collection, new Object[] { o });
                }
            }
        }

        private void TextLabelClick(object sender, EventArgs e)
        {
            OpenEdit();
        }

        /// <summary>
        /// Swaps the label for the editor. For a list type it preselects the IndexedValue whose
        /// Index string equals edit_value and falls back to the first item, so an empty list
        /// throws. Focus moves into the editor so that typing goes there at once.
        /// </summary>
        private void OpenEdit()
        {
            BaseEdit edit = GetEdit(type);
            if (edit != null)
            {
                Controls.Remove(text_label);
                Invalidate();

                if (value_type.List != null)
                {
                    edit.EditValue = value_type.List.Find(next_value => Convert.ToString(next_value.Index) == Convert.ToString(edit_value));
                    if (edit.EditValue == null)
                        edit.EditValue = value_type.List[0];
                }
                else
                {
                    edit.EditValue = edit_value;
                }
                
                Controls.Add(edit);
                edit.Focus();
                // Set only after the editor is shown; EditLostFocus and RemoveEdit act on this
                // field to close it.
                current_edit = edit;
            }
        }

        /// <summary>
        /// Does nothing while no editor is open. On commit, the label text is formatted by editor
        /// class: a DateEdit as a short date, a CheckEdit as localized true/false, anything else
        /// through ToString, which for list editors is the IndexedValue's text. The stored value
        /// becomes the item's Index for lists, or the raw editor value otherwise, and it also
        /// becomes the new Escape target. On cancel, SetEditValue puts the last committed value
        /// back.
        /// </summary>
        private void RemoveEdit(bool save_value)
        {
            if (current_edit != null)
            {
                if (save_value)
                {
                    if (current_edit.GetType() == typeof(DateEdit))
                    {
                        text_label.Text = Convert.ToDateTime(current_edit.EditValue).ToString("d");
                    }
                    else if (current_edit.GetType() == typeof(CheckEdit))
                    {
                        // The cast requires a non-null bool from the CheckEdit; a null value
                        // throws.
                        if ((bool)current_edit.EditValue)
                        {
                            text_label.Text = resourceManager.GetString("Str_True");
                        }
                        else
                        {
                            text_label.Text = resourceManager.GetString("Str_False");
                        }
                    }
                    else
                    {
                        text_label.Text = Convert.ToString(current_edit.EditValue);
                    }

                    if (value_type.List != null)
                    {
                        // The editor value must be an IndexedValue, which OpenEdit ensures by
                        // always preselecting one.
                        IndexedValue value = (IndexedValue)current_edit.EditValue;
                        edit_value = value.Index;
                    }
                    else
                    {
                        edit_value = current_edit.EditValue;
                    }
                    initial_edit_value = edit_value;
                }
                else
                {
                    // On cancel the label shows the initial value formatted for its type.
                    SetEditValue(initial_edit_value);
                }

                Controls.Remove(current_edit);
                Controls.Add(text_label);
                // Forces an immediate repaint so the new text shows before focus returns to the
                // label.
                text_label.Refresh();

                if (EditValueChanged != null)
                    EditValueChanged(this, new EventArgs());

                text_label.Focus();
                current_edit = null;
            }
        }
    }

    /// <summary>
    /// The root of the filter model: a title, a description, and separate ordered lists of groups
    /// and operands that the InsertAfter overloads maintain.
    /// </summary>
    public class FilterFilter
    {
        private String title;
        public String Title
        {
            get { return title; }
            set { title = value; }
        }

        private String description;
        public String Description
        {
            get { return description; }
            set { description = value; }
        }

        private List<FilterGroup> groups = new List<FilterGroup>();
        public List<FilterGroup> Groups
        {
            get { return groups; }
        }

        private List<FilterOperand> operands = new List<FilterOperand>();
        public List<FilterOperand> Operands
        {
            get { return operands; }
        }

        /// <summary>
        /// Inserts the group right after selected_group, or appends it when none is selected. For
        /// groups [A, B] with A selected, the result is [A, group, B]. If selected_group is not in
        /// the list, FindIndex returns -1 and the group goes to position 0.
        /// </summary>
        public void InsertAfter(FilterGroup selected_group, FilterGroup group)
        {
            int group_index;
            if (selected_group != null)
            {
                group_index = groups.FindIndex(next_group => next_group == selected_group);
                groups.Insert(group_index + 1, group);
            }
            else
            {
                groups.Add(group);
            }
        }

        /// <summary>
        /// Places the operand into operands at the selected group's index in groups, without adding
        /// 1. For example, with B at index 1 the operand goes to operands[1]. If the group is not
        /// found, the index is -1 and Insert throws ArgumentOutOfRangeException; with no selection
        /// the operand is appended.
        /// </summary>
        public void InsertAfter(FilterGroup selected_group, FilterOperand operand)
        {
            int group_index;
            if (selected_group != null)
            {
                group_index = groups.FindIndex(next_group => next_group == selected_group);
                operands.Insert(group_index, operand);
            }
            else
            {
                operands.Add(operand);
            }
        }

    }

    /// <summary>
    /// A group's logical operand is kept in a single instance that is created with the group and
    /// only ever overwritten by Copy.
    /// </summary>
    public class FilterGroup
    {
        private FilterOperand logical_operand = new FilterOperand();
        public FilterOperand LogicalOperand
        {
            get { return logical_operand; }
            set { SetLogicalOperand(value); }
        }

        /// <summary>
        /// Copies the text and operand string into the existing instance instead of replacing it,
        /// so any holder of the old reference sees the change. A null operand throws.
        /// </summary>
        private void SetLogicalOperand(FilterOperand operand)
        {
            logical_operand.Copy(operand);
        }

        private List<FilterCondition> conditions = new List<FilterCondition>();
        public List<FilterCondition> Conditions
        {
            get { return conditions; }
        }
    }

    /// <summary>
    /// Stores the value in one field per kind, which ValueType selects. Unset fields are marked by
    /// sentinels: an empty string, int.MinValue, a decimal of -1, an index of -1 and the
    /// ZeroDateTime date. SetValue restores these sentinels, and SetType reads them to infer a
    /// type.
    /// </summary>
    public class FilterCondition
    {
        /// <summary>
        /// Because -1 marks an unset decimal, a real value of -1 looks unset to SetType.
        /// </summary>
        private static readonly decimal MinDecimal = -1;
        
        private const int MinInteger = int.MinValue;
        private const int MinIndex = -1;
        private const string NullString = "";

        /// <summary>
        /// A per-instance field, used both as the reset date in SetValue and as the unset marker.
        /// </summary>
        private DateTime ZeroDateTime = new DateTime(2000, 1, 1);

        private FilterColumn column = new FilterColumn();
        public FilterColumn Column
        {
            get { return column; }
            set { column = value; }
        }

        private FilterOperand operand = new FilterOperand();
        public FilterOperand Operand
        {
            get { return operand; }
            set { operand = value; }
        }

        /// <summary>
        /// Selects the field that Value and SqlValue read and write. It must be set before Value is
        /// assigned, or SetValue only resets the fields.
        /// </summary>
        private Type value_type;
        public Type ValueType
        {
            get { return value_type; }
            set { value_type = value; }
        }

        private int value_index;
        public int ValueIndex
        {
            get { return value_index; }
            set { value_index = value; }
        }

        private String value_string;
        public String ValueString
        {
            get { return value_string; }
            set { value_string = value; }
        }

        private int value_integer;
        public int ValueInteger
        {
            get { return value_integer; }
            set { value_integer = value; }
        }

        private decimal value_float;
        public decimal ValueFloat
        {
            get { return value_float; }
            set { value_float = value; }
        }

        private bool value_bool;
        public bool ValueBool
        {
            get { return value_bool; }
            set { value_bool = value; }
        }

        private Guid value_guid;
        public Guid ValueGuid
        {
            get { return value_guid; }
            set { value_guid = value; }
        }

        private DateTime value_date_time;
        public DateTime ValueDateTime
        {
            get { return value_date_time; }
            set { value_date_time = value; }
        }

        public Object Value
        {
            get { return GetValue(); }
            set { SetValue(value); }
        }

        public Object SqlValue
        {
            get { return GetSqlValue(); }
        }

        /// <summary>
        /// Int32 values are kept in value_string, so Value returns a string for them.
        /// typeof(List&lt;&gt;) matches only when ValueType is the open generic List&lt;&gt;
        /// itself. Any type not listed yields null.
        /// </summary>
        private Object GetValue()
        {
            Object value = null;
            if (value_type == typeof(String))
            {
                value = value_string;
            }
            if (value_type == typeof(Int32))
            {
                value = value_string;
            }
            if (value_type == typeof(Decimal))
            {
                value = value_float;
            }
            if (value_type == typeof(Boolean))
            {
                value = value_bool;
            }
            if (value_type == typeof(DateTime))
            {
                value = value_date_time;
            }
            if (value_type == typeof(List<>))
            {
                value = value_string;
            }
            return value;
        }

        /// <summary>
        /// Resets the string, index, integer, decimal and date fields first, then fills only the
        /// field for ValueType; value_bool and value_guid keep their earlier contents. For example,
        /// with ValueType Decimal and the input "3.5", value_float becomes 3.5 under the current
        /// culture and value_string becomes empty.
        /// </summary>
        private void SetValue(Object value)
        {
            value_string = NullString;
            value_index = MinIndex;
            value_integer = MinInteger;
            value_float = MinDecimal;
            value_date_time = ZeroDateTime;
            if (value_type == typeof(String))
            {
                value_string = Convert.ToString(value);
            }
            if (value_type == typeof(Int32))
            {
                value_string = Convert.ToString(value);
            }
            if (value_type == typeof(Decimal))
            {
                value_float = Convert.ToDecimal(value);
            }
            if (value_type == typeof(Boolean))
            {
                value_bool = Convert.ToBoolean(value);
            }
            if (value_type == typeof(DateTime))
            {
                value_date_time = Convert.ToDateTime(value);
            }
            if (value_type == typeof(List<>))
            {
                value_string = Convert.ToString(value);
            }
        }

        /// <summary>
        /// Doubles every single quote, so it's becomes it''s. A null input is returned unchanged,
        /// and GetSqlValue then turns it into an empty quoted literal.
        /// </summary>
        private static String EscapeSql(String text)
        {
            if (text == null)
                return text;
            return text.Replace("'", "''");
        }

        /// <summary>
        /// Builds a literal for a query. Strings and list values are quoted and escaped, and Int32
        /// values are returned as the raw stored string. Dates are quoted in the
        /// culture-independent ISO 8601 format.
        /// </summary>
        private Object GetSqlValue()
        {
            Object value = null;
            if (value_type == typeof(String))
            {
                value = "'" + EscapeSql(value_string) + "'";
            }
            if (value_type == typeof(Int32))
            {
                value = value_string;
            }
            if (value_type == typeof(Decimal))
            {
                // Decimal and bool values are returned as boxed values without quotes, so their
                // text form depends on how the caller formats them.
                value = value_float;
            }
            if (value_type == typeof(Boolean))
            {
                value = value_bool;
            }
            if (value_type == typeof(DateTime))
            {
                value = "'" + value_date_time.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "'";
            }
            if (value_type == typeof(List<>))
            {
                value = "'" + EscapeSql(value_string) + "'";
            }
            return value;
        }

        public FilterCondition()
        {
        }

        /// <summary>
        /// Copies only the column and operand contents into this instance's own fresh objects.
        /// ValueType and all value fields keep their defaults.
        /// </summary>
        public FilterCondition(FilterCondition filter_condition)
        {
            this.Column.Copy(filter_condition.Column);
            this.Operand.Copy(filter_condition.Operand);
        }

        /// <summary>
        /// Later checks override earlier ones, so Decimal wins over Int32, which wins over String.
        /// If no field differs from its sentinel, ValueType is left as it was. On a freshly
        /// constructed condition, value_string is null rather than empty, value_integer is 0 and
        /// value_float is 0, so all three checks pass and the result is Decimal.
        /// </summary>
        public void SetType()
        {
            if (value_string != NullString)
            {
                value_type = typeof(String);
            }
            if (value_integer != MinInteger)
            {
                value_type = typeof(Int32);
            }
            if (value_float != MinDecimal)
            {
                value_type = typeof(Decimal);
            }
        }
    }

    /// <summary>
    /// Text is what menus and editors display through ToString, and OperandString is kept beside
    /// it. AllowedTypes lists the node classes whose popup menus show this operand.
    /// </summary>
    public class FilterOperand
    {
        private String operand_string;
        public String OperandString
        {
            get { return operand_string; }
            set { operand_string = value; }
        }

        private String text;
        public String Text
        {
            get { return text; }
            set { text = value; }
        }

        private List<Type> allowed_types = new List<Type>();
        public List<Type> AllowedTypes
        {
            get { return allowed_types; }
        }

        public FilterOperand()
        {
        }

        /// <summary>
        /// Copies only the text and operand string; AllowedTypes starts empty in the new instance.
        /// </summary>
        public FilterOperand(FilterOperand operand)
        {
            text = operand.Text;
            operand_string = operand.OperandString;
        }
        
        private int index;

        public FilterOperand(String text, String operand_string, int index)
        {
            this.text = text;
            this.operand_string = operand_string;
            this.index = index;
        }

        public override String ToString()
        {
            return text;
        }

        /// <summary>
        /// Overwrites only the text and operand string, so AllowedTypes and the index of this
        /// instance are kept.
        /// </summary>
        public void Copy(FilterOperand operand)
        {
            operand_string = operand.OperandString;
            text = operand.Text;
        }
    }

    /// <summary>
    /// A tree node for one FilterGroup, holding an add/remove button, a red logic-operand editor
    /// and a read-only title. It creates and deletes ConditionNodes together with their
    /// FilterConditions in the group.
    /// </summary>
    public class GroupNode : EditableTreeNode2
    {
        private FilterEdit title_edit = new FilterEdit();
        private FilterEdit logic_edit = new FilterEdit();
        private FilterButton button =
            new FilterButton(Properties.Resources.add_enabled, Properties.Resources.add_disabled);

        private FilterPopupMenu menu;
        private FilterPopupMenu logic_menu;
        private FilterPopupMenu column_menu;
        private FilterPopupMenu operand_menu;
        private FilterGroup group;
        private FilterPanel filter_panel;

        public FilterEdit LogicEdit
        {
            get { return logic_edit; }
        }
        
        public FilterPopupMenu Menu
        {
            get { return menu; }
            set { menu = value; }
        }

        public FilterPopupMenu LogicMenu
        {
            get { return logic_menu; }
            set { SetLogicMenu(value); }
        }
        
        public FilterPopupMenu ColumnMenu
        {
            get { return column_menu; }
            set { column_menu = value; }
        }

        public FilterPopupMenu OperandMenu
        {
            get { return operand_menu; }
            set { operand_menu = value; }
        }

        public FilterGroup Group
        {
            get { return group; }
            set { SetGroup(value); }
        }
        
        public FilterButton Button
        {
            get { return button; }
        }

        public FilterPanel FilterPanel
        {
            get { return filter_panel; }
            set { filter_panel = value; }
        }

        /// <summary>
        /// Pushes the editor's current operand into the newly assigned group through Copy. The
        /// editor must already hold a FilterOperand, for example one set by LogicMenu, or Copy
        /// throws.
        /// </summary>
        private void SetGroup(FilterGroup group)
        {
            this.group = group;
            group.LogicalOperand = (FilterOperand)logic_edit.EditValue;
        }

        /// <summary>
        /// Defaults the editor to the menu's first item only when nothing has been chosen yet, so
        /// an operand loaded from the group is kept. An empty menu throws.
        /// </summary>
        private void SetLogicMenu(FilterPopupMenu menu)
        {
            logic_menu = menu;
            if (logic_edit.EditValue == null)
            {
                logic_edit.EditValue = menu.MenuItems[0].Value;
            }
        }

        /// <summary>
        /// The group field is set directly rather than through SetGroup, so the group's own operand
        /// is not overwritten, and the editor starts from it only when its Text is set. Otherwise
        /// the LogicMenu setter supplies a default.
        /// </summary>
        public GroupNode(FilterGroup group, FilterPanel filter_panel)
        {
            this.group = group;
            this.filter_panel = filter_panel;
            ResourceManager resourceManager = new ResourceManager("ServiceTool.Controls.Resources.ServiceToolControls", typeof(GroupNode).Assembly);
            //** Настрока кнопки **//

            NodeControls.Add(button);
            button.Node = this;
            //** Настройка редактора логического оператора **//

            logic_edit.ForeColor = Color.Red;
            if (group.LogicalOperand.Text != null)
            {
                logic_edit.EditValue = group.LogicalOperand;
            }
            logic_edit.QueryPopUp +=
                new System.ComponentModel.CancelEventHandler(LogicEditQueryPopUp);
            logic_edit.EditValueChanged +=
                new EventHandler(LogicEditEditValueChanged);
            NodeControls.Add(logic_edit);
            
            //** Настройка редактора группы **//
            title_edit.EditValue = resourceManager.GetString("Str_Group");
            title_edit.ForeColor = Color.Silver;
            title_edit.IsReadOnly = true;
            title_edit.QueryPopUp +=
                new System.ComponentModel.CancelEventHandler(GroupEditQueryPopUp);
            NodeControls.Add(title_edit);

            //** Обработка событий **//
            Inserting += new EventHandler(NodeInserting);
        }

        /// <summary>
        /// Inserting on the group node adds a new blank condition under it.
        /// </summary>
        private void NodeInserting(object sender, EventArgs e)
        {
            AddCondition();
        }

        /// <summary>
        /// Copies into the group's existing operand object instead of replacing it.
        /// </summary>
        private void LogicEditEditValueChanged(object sender, EventArgs e)
        {
            if (logic_edit.EditValue != null)
                group.LogicalOperand.Copy((FilterOperand)logic_edit.EditValue);
        }

        private void GroupEditQueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            FilterEdit sender_edit = (FilterEdit)sender;
            sender_edit.PopupMenu = menu;
        }

        /// <summary>
        /// Runs before the popup opens and shows only operands whose AllowedTypes contain
        /// GroupNode. The menu is shared, so this visibility stays set until another QueryPopUp
        /// changes it.
        /// </summary>
        private void LogicEditQueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            FilterEdit sender_edit = (FilterEdit)sender;

            foreach (FilterMenuItem item in logic_menu.MenuItems)
            {
                FilterOperand operand = (FilterOperand)item.Value;
                if (operand.AllowedTypes.Contains(typeof(GroupNode)))
                {
                    item.Visible = true;
                }
                else
                {
                    item.Visible = false;
                }
            }
            sender_edit.PopupMenu = logic_menu;
        }

        /// <summary>
        /// Adds a blank condition to both the model and the tree. Column and operand menus are
        /// taken from this node at call time, so they must be assigned before the first call.
        /// </summary>
        public ConditionNode AddCondition()
        {
            FilterCondition condition = new FilterCondition();
            ConditionNode node = new ConditionNode(condition, filter_panel);
            node.FilterPanel = filter_panel;
            group.Conditions.Add(condition);
            node.ColumnMenu = column_menu;
            node.OperandMenu = operand_menu;
            node.Button.Click += new EventHandler(ButtonClick);
            node.Deleting += new EventHandler(ConditionNodeDeleting);
            node.Inserting += new EventHandler(ConditionNodeInserting);
            Nodes.Add(node);
            Expand();
            return node;
        }

        /// <summary>
        /// Unlike the parameterless overload, this one does not add the condition to
        /// group.Conditions. Its editors are filled from the condition, and the Value shown depends
        /// on the condition's ValueType.
        /// </summary>
        public ConditionNode AddCondition(FilterCondition condition)
        {
            ConditionNode node = new ConditionNode(condition, filter_panel);
            node.FilterPanel = filter_panel;
            node.ColumnMenu = column_menu;
            node.OperandMenu = operand_menu;
            node.ColumnEdit.EditValue = condition.Column;
            node.OperandEdit.EditValue = condition.Operand;
            node.ValueEdit.EditValue = condition.Value;
            node.Button.Click += new EventHandler(ButtonClick);
            node.Deleting += new EventHandler(ConditionNodeDeleting);
            node.Inserting += new EventHandler(ConditionNodeInserting);
            Nodes.Add(node);
            Expand();
            return node;
        }

        /// <summary>
        /// A new condition from a condition node is appended at the end of its parent group, not
        /// next to that node.
        /// </summary>
        private void ConditionNodeInserting(object sender, EventArgs e)
        {
            ConditionNode node = (ConditionNode)sender;
            GroupNode parent  = (GroupNode)node.ParentNode;
            parent.AddCondition();
        }

        private void ConditionNodeDeleting(object sender, EventArgs e)
        {
            ConditionNode node = (ConditionNode)sender;
            DeleteCondition(node);
        }

        /// <summary>
        /// The model entry is removed first, then the node's Delete and Remove are called, so the
        /// group's list and the tree stay in step.
        /// </summary>
        private void DeleteCondition(ConditionNode node)
        {
            group.Conditions.Remove(node.Condition);
            node.Delete();
            node.Remove();
        }

        /// <summary>
        /// The button on a condition node deletes that condition.
        /// </summary>
        private void ButtonClick(object sender, EventArgs e)
        {
            FilterButton button = (FilterButton)sender;
            ConditionNode node = (ConditionNode)button.Node;
            DeleteCondition(node);
        }
    }

    /// <summary>
    /// A tree node with only a red logic-operand editor. Unlike GroupNode, it shares the Operand
    /// reference it is given and copies editor changes into that object.
    /// </summary>
    public class LogicNode : EditableTreeNode2
    {
        private FilterEdit logic_edit = new FilterEdit();

        private FilterPopupMenu menu;
        public FilterPopupMenu Menu
        {
            set { SetMenu(value); }
        }

        private FilterOperand logical_operand;
        public FilterOperand Operand
        {
            get { return logical_operand; }
            set { SetOperand(value); }
        }

        private void SetOperand(FilterOperand operand)
        {
            logical_operand = operand;
            logic_edit.EditValue = operand;
        }

        /// <summary>
        /// Always resets the editor to the menu's first item, so assigning Menu after Operand
        /// replaces the operand shown. An empty menu throws.
        /// </summary>
        private void SetMenu(FilterPopupMenu menu)
        {
            this.menu = menu;
            logic_edit.EditValue = menu.MenuItems[0].Value;
        }

        public LogicNode()
        {
            logic_edit.ForeColor = Color.Red;
            logic_edit.QueryPopUp += new CancelEventHandler(LogicEditQueryPopUp);
            logic_edit.EditValueChanged +=
                new EventHandler(LogicEditEditValueChanged);
            NodeControls.Add(logic_edit);
        }

        /// <summary>
        /// Shows only the operands whose AllowedTypes contain LogicNode, then attaches the menu to
        /// the editor.
        /// </summary>
        private void LogicEditQueryPopUp(object sender, CancelEventArgs e)
        {
            FilterEdit sender_edit = (FilterEdit)sender;

            foreach (FilterMenuItem item in menu.MenuItems)
            {
                FilterOperand operand = (FilterOperand)item.Value;
                if (operand.AllowedTypes.Contains(typeof(LogicNode)))
                {
                    item.Visible = true;
                }
                else
                {
                    item.Visible = false;
                }
            }

            sender_edit.PopupMenu = menu;
        }

        private void LogicEditEditValueChanged(object sender, EventArgs e)
        {
            // Changes are ignored until an Operand has been assigned, since there is no target
            // object to copy into.
            if ((logic_edit.EditValue != null) && (logical_operand != null))
                logical_operand.Copy((FilterOperand)logic_edit.EditValue);
        }
    }
}
