/*
 * Defines the insert, delete and update actions for categories and filters, and the delegate
 * signatures that hand a listener the action together with the category or filter transfer object
 * it applies to.
 */
using System;
using ServiceTool.TransferObjects;

namespace ServiceTool.TransferObjects
{
    #region Action Types

    public enum CategoryActions
    {
        INSERT,
        DELETE,
        UPDATE,
    }

    public enum FilterActions
    {
        INSERT, 
        DELETE,
        UPDATE,
    }
    #endregion
    #region Event Handler Delegates
    public delegate void CategoryChangeEventHandler(CategoryActions action, CategoryTO categoryto);
    public delegate void FilterChangeEventHandler(FilterActions action, FilterTO filterto);
    #endregion
}
