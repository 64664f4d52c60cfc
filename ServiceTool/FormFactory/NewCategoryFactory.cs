/*
 * Creates ViewNewCategory dialogs through the DialogFormFactory interface, either from the
 * services alone or for the item identified by a Guid.
 */
using System;
using ServiceTool.Services;

namespace ServiceTool.FormFactory
{
  public class NewCategoryFactory : DialogFormFactory
  {
    public override DialogForm GetDialogForm(IServiceToolServices services)
    {
      return new ViewNewCategory(services);
    }

    public override DialogForm GetDialogForm(IServiceToolServices services, Guid id)
    {
      return new ViewNewCategory(services, id);
    }
  }
}
