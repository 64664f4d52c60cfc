using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using ServiceTool.Controls.Properties;
using DevExpress.Utils;
using Advanced.Types;

namespace ServiceTool.Controls
{
  /// <summary>
  /// The filtering panel control
  /// </summary>
  public class FilterPanel : Panel
  {
    /// <summary>
    /// Enumeration for group menu items
    /// </summary>
    private enum GroupMenuItems
    {
      AddGroup,
      DeleteGroup,
      AddCondition
    }

    /// <summary>
    /// Enumerations for operand menu items
    /// </summary>
    private enum OperandMenuItems
    {
      // Logical operands
      And,
      Or,
      NotAnd,
      NotOr,

      // Normal operands
      Equals,
      NotEqual,
      Greater,
      Less,
      GreaterOrEqual,
      LessOrEqual,
      Is,
      IsNot,
      On,
      NotOn,
      IsAfter,
      IsBefore,
      OnOrBefore,
      OnOrAfter,
    }

    /// <summary>
    /// Field assigned by SetParent alongside the control's own Parent.
    /// </summary>
    private System.Windows.Forms.Control parent;
    private System.Resources.ResourceManager resourceManager;

    private DevExpress.Utils.ImageCollection image_list;
    private FilterFilter filter = new FilterFilter();
    private FilterColumnCollection columns = new FilterColumnCollection();
    private List<FilterOperand> operands = new List<FilterOperand>();
    private List<FilterOperand> logical_operands = new List<FilterOperand>();
    /// <summary>
    /// Top-level tree nodes alternate group, logic, group, so index 0 is a group and odd indices
    /// are logic nodes.
    /// </summary>
    private EditableTreeView2 tree = new EditableTreeView2();
    
    FilterPopupMenu group_menu = new FilterPopupMenu();
    FilterPopupMenu logical_operands_menu = new FilterPopupMenu();
    FilterPopupMenu group_logical_operands_menu = new FilterPopupMenu();
    FilterPopupMenu operands_menu = new FilterPopupMenu();
    FilterPopupMenu column_menu = new FilterPopupMenu();
    /// <summary>
    /// Keyed by the registered type; Hashtable.Add throws if the same type is registered twice.
    /// </summary>
    Hashtable value_types = new Hashtable();

    /// <summary>
    /// Filter property - the actual underlying filter class
    /// </summary>
    public FilterFilter Filter
    {
      get { return (filter); }
    }

    /// <summary>
    /// Columns property
    /// </summary>
    public FilterColumnCollection Columns
    {
      get { return (columns); }
    }

    /// <summary>
    /// Sets the image colleciton to be used for the fitler panel
    /// </summary>
    public DevExpress.Utils.ImageCollection ImageList
    {
      get { return image_list; }
      set { image_list = value; }
    }


    /// <summary>
    /// Default constructor
    /// </summary>
    public FilterPanel()
    {
      Initialise();
    }

    /// <summary>
    /// Constructor with ability to set column list
    /// </summary>
    public FilterPanel(List<FilterColumn> columns)
    {
      Initialise();
      foreach(FilterColumn column in columns)
      {
        // Each Add raises ItemAdded, which rebuilds the whole column menu, so N columns rebuild it
        // N times.
        this.columns.Add( column );
      }
    }

    /// <summary>
    /// Panel initialiser
    /// </summary>
    private void Initialise()
    {
      this.resourceManager = new System.Resources.ResourceManager("ServiceTool.Controls.Resources.ServiceToolControls", typeof(FilterPanel).Assembly);
      Width = 500;
      Height = 200;
      tree.Dock = DockStyle.Top;
      BackColor = Color.White;
      // Addn some event handlers
      this.AutoScroll = true;
      // Clicking empty panel space takes focus away from any open node editor.
      Click += new EventHandler(FilterPanel_Click);

      // Add the controls
      Controls.Add(tree);

      // Initialise the operands
      InitOperands();
      // Operands must exist before CreateOperandPopups builds menu items from them.
      InitLogicalOperands();

      // Create men popups
      CreateOperandPopups();
      InitGroupMenu();

      // Attached last, so the menu is built only on later additions; the list constructor adds its
      // columns after Initialise and so still triggers it.
      columns.ItemAdded += new EventHandler(Columns_ItemAdded);
    }

