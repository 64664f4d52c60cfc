/*
 * An empty XPO persistent class bound to a session the caller supplies.
 */
using DevExpress.Xpo;

namespace ServiceTool.DataClasses
{
    public class Points : XPLiteObject
    {
        public Points(Session session) : base(session)
        {
        }
    }
}
