/*
 * Builds a fresh ViewManageCategories dialog bound to the supplied services on every GetDialogForm
 * call.
 */
using System.Windows.Forms;
using ServiceTool.CommandManagement;
using ServiceTool.Services;
using ServiceTool.TransferObjects;

namespace ServiceTool.FormFactory
{
    public class ManageCategoriesFactory : DialogFormFactory
    {
        public override DialogForm GetDialogForm(IServiceToolServices services)
        {
				return new ViewManageCategories(services);
        }
    }
}
