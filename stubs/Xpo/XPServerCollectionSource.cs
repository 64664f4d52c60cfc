// Stand-in for DevExpress XPO: the rows of the table named after a class, read from the database
// of the session's connection string through the SQL Server CE stand-in.
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlServerCe;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    public class XPServerCollectionSource : IListSource
    {
        private readonly XPClassInfo classInfo;
        private readonly DataSet data = new DataSet();

        public XPServerCollectionSource(Session session, XPClassInfo classInfo)
        {
            Session = session;
            this.classInfo = classInfo;
            Reload();
        }

        public Session Session { get; private set; }
        public bool AllowNew { get; set; }
        public bool AllowEdit { get; set; }
        public bool AllowRemove { get; set; }

        public void Reload()
        {
            data.Clear();
            using (SqlCeConnection connection = new SqlCeConnection(Session.ConnectionString))
            {
                new SqlCeDataAdapter("SELECT * FROM " + classInfo.TableName, connection).Fill(data, classInfo.TableName);
            }
        }

        bool IListSource.ContainsListCollection
        {
            get { return false; }
        }

        IList IListSource.GetList()
        {
            return data.Tables[classInfo.TableName].DefaultView;
        }
    }
}