    private void FilterPanel_Click(object sender, EventArgs e)
    {
      this.Focus();
    }

    /// <summary>
    /// Event called whenever a new column is added to the columns list
    /// </summary>
    private void Columns_ItemAdded(object sender, EventArgs e)
    {
      // The menu is rebuilt from the full list each time, so its item order always matches the
      // column collection.
      column_menu.Clear();
      foreach (FilterColumn column in columns)
      {
        FilterMenuItem item = new FilterMenuItem(column.DisplayText, column);
        column_menu.MenuItems.Add(item);
      }
    }

    /// <summary>
    /// Set parent form (already set as a parent in designer)
    /// </summary>
    /// <param name="parent"></param>
    private void SetParent(System.Windows.Forms.Control parent)
    {
      this.parent = parent;
      Parent = parent;
    }

    /// <summary>
    /// Initialise the operands
    /// </summary>
    private void InitOperands()
    {
      // Normal Operands
      FilterOperand oper = new FilterOperand(resourceManager.GetString("Str_Equals"), "=", (int)OperandMenuItems.Equals);
      oper.AllowedTypes.Add(typeof(int));
      oper.AllowedTypes.Add(typeof(decimal));
      oper.AllowedTypes.Add(typeof(bool));
      operands.Add(oper);

      oper = new FilterOperand(resourceManager.GetString("Str_Not_Equal"), "<>", (int)OperandMenuItems.NotEqual);
      oper.AllowedTypes.Add(typeof(int));
      oper.AllowedTypes.Add(typeof(decimal));
      oper.AllowedTypes.Add(typeof(bool));
      operands.Add(oper);

      oper = new FilterOperand(resourceManager.GetString("Str_Is_Greater"), ">", (int)OperandMenuItems.Greater);
      oper.AllowedTypes.Add(typeof(int));
      oper.AllowedTypes.Add(typeof(decimal));
      operands.Add(oper);

      oper = new FilterOperand(resourceManager.GetString("Str_Is_Less_Than"), "<", (int)OperandMenuItems.Less);
      oper.AllowedTypes.Add(typeof(int));
      oper.AllowedTypes.Add(typeof(decimal));
      operands.Add(oper);

      oper = new FilterOperand(resourceManager.GetString("Str_Is_Greater_Or_Equal"), ">=", (int)OperandMenuItems.GreaterOrEqual);
      oper.AllowedTypes.Add(typeof(int));
      oper.AllowedTypes.Add(typeof(decimal));
      operands.Add(oper);

      oper = new FilterOperand(resourceManager.GetString("Str_Is_Less_Or_Equal"), "<=", (int)OperandMenuItems.LessOrEqual);
      oper.AllowedTypes.Add(typeof(int));
      oper.AllowedTypes.Add(typeof(decimal));
      operands.Add(oper);

      oper = new FilterOperand(resourceManager.GetString("Str_Is"), "LIKE", (int)OperandMenuItems.Is);
      oper.AllowedTypes.Add(typeof(string));      
      // The open generic List<> is a marker type for keyed-combo columns, not a real value type.
      oper.AllowedTypes.Add(typeof(List<>));			// Used for keyed combos
      operands.Add(oper);

      oper = new FilterOperand(resourceManager.GetString("Str_Is_Not"), "NOT LIKE", (int)OperandMenuItems.IsNot);
      oper.AllowedTypes.Add(typeof(string));      
      oper.AllowedTypes.Add(typeof(List<>));			// Used for keyed combos
      operands.Add(oper);

      // Date operands use spaced strings so they differ from the numeric ones and FindOperand can
      // tell them apart by operand string.
      oper = new FilterOperand(resourceManager.GetString("Str_On"), " = ", (int)OperandMenuItems.On);
      oper.AllowedTypes.Add(typeof(DateTime));
      operands.Add(oper);

      oper = new FilterOperand(resourceManager.GetString("Str_Not_On"), " <> ", (int)OperandMenuItems.NotOn);
      oper.AllowedTypes.Add(typeof(DateTime));
      operands.Add(oper);

      oper = new FilterOperand(resourceManager.GetString("Str_Is_After"), " > ", (int)OperandMenuItems.IsAfter);
      oper.AllowedTypes.Add(typeof(DateTime));
      operands.Add(oper);

      oper = new FilterOperand(resourceManager.GetString("Str_Is_Before"), " < ", (int)OperandMenuItems.IsBefore);
      oper.AllowedTypes.Add(typeof(DateTime));
      operands.Add(oper);

      oper = new FilterOperand(resourceManager.GetString("Str_On_Or_Before"), " <= ", (int)OperandMenuItems.OnOrBefore);
      oper.AllowedTypes.Add(typeof(DateTime));
      operands.Add(oper);

      oper = new FilterOperand(resourceManager.GetString("Str_On_Or_After"), " >= ", (int)OperandMenuItems.OnOrAfter);
      oper.AllowedTypes.Add(typeof(DateTime));
      operands.Add(oper);
    }

