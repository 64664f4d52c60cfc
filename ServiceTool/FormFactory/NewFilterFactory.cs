/*
 * Two factories for the same filter dialog: the overload without an id opens it empty for a new
 * filter, and the overload with an id opens it for an existing filter.
 */
using ServiceTool.Services;

namespace ServiceTool.FormFactory
{
    public class NewFilterFactory : DialogFormFactory
    {
        public override DialogForm GetDialogForm(IServiceToolServices services)
        {
            return new ViewNewFilter(services);
        }

        public override DialogForm GetDialogForm(IServiceToolServices services, int id)
        {
            return new ViewNewFilter(services, id);
        }
    }
}
