/*
 * Builds a ViewWarningListDialog from a message and a list of items to show.
 */
using System.Collections.Generic;

namespace ServiceTool.FormFactory
{
  public class WarningListDialogFactory : DialogFormFactory
  {
    public override DialogForm GetDialogForm(string text, List<object> list)
    {
      return new ViewWarningListDialog(text, list);
    }
  }
}