    /// <summary>
    /// Initialise the logical operands
    /// </summary>
    private void InitLogicalOperands()
    {
      // Logical Operands
      FilterOperand logic = new FilterOperand(resourceManager.GetString("Str_And"), "AND", (int)OperandMenuItems.And);
      // AND and OR may join conditions inside a group or join groups; the negated forms apply only
      // between groups.
      logic.AllowedTypes.Add(typeof(GroupNode));
      logic.AllowedTypes.Add(typeof(LogicNode));
      logical_operands.Add(logic);
      logic = new FilterOperand(resourceManager.GetString("Str_Or"), "OR", (int)OperandMenuItems.Or);
      logic.AllowedTypes.Add(typeof(GroupNode));
      logic.AllowedTypes.Add(typeof(LogicNode));
      logical_operands.Add(logic);
      logic = new FilterOperand(resourceManager.GetString("Str_And_Not"), "AND NOT", (int)OperandMenuItems.NotAnd);
      logic.AllowedTypes.Add(typeof(LogicNode));
      logical_operands.Add(logic);
      logic = new FilterOperand(resourceManager.GetString("Str_Or_Not"), "OR NOT", (int)OperandMenuItems.NotOr);
      logic.AllowedTypes.Add(typeof(LogicNode));
      logical_operands.Add(logic);
    }

    /// <summary>
    /// Returns an instance of the given operand
    /// </summary>
    public FilterOperand FindOperand(string operand_string)
    {
      FilterOperand result = null;

      foreach (FilterOperand oper in operands)
      {
        // The first match wins; normal operands are searched before logical ones.
        if (oper.OperandString == operand_string)
        {
          result = oper;
          break;
        }
      }

      if (result == null)
      {
        foreach (FilterOperand oper in logical_operands)
        {
          if (oper.OperandString == operand_string)
          {
            result = oper;
            break;
          }
        }
      }

      return (result);
    }

    /// <summary>
    /// Returns an instance of the given column
    /// </summary>
    public FilterColumn FindColumn(string column_name)
    {
      FilterColumn result = null;

      foreach (FilterColumn c in columns)
      {
        if (c.ColumnName == column_name)
        {
          result = c;
          break;
        }
      }

      return (result);
    }

    /// <summary>
    /// Initialise the group menu
    /// </summary>
    private void InitGroupMenu()
    {
      FilterMenuItem item = new FilterMenuItem(resourceManager.GetString("Str_Add_Group"), GroupMenuItems.AddGroup);
      item.Click += new EventHandler(GroupMenuItem_Click);
      item.Image = Properties.Resources.AddToTree;
      group_menu.MenuItems.Add(item);

      item = new FilterMenuItem(resourceManager.GetString("Str_Delete_Group"), GroupMenuItems.DeleteGroup);
      item.Click += new EventHandler(GroupMenuItem_Click);
      item.Image = Properties.Resources.DeleteFromTree;
      group_menu.MenuItems.Add(item);

      // An item with empty text and no value acts as a separator and has no click handler.
      item = new FilterMenuItem("", null);
      group_menu.MenuItems.Add(item);

      item = new FilterMenuItem(resourceManager.GetString("Str_Add_Condition"), GroupMenuItems.AddCondition);
      item.Click += new EventHandler(GroupMenuItem_Click);
      item.Image = Properties.Resources.Condition;
      group_menu.MenuItems.Add(item);
    }

