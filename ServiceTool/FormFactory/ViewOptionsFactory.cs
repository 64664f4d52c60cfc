using ServiceTool.Services;

namespace ServiceTool.FormFactory
{
    /// <summary>
    /// Factory for the options dialog, built from the given services.
    /// </summary>
    public class ViewOptionsFactory : DialogFormFactory
    {
        public override DialogForm GetDialogForm(IServiceToolServices services)
        {
            return new ViewOptionsDialog(services);
        }
    }
}
