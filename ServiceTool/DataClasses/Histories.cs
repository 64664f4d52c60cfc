/*
 * An empty XPO persistent class created without an explicit session.
 */
using DevExpress.Xpo;

namespace ServiceTool.DataClasses
{
    public class Histories : XPLiteObject
    {
        public Histories() : base()
        {
        }
    }
}