    /// <summary>
    /// Create the operand popup menu
    /// </summary>
    private void CreateOperandPopups()
    {
      FilterMenuItem item;

      foreach (FilterOperand o in operands)
			{
        item = new FilterMenuItem(o.Text, o);
        operands_menu.MenuItems.Add(item);
      }

      foreach (FilterOperand o in logical_operands)
			{
        item = new FilterMenuItem(o.Text, o);
        logical_operands_menu.MenuItems.Add(item);
			}
    }

    /// <summary>
    /// Delete a given node
    /// </summary>
    private void DeleteNode(EditableTreeNode2 node)
    {
      node.Remove();
    }

    /// <summary>
    /// Add a group to the panel.
    /// </summary>
    public void AddGroup()
    {
      GroupNode node;
      FilterGroup filter_group = null;
      int index = 0;
      int increment = 0;

      FilterGroup group = new FilterGroup();
      GroupNode group_node = new GroupNode(group, this);
      group_node.Menu = group_menu;
      group_node.LogicMenu = logical_operands_menu;
      group_node.ColumnMenu = column_menu;
      group_node.OperandMenu = operands_menu;
      group_node.Button.Click += new EventHandler(AddConditionClick);
      group_node.Deleting += new EventHandler(GroupNodeDeleting);

      // As an empty group is pointless, add one condition initially
      group_node.AddCondition();

      // Always add logical operands
      LogicNode logical_node = new LogicNode();
      logical_node.Menu = logical_operands_menu;

      // With no selection the new group is inserted at index 0 with no logic node, so it becomes
      // the first group.
      node = (GroupNode)tree.SelectedNode;
      if (node != null)
      {
        // Add the old filter group to the end of the filter
        filter_group = node.Group;

        // Store the index for future use
        index = node.Index + 1;

        // Add after
        increment = node.Index + 2;

        // Add a new operand
        FilterOperand operand = new FilterOperand(logical_operands[0]);
        logical_node.Operand = operand;
        filter.InsertAfter(filter_group, operand);

        tree.Nodes.Insert(index, logical_node);
      }

      // insert the new group beneath the old today
      filter.InsertAfter(filter_group, group);

      // Add the nodes
      tree.Nodes.Insert(increment, group_node);

      // Cause the new group to take focus
      ScrollControlIntoView( group_node );

      tree.Refresh();
    }

    /// <summary>
    /// Group node deleting event handler
    /// </summary>
    private void GroupNodeDeleting(object sender, EventArgs e)
    {
      DeleteGroup();
    }

    /// <summary>
    /// Test method
    /// </summary>
    public void DeleteTest()
    {
      DeleteNode(tree.Nodes[tree.Nodes.Count - 1]);
      DeleteNode(tree.Nodes[tree.Nodes.Count - 2]);
    }

    /// <summary>
    /// Delete the currently selected group
    /// </summary>
    private void DeleteGroup()
    {
      EditableTreeNode2 node, prevnode;
      LogicNode logic_node = null;
      GroupNode group_node = null;

      node = (GroupNode)tree.SelectedNode;

      // Deleting the first group removes it with the logic node that follows it; any other group
      // is removed with the logic node before it.
      if (node.Index == 0 && tree.Nodes.Count > 1)
      {
        logic_node = (LogicNode)tree.Nodes[1];
        group_node = (GroupNode)tree.Nodes[0];
      }
      else if (tree.Nodes.Count > 1)
      {
				logic_node = (LogicNode) tree.Nodes[node.Index - 1];
				group_node = (GroupNode) tree.Nodes[node.Index];
			}

      // The last remaining group is never deleted, because no logic node is found to go with it.
      if (group_node != null && logic_node != null)
      {
        filter.Groups.Remove(group_node.Group);
        filter.Operands.Remove(logic_node.Operand);

        // Focus moves to the node before the removed pair before the nodes are detached.
        prevnode = logic_node.PreviousNode;
        if (prevnode != null) prevnode.Focus();

        // Finally delete the nodes
        DeleteNode(group_node);
        DeleteNode(logic_node);
      }
    }

