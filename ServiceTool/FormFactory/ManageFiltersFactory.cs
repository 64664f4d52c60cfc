/*
 * Builds a fresh ViewManageFilters dialog bound to the supplied services on every GetDialogForm
 * call.
 */
using System.Windows.Forms;
using ServiceTool.CommandManagement;
using ServiceTool.Services;
using ServiceTool.TransferObjects;

namespace ServiceTool.FormFactory
{
    public class ManageFiltersFactory : DialogFormFactory
    {
        public override DialogForm GetDialogForm(IServiceToolServices services)
        {
				return new ViewManageFilters(services);
        }
    }
}
