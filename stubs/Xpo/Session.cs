// Stand-in for DevExpress XPO, which no registry serves. The database is made anew at every start
// and nothing reads XPO's objects with SQL, so the objects live in an in-memory store that every
// session of one connection string shares. Only the members ServiceTool calls are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    public static class XpoDefault
    {
        private static Session session;

        public static string ConnectionString { get; set; }

        /// <summary>
        /// The session of the current connection string, made anew when that string changes.
        /// </summary>
        public static Session Session
        {
            get
            {
                if (session == null || session.ConnectionString != ConnectionString)
                {
                    session = new Session();
                }
                return session;
            }
        }
    }

    /// <summary>
    /// The saved objects of one connection string, each with its Oid.
    /// </summary>
    internal class ObjectStore
    {
        private static readonly Dictionary<string, ObjectStore> stores = new Dictionary<string, ObjectStore>();
        private readonly List<XPObject> objects = new List<XPObject>();
        private int lastOid;

        internal static ObjectStore For(string connectionString)
        {
            lock (stores)
            {
                ObjectStore store;
                if (!stores.TryGetValue(connectionString ?? "", out store))
                {
                    store = new ObjectStore();
                    stores[connectionString ?? ""] = store;
                }
                return store;
            }
        }

        internal void Save(XPObject item)
        {
            lock (objects)
            {
                if (!objects.Contains(item))
                {
                    item.Oid = ++lastOid;
                    objects.Add(item);
                }
            }
        }

        internal void Delete(XPObject item)
        {
            lock (objects)
            {
                objects.Remove(item);
            }
        }

        internal List<object> Snapshot(Type type)
        {
            lock (objects)
            {
                return objects.Where(type.IsInstanceOfType).Cast<object>().ToList();
            }
        }
    }

    public class Session : IDisposable
    {
        public Session()
        {
            ConnectionString = XpoDefault.ConnectionString;
        }

        internal string ConnectionString { get; private set; }

        internal ObjectStore Store
        {
            get { return ObjectStore.For(ConnectionString); }
        }

        public T FindObject<T>(CriteriaOperator criteria)
        {
            return Store.Snapshot(typeof(T)).Cast<T>().FirstOrDefault(item => criteria.Fits(item));
        }

        public void Delete(ICollection objects)
        {
            foreach (XPObject item in objects.Cast<XPObject>().ToList())
            {
                item.Delete();
            }
        }

        public XPClassInfo GetClassInfo(Type type)
        {
            return new XPClassInfo(type);
        }

        /// <summary>
        /// Deleted objects leave the store at once, and objects are never cached apart from it,
        /// so these have nothing to do.
        /// </summary>
        public void PurgeDeletedObjects()
        {
        }

        public void DropIdentityMap()
        {
        }

        public void Disconnect()
        {
        }

        public void Dispose()
        {
        }
    }
}

namespace DevExpress.Xpo.Metadata
{
    public class XPClassInfo
    {
        public XPClassInfo(Type classType)
        {
            ClassType = classType;
        }

        public Type ClassType { get; private set; }

        public string TableName
        {
            get { return ClassType.Name; }
        }
    }
}

namespace DevExpress.Xpo.DB
{
    public static class MSSqlCEConnectionProvider
    {
        public static string GetConnectionString(string database)
        {
            return "XpoProvider=MSSqlServerCE;Data Source=" + database;
        }
    }
}

namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// A criterion of the form "Property = value".
    /// </summary>
    public class CriteriaOperator
    {
        private string property;
        private string value;

        public static CriteriaOperator Parse(string criteria)
        {
            string[] parts = criteria.Split(new[] { '=' }, 2);
            return new CriteriaOperator { property = parts[0].Trim(), value = parts[1].Trim().Trim('\'') };
        }

        internal bool Fits(object item)
        {
            object actual = item.GetType().GetProperty(property).GetValue(item, null);
            return Convert.ToString(actual) == value;
        }
    }
}
