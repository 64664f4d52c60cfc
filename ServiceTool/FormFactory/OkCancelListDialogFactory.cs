/*
 * Builds the list dialog with OK and Cancel from a header, a footer and the objects it should
 * show.
 */
using System.Collections.Generic;
using ServiceTool.Services;
using ServiceTool.TransferObjects;

namespace ServiceTool.FormFactory
{
    public class OkCancelListDialogFactory : DialogFormFactory
    {
        public override DialogForm GetDialogForm(string header, string footer, List<object> list)
        {
            return new ViewOkCancelListDialog(header, footer, list);
        }
    }
}
