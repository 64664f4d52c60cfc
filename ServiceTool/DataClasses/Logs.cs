/*
 * Declares three XPO lite persistent classes that declare no properties of their own.
 */
using DevExpress.Xpo;

namespace ServiceTool.DataClasses
{
    public class Logs : XPLiteObject
    {
        public Logs()
            : base()
        { }
    }

    public class Histories : XPLiteObject
    {
        public Histories()
            : base()
        { }
    }

    public class Points : XPLiteObject 
    {
        /// <summary>
        /// Binds each Points object to the given Session, while Logs and Histories use XPO's
        /// default session.
        /// </summary>
        public Points(Session session)
            : base(session) 
        { }
    }
}
