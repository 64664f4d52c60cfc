/*
 * Adds a parameterless constructor to the partial XPO persistent class Logs.
 */
using DevExpress.Xpo;

namespace ServiceTool.DataClasses
{
    public partial class Logs : XPLiteObject
    {
        public Logs() : base()
        {
        }
    }
}
