/*
 * An empty class with no fields or properties of its own.
 */
using ServiceTool.TransferObjects;

namespace ServiceTool.TransferObjects
{
    public class ValueTO
    {
    }
}
