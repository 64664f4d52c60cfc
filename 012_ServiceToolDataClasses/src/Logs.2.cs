using DevExpress.Xpo;

namespace ServiceTool.DataClasses
{
    public class Logs : XPLiteObject
    {
        public Logs() : base()
        {
        }
    }
}