    /// <summary>
    /// Executes an event in the group menu
    /// </summary>
    private void GroupMenuItem_Click(object sender, EventArgs e)
    {
      FilterMenuItem item = (FilterMenuItem)sender;
      EditableTreeNode2 node = (GroupNode)tree.SelectedNode;

      // The value is boxed as the enum, so unboxing to int relies on the enum's int base type; the
      // separator's null value would throw here.
      switch ((int)item.Value)
      {
        case ((int)GroupMenuItems.AddGroup):
          AddGroup();
          break;

        case ((int)GroupMenuItems.DeleteGroup):
          DeleteGroup();
          break;

        case ((int)GroupMenuItems.AddCondition):
          AddCondition((GroupNode)node);
          break;
      }
    }

    /// <summary>
    /// Add a condition to the given node
    /// </summary>
    public void AddCondition(GroupNode node)
    {
      if (node != null)
	  {
		ConditionNode condition = node.AddCondition();

		// Cause the new condition to take focus
		ScrollControlIntoView( condition );
	  }
    }

    /// <summary>
    /// Add Condition Buttn Click event handler
    /// </summary>
    private void AddConditionClick(object sender, EventArgs e)
    {
      FilterButton button = (FilterButton)sender;
      AddCondition((GroupNode)button.Node);
    }

    /// <summary>
    /// Adds a given filter group
    /// </summary>
    private GroupNode AddGroupNode(FilterGroup filter_group)
    {
      GroupNode group_node = new GroupNode(filter_group, this);
      group_node.Menu = group_menu;
      group_node.LogicMenu = logical_operands_menu;
      group_node.ColumnMenu = column_menu;
      group_node.OperandMenu = operands_menu;
      group_node.Button.Click += new EventHandler(AddConditionClick);
      group_node.Deleting += new EventHandler(GroupNodeDeleting);
      tree.Nodes.Add(group_node);

      return (group_node);
    }

    /// <summary>
    /// Adds a given conditions to the panel
    /// </summary>
    private void AddConditionNodes( GroupNode group_node, List<FilterCondition> conditions )
    {
      // Add the conditions
      foreach( FilterCondition condition in conditions )
      {
        group_node.AddCondition( condition );
      }
    }

    /// <summary>
    /// Adds a given operand
    /// </summary>
    private void AddOperandNode(FilterOperand filter_operand)
    {
      LogicNode logic_node = new LogicNode();
      logic_node.Menu = logical_operands_menu;
      logic_node.Operand = filter_operand;
      tree.Nodes.Add(logic_node);
    }

    /// <summary>
    /// Adds the given filter to the panel
    /// </summary>
    public void AddFilter(FilterFilter filter_filter)
    {
      GroupNode node;
      int operand_count = 0;

      // The panel's filter is replaced, but existing tree nodes are not cleared, so this is meant
      // for an empty panel.
      this.filter = filter_filter;

      // Reset the panel's collection of filter groups
      foreach( FilterGroup filter_group in filter_filter.Groups )
      {
        node = AddGroupNode( filter_group );
        AddConditionNodes( node, filter_group.Conditions );

        // Add any operands present whilst don't break if the last filter group doesn't end with an operand
        if( filter_filter.Operands.Count > operand_count )
        {
          AddOperandNode( filter_filter.Operands[operand_count] );
          operand_count++;
        }
      }
    }

    /// <summary>
    /// Clears the 'InvalidValueInQuery' boolean of all the columns
    /// </summary>
    private void ClearInvalidUsedFlags()
    {
      foreach (FilterColumn column in columns)
      {
        column.InvalidValueInQuery = false;
      }
    }

    /// <summary>
    /// Generates the SQL Query
    /// </summary>
    public string GenerateSqlQuery()
    {
      string query = "";
      int count = 0;

      foreach (FilterGroup group in filter.Groups)
      {
        // Each group is wrapped in parentheses so logical operators between groups bind looser
        // than those inside; e.g. (A = 1 AND B = 2) OR (C > 3).
        query += "(";
        foreach (FilterCondition condition in group.Conditions)
        {
          query += condition.Column.ColumnName + " ";
          query += condition.Operand.OperandString + " ";
          query += condition.SqlValue;					// SQL Values can be strings or numbers. 
          // Conditions are compared by reference to the last one, so the joining operator is
          // written between conditions but not after the last.
          if (condition != group.Conditions[group.Conditions.Count - 1])
          {
            query += " " + group.LogicalOperand.OperandString + " ";
          }
        }
        query += ")";

        if (group != filter.Groups[filter.Groups.Count - 1])
        {
          // The n-th operator joins group n and n+1, so Operands needs at least Groups.Count - 1
          // entries.
          query += " " + filter.Operands[count].OperandString + " ";
          count++;
        }
      }

      return (query);
    }

