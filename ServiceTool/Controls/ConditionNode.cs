using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using ServiceTool.Controls.Properties;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace ServiceTool.Controls
{
  /// <summary>
  /// Custom Tree Node, displays a condition group
  /// </summary>
  public class ConditionNode : EditableTreeNode2
  {
    /// <summary>
    /// The button's images are the remove pair, but the panel wires the group button's click to add
    /// a condition; this node only passes itself so a handler can find the owning node.
    /// </summary>
    private FilterButton button = new FilterButton(Properties.Resources.remove_enabled2, Properties.Resources.remove_disabled);
    private FilterEdit column_edit = new FilterEdit();
    private FilterEdit operand_edit = new FilterEdit();
    private FilterValueEdit value_edit;

    /// <summary>
    /// Value edit controls
    /// </summary>
    private IntegerEdit integer_edit = new IntegerEdit();
    private ComboBoxEdit combo_edit = new ComboBoxEdit();
    private CheckEdit check_edit = new CheckEdit();
    private TextEdit text_edit = new TextEdit();
    private DecimalEdit decimal_edit = new DecimalEdit();
    private DateEdit date_edit = new DateEdit();

    private FilterPanel filter_panel;
    private FilterPopupMenu column_menu;
    private FilterPopupMenu operand_menu;
    private FilterCondition condition;


    /// <summary>
    /// Column Edit Control
    /// </summary>
    public FilterEdit ColumnEdit
    {
      get { return (column_edit); }
    }

    /// <summary>
    /// Operand Edit Control
    /// </summary>
    public FilterEdit OperandEdit
    {
      get { return (operand_edit); }
    }

    /// <summary>
    /// Value Edit Control
    /// </summary>
    public FilterValueEdit ValueEdit
    {
      get { return (value_edit); }
    }


    /// <summary>
    /// FilterPanel property
    /// </summary>
    public FilterPanel FilterPanel
    {
      get { return (filter_panel); }
      set { filter_panel = value; }
    }

    /// <summary>
    /// ColumnMenu property
    /// </summary>
    public FilterPopupMenu ColumnMenu
    {
      set { SetColumnMenu(value); }
    }

    /// <summary>
    /// OperandMenu property
    /// </summary>
    public FilterPopupMenu OperandMenu
    {
      set { SetOperandMenu(value); }
    }

    /// <summary>
    /// Button property
    /// </summary>
    public FilterButton Button
    {
      get { return (button); }
    }

    /// <summary>
    /// Filter condition this node is based upon
    /// </summary>
    public FilterCondition Condition
    {
      get { return (condition); }
      set { condition = value; }
    }

    /// <summary>
    /// Column Menu property setting method
    /// </summary>
    private void SetColumnMenu(FilterPopupMenu menu)
    {
      column_menu = menu;
      column_menu.Width = 150;
      // Only the first column is taken as a default, and only when none was set from the
      // condition; an empty column menu throws here.
      if (column_edit.EditValue == null) column_edit.EditValue = menu.MenuItems[0].Value;
    }

    /// <summary>
    /// Operand Menu property setting method
    /// </summary>
    private void SetOperandMenu(FilterPopupMenu menu)
    {
      operand_menu = menu;
      // Operand visibility depends on condition.ValueType, so the menu must be set after the
      // condition's type is known.
      InitialiseOperandMenuItems();
    }


    /// <summary>
    /// Constructor
    /// </summary>
    public ConditionNode(FilterCondition condition, FilterPanel filter_panel)
    {
      this.condition = condition;

      // The value edit is built before the event wiring below because the handlers reference it.
      value_edit = new FilterValueEdit(filter_panel);

      button.Node = this;
      NodeControls.Add(button);

      column_edit.ForeColor = Color.Blue;
      // Events
      {
        column_edit.QueryPopUp += new System.ComponentModel.CancelEventHandler(ColumnEditQueryPopUp);
        column_edit.EditValueChanged += new EventHandler(ColumnEditEditValueChanged);
      }
      // A column with a null name is treated as "not yet chosen" and leaves the edit empty, so
      // SetColumnMenu can fill in the first column.
      if (condition.Column.ColumnName != null) column_edit.EditValue = condition.Column;

      operand_edit.ForeColor = Color.Green;
      // Events
      {
        operand_edit.QueryPopUp += new System.ComponentModel.CancelEventHandler(OperandEditQueryPopUp);
        operand_edit.EditValueChanged += new EventHandler(OperandEditEditValueChanged);
      }
      // Assigning the edit value fires OperandEditEditValueChanged, which copies the operand back
      // into the same condition.
      if (condition.Operand.Text != null) operand_edit.EditValue = condition.Operand;

      value_edit.ForeColor = Color.Gray;
      // Events
      {
        value_edit.EditValueChanged += new EventHandler(ValueEditEditValueChanged);
      }
      // NOTE: Always register sub-panels AFTER event handlers !!!
      {
        // Setting FilterPanel after the handler is attached lets the value change it may raise
        // reach ValueEditEditValueChanged and update condition.Value.
        value_edit.FilterPanel = filter_panel;
      }
      // These settings are to provide automatic adjustment of the edit width based on the actual value contained in it
      value_edit.AutoSize = true;
      value_edit.AutoSizeMode = AutoSizeMode.GrowAndShrink;

      // Assigning the stored value fires ValueEditEditValueChanged, which writes the same value
      // back and refreshes the node.
      if (condition.Value != null) value_edit.EditValue = condition.Value;

      check_edit.Text = "";
      check_edit.Width = 19;	// Smallest acceptable width before including text

      combo_edit.Properties.TextEditStyle = TextEditStyles.HideTextEditor;

      // Events
      {
        combo_edit.QueryCloseUp += new System.ComponentModel.CancelEventHandler(ComboEditQueryCloseUp);
      }

      // Buffered firing raises EditValueChanged once editing is committed rather than on every
      // keystroke in the date text.
      date_edit.Properties.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;

      // Register value edits
      value_edit.Add(integer_edit);
      value_edit.Add(combo_edit);
      value_edit.Add(check_edit);
      value_edit.Add(text_edit);
      value_edit.Add(decimal_edit);
      value_edit.Add(date_edit);

      // Node controls are added in reverse of their visual order: value, operand, column, after
      // the button.
      NodeControls.Add(value_edit);
      NodeControls.Add(operand_edit);
      NodeControls.Add(column_edit);

      Invalidated += new InvalidateEventHandler(ConditionNode_Invalidated);
    }

    /// <summary>
    /// Delete events handler
    /// </summary>
    public void Delete()
    {
      // Events
      {
        // Removing with a new delegate works because delegate equality compares target and method,
        // so these match the ones added in the constructor.
        column_edit.QueryPopUp -= new System.ComponentModel.CancelEventHandler(ColumnEditQueryPopUp);
        column_edit.EditValueChanged -= new EventHandler(ColumnEditEditValueChanged);

        operand_edit.QueryPopUp -= new System.ComponentModel.CancelEventHandler(OperandEditQueryPopUp);
        operand_edit.EditValueChanged -= new EventHandler(OperandEditEditValueChanged);

        value_edit.EditValueChanged -= new EventHandler(ValueEditEditValueChanged);

        combo_edit.QueryCloseUp -= new System.ComponentModel.CancelEventHandler(ComboEditQueryCloseUp);
      }
    }

    /// <summary>
    /// Initialises the operands present on the menu based on the value_type specified within their AllowedTypes attributes
    /// </summary>
    private void InitialiseOperandMenuItems()
    {
      bool found = false;
      Type value_type = condition.ValueType;
      FilterOperand operand;
      List<FilterOperand> visible_operands = new List<FilterOperand>();

      // First set visible items appropriately
      if (operand_menu != null)
      {
        foreach (FilterMenuItem item in operand_menu.MenuItems)
        {
          operand = (FilterOperand)item.Value;
          // AllowedTypes is matched against the exact value type; a keyed combo column must use
          // typeof(List<>) to get the LIKE operands.
          if (operand.AllowedTypes.Contains(value_type))
          {
            visible_operands.Add(operand);
            item.Visible = true;
          }
          else
          {
            item.Visible = false;
          }
        }

        // Then ensure the current value is a valid type (or set to the first operand type if not)
        operand = (FilterOperand)operand_edit.EditValue;
        foreach (FilterOperand op in visible_operands)
        {
          // Operands are compared by display text, not by reference, because the edit holds a copy
          // of the menu's operand.
          if (operand != null && op.Text == operand.Text) found = true;
        }

        if (found == false)
        {
          // A copy is stored so later edits to the condition's operand never alter the shared menu
          // item; this throws if no operand allows the value type.
          operand_edit.EditValue = new FilterOperand(visible_operands[0]);
        }
      }
    }

    /// <summary>
    /// Combo edit close up event handler
    /// </summary>
    private void ComboEditQueryCloseUp(object sender, System.ComponentModel.CancelEventArgs e)
    {
      System.Drawing.Size size = combo_edit.CalcBestSize();
      // Resizes the combo to fit the newly chosen item's text.
      combo_edit.Width = size.Width;
    }

    /// <summary>
    /// Condition node invalidation event
    /// </summary>
    private void ConditionNode_Invalidated(object sender, InvalidateEventArgs e)
    {
    }

    /// <summary>
    /// Column Edit query popup event.
    /// Set appropriate column menu
    /// </summary>
    private void ColumnEditQueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
    {
      FilterEdit col_edit = (FilterEdit)sender;
      // The menu is attached at popup time so all condition nodes can share the single column menu
      // owned by the panel.
      col_edit.PopupMenu = column_menu;
    }

    /// <summary>
    /// Column Edit EditValueChanged event.
    /// By changing the column, the underlying value type is changed and the operand popupmenu re-initialised accordingly
    /// </summary>
    private void ColumnEditEditValueChanged(object sender, EventArgs e)
    {
      if (column_edit.EditValue != null)
      {
        FilterColumn column = (FilterColumn)column_edit.EditValue;
        // The column is copied into the condition rather than referenced, so the condition keeps
        // its own column data.
        condition.Column.Copy(column);
        condition.ValueType = column.DatabaseType;

        // The value type must be updated first because operand visibility is filtered on it.
        InitialiseOperandMenuItems();

        value_edit.Type = column.Type;
        // Changing the type may swap the edit control, so the current value is validated against
        // the new type.
        value_edit.Validate();
      }
    }

    /// <summary>
    /// Operand Edit query popup event.
    /// Set appropriate operand menu
    /// </summary>
    private void OperandEditQueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
    {
      FilterEdit oper_edit = (FilterEdit)sender;
      // Rechecked on every popup because the shared menu's item visibility was last set by
      // whichever node opened it.
      InitialiseOperandMenuItems();
      oper_edit.PopupMenu = operand_menu;
    }

    /// <summary>
    /// Operand Edit EditValueChanged event
    /// </summary>
    private void OperandEditEditValueChanged(object sender, EventArgs e)
    {
      if (operand_edit.EditValue != null)
      {
        // Copied into the condition's own operand instead of replacing it, so references to
        // condition.Operand stay valid.
        condition.Operand.Copy((FilterOperand)operand_edit.EditValue);
      }
    }

    /// <summary>
    /// Value Edit EditValueChanged event
    /// </summary>
    private void ValueEditEditValueChanged(object sender, EventArgs e)
    {
      condition.Value = value_edit.EditValue;

      // Repaints so the auto-sized value edit and the node layout follow the new value width.
      this.Refresh();
    }
  }
}
