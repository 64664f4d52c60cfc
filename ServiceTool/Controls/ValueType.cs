using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Advanced.Types;

namespace ServiceTool.Controls
{
  /// <summary>
  /// Wrapper class for defining value type information.
  /// </summary>
  public class ValueType
  {
    /// <summary>
    /// Minimum and maximum are set only by the range constructor, are boxed decimals there, and
    /// stay null otherwise.
    /// </summary>
    private object minimum;
    private object maximum;
    private object initial_value;
    private Type edit_type;
    private string edit_mask;
    private string display_format;
    private List<IndexedValue> list;

    /// <summary>
    /// Minimum value property.
    /// </summary>
    public object Minimum
    {
      get { return (minimum); }
    }

    /// <summary>
    /// Maximum value property.
    /// </summary>
    public object Maximum
    {
      get { return (maximum); }
    }

    /// <summary>
    /// Edit control class property.
    /// </summary>
    public Type EditType
    {
      get { return (edit_type); }
    }

    /// <summary>
    /// Initial Value property.
    /// </summary>
    public object InitialValue
    {
      get { return (initial_value); }
    }

    /// <summary>
    /// Edit mask property.
    /// </summary>
    public string EditMask
    {
      get { return (edit_mask); }
      set { edit_mask = value; }
    }

    /// <summary>
    /// Display format property.
    /// </summary>
    public string DisplayFormat
    {
      get { return (display_format); }
      set { display_format = value; }
    }

    /// <summary>
    /// List of key-value pairs for a combobox.
    /// </summary>
    public List<IndexedValue> List
    {
      get { return (list); }
    }


    /// <summary>
    /// Constructor for a range
    /// </summary>
    public ValueType(System.Decimal minimum, System.Decimal maximum, Type edit_type, object initial_value, string edit_mask)
    {
      this.minimum = minimum;
      this.maximum = maximum;

      this.edit_type = edit_type;

      this.initial_value = initial_value;

      this.edit_mask = edit_mask;
    }

    /// <summary>
    /// Constructor with a display format
    /// </summary>
    public ValueType(Type edit_type, object initial_value, string edit_mask, string display_format)
    {
      this.edit_type = edit_type;

      this.initial_value = initial_value;

      this.edit_mask = edit_mask;

      this.display_format = display_format;
    }

    /// <summary>
    /// Constructor for keys and values
    /// </summary>
    public ValueType(List<IndexedValue> list, Type edit_type, int initial_value)
    {
      this.list = list;
      // The initial value is always the first entry's index; the initial_value argument is not
      // used and an empty list throws.
      this.initial_value = list[0].Index;

      this.edit_type = edit_type;
    }

    /// <summary>
    /// Constructor for true and false
    /// </summary>
    public ValueType(Type edit_type, object initial_value)
    {
      // Used for true/false types, so no mask, range or list is set.
      this.initial_value = initial_value;
      this.edit_type = edit_type;
    }
  }
}