    /// <summary>
    /// Generates the query in the format to be supplied to a DataTable.Select() method
    /// </summary>
    public string GenerateFilterQuery()
    {
      string query = "";
      int count = 0;

      foreach (FilterGroup group in filter.Groups)
      {
        query += "(";

        // Reset per group, so each group gets its own invalid-value check once per column, even if
        // the column appears in several groups.
        ClearInvalidUsedFlags();

        foreach (FilterCondition condition in group.Conditions)
        {
          // Column names are bracketed as DataTable.Select needs for names with spaces or special
          // characters.
          query += "[" + condition.Column.ColumnName + "] ";
          query += condition.Operand.OperandString + " ";
          query += condition.SqlValue;					// SQL Values can be strings or numbers. 

          // Append an anti-invalid value check for this column, if one is specified
          if (condition.Column.InvalidValue != null && columns[condition.Column.ColumnName].InvalidValueInQuery == false)
          {
            // Single quotes are doubled so the invalid value stays one string literal, e.g. O'Neil
            // becomes 'O''Neil'.
            query += " AND [" + condition.Column.ColumnName + "] <> '" + Convert.ToString(condition.Column.InvalidValue).Replace("'", "''") + "'";
            columns[condition.Column.ColumnName].InvalidValueInQuery = true;
          }
       
          if (condition != group.Conditions[group.Conditions.Count - 1])
          {
            query += " " + group.LogicalOperand.OperandString + " ";
          }
        }
        query += ")";

        if (group != filter.Groups[filter.Groups.Count - 1])
        {
          query += " " + filter.Operands[count].OperandString + " ";
          count++;
        }
      }

      return (query);
    }


    /// <summary>
    /// Registers a value type alias.
    /// ValueType is set equal to a struct containing various descriptors for this type of value.
    /// </summary>
    public void RegisterValueType( Type type, Type edit_type, int min, int max, object initial_value, string edit_mask )
    {
      // Integer limits are widened to decimal so every range-based ValueType stores its bounds in
      // one type.
      ValueType value_type = new ValueType( Convert.ToDecimal( min ), Convert.ToDecimal( max ), edit_type, initial_value, edit_mask );
      value_types.Add( type, value_type );
    }

    /// <summary>
    /// Registers a value type for the full integer range of value limits.
    /// </summary>
    public void RegisterValueType( Type type, Type edit_type, object initial_value, string edit_mask )
    {
      // Defaults the range to the full int span, -2147483648 to 2147483647.
      ValueType value_type = new ValueType( Convert.ToDecimal( int.MinValue ), Convert.ToDecimal( int.MaxValue ), edit_type, initial_value, edit_mask );
      value_types.Add( type, value_type );
    }

    /// <summary>
    /// Registers a value type for any range of value limits, including an extra optional display format parameter.
    /// </summary>
    public void RegisterValueType( Type type, Type edit_type, object initial_value, string edit_mask, string display_format )
    {
      ValueType value_type = new ValueType( edit_type, initial_value, edit_mask, display_format );
      value_types.Add( type, value_type );
    }

    /// <summary>
    /// Registers a value type for a key and value pair (list).
    /// </summary>
    public void RegisterValueType( Type type, Type edit_type, List<IndexedValue> list )
    {
      // The initial value comes from the list's first index, so the list must not be empty.
      ValueType value_type = new ValueType( list, edit_type, 0 );
      value_types.Add( type, value_type );
    }

    /// <summary>
    /// Registers a value type for true or false.
    /// </summary>
    public void RegisterValueType( Type type, Type edit_type, object initial_value )
    {
      ValueType value_type = new ValueType( edit_type, initial_value );
      value_types.Add( type, value_type );
    }


    /// <summary>
    /// Value type retrieval method.
    /// </summary>
    public ValueType GetValueType( Type type )
    {
      // Returns null for a type never registered, because a Hashtable indexer does not throw on a
      // missing key.
      return( (ValueType)value_types[type] );
    }
  }
}
