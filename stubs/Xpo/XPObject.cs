// Stand-in for DevExpress XPO: persistent objects, their associations and the collections that
// hold them, in the in-memory store of their session.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace DevExpress.Xpo
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class AssociationAttribute : Attribute
    {
        public AssociationAttribute(string name)
        {
            Name = name;
        }

        public AssociationAttribute(string name, Type elementType) : this(name)
        {
            ElementType = elementType;
        }

        public string Name { get; private set; }
        public Type ElementType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class AggregatedAttribute : Attribute
    {
    }

    public class XPLiteObject
    {
        public XPLiteObject() : this(XpoDefault.Session)
        {
        }

        public XPLiteObject(Session session)
        {
            Session = session;
        }

        public Session Session { get; private set; }
    }

    /// <summary>
    /// A persistent object with an Oid given on its first Save. Saving and deleting reach the
    /// objects in its aggregated collections too; a saved object is reported as changed by the
    /// collections at the other end of its associations.
    /// </summary>
    public class XPObject : XPLiteObject
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly Dictionary<string, XPCollection> collections = new Dictionary<string, XPCollection>();

        public XPObject()
        {
        }

        public XPObject(Session session) : base(session)
        {
        }

        public int Oid { get; internal set; }

        public void Save()
        {
            Session.Store.Save(this);
            foreach (XPObject item in Aggregated())
            {
                item.Save();
            }
            foreach (XPCollection holder in Holders())
            {
                holder.ItemChanged(this);
            }
        }

        public void Delete()
        {
            Session.Store.Delete(this);
            foreach (XPObject item in Aggregated())
            {
                item.Delete();
            }
        }

        /// <summary>
        /// Reload does nothing in this stub, because values live only in the object, and unsaved
        /// changes stay. XPO's Reload reads the values back from the database and drops unsaved
        /// changes.
        /// </summary>
        public void Reload()
        {
        }

        protected T GetPropertyValue<T>(string propertyName)
        {
            object value;
            return values.TryGetValue(propertyName, out value) ? (T)value : default(T);
        }

        protected void SetPropertyValue<T>(string propertyName, T value)
        {
            // The value is stored without a change notice. XPO reports the change to bound
            // controls, but here a control hears of it only through ListChanged when the object is
            // saved.
            values[propertyName] = value;
        }

        protected XPCollection GetCollection(string propertyName)
        {
            XPCollection collection;
            if (!collections.TryGetValue(propertyName, out collection))
            {
                PropertyInfo property = GetType().GetProperty(propertyName);
                // A new collection starts empty and holds only the objects added to it through
                // this owner. XPO loads the associated objects from the database instead.
                collection = (XPCollection)Activator.CreateInstance(property.PropertyType, true);
                collection.Owner = this;
                collection.OwnerProperty = property;
                collections[propertyName] = collection;
            }
            return collection;
        }

        protected XPCollection<T> GetCollection<T>(string propertyName)
        {
            return (XPCollection<T>)GetCollection(propertyName);
        }

        /// <summary>The collections of the objects this one refers to by an association.</summary>
        private IEnumerable<XPCollection> Holders()
        {
            foreach (MemberInfo member in GetType().GetMembers())
            {
                AssociationAttribute attribute = member.GetCustomAttribute<AssociationAttribute>();
                if (attribute != null && (member is FieldInfo || member is PropertyInfo))
                {
                    XPObject owner = (member is FieldInfo ? ((FieldInfo)member).GetValue(this) : ((PropertyInfo)member).GetValue(this, null)) as XPObject;
                    if (owner != null)
                    {
                        foreach (XPCollection collection in owner.collections.Values.Where(c => c.OwnerProperty.GetCustomAttribute<AssociationAttribute>()?.Name == attribute.Name))
                        {
                            yield return collection;
                        }
                    }
                }
            }
        }

        private List<XPObject> Aggregated()
        {
            return collections.Values.Where(c => c.OwnerProperty.IsDefined(typeof(AggregatedAttribute), true))
                .SelectMany(c => c.Cast<XPObject>()).ToList();
        }
    }

    /// <summary>
    /// The saved objects of a type in a session, or the objects of one end of an association.
    /// Adding to an association sets the other end on the added object: its reference to the
    /// owner, or, many to many, its own collection. A bound control hears of a held object's
    /// change through ListChanged.
    /// </summary>
    public class XPCollection : CollectionBase, IBindingList
    {
        private readonly Session session;
        private readonly Type objectType;

        internal XPObject Owner { get; set; }
        internal PropertyInfo OwnerProperty { get; set; }

        internal XPCollection()
        {
        }

        public XPCollection(Session session, Type objectType)
        {
            this.session = session;
            this.objectType = objectType;
            Reload();
        }

        public void Reload()
        {
            if (session != null)
            {
                InnerList.Clear();
                InnerList.AddRange(session.Store.Snapshot(objectType));
            }
        }

        /// <summary>Not through List, which is this collection itself as a binding list.</summary>
        public int Add(object item)
        {
            int index = InnerList.Add(item);
            OnInsertComplete(index, item);
            return index;
        }

        public event ListChangedEventHandler ListChanged;

        internal void ItemChanged(object item)
        {
            int index = InnerList.IndexOf(item);
            if (index >= 0 && ListChanged != null)
            {
                ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemChanged, index));
            }
        }

        bool IBindingList.AllowEdit { get { return true; } }
        bool IBindingList.AllowNew { get { return false; } }
        bool IBindingList.AllowRemove { get { return true; } }
        bool IBindingList.IsSorted { get { return false; } }
        ListSortDirection IBindingList.SortDirection { get { return ListSortDirection.Ascending; } }
        PropertyDescriptor IBindingList.SortProperty { get { return null; } }
        bool IBindingList.SupportsChangeNotification { get { return true; } }
        bool IBindingList.SupportsSearching { get { return false; } }
        bool IBindingList.SupportsSorting { get { return false; } }
        void IBindingList.AddIndex(PropertyDescriptor property) { }
        object IBindingList.AddNew() { throw new NotSupportedException(); }
        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction) { throw new NotSupportedException(); }
        int IBindingList.Find(PropertyDescriptor property, object key) { throw new NotSupportedException(); }
        void IBindingList.RemoveIndex(PropertyDescriptor property) { }
        void IBindingList.RemoveSort() { }

        protected override void OnInsertComplete(int index, object item)
        {
            if (Owner != null)
            {
                string association = OwnerProperty.GetCustomAttribute<AssociationAttribute>().Name;
                foreach (MemberInfo member in item.GetType().GetMembers())
                {
                    AssociationAttribute attribute = member.GetCustomAttribute<AssociationAttribute>();
                    if (attribute != null && attribute.Name == association && member.Name != OwnerProperty.Name)
                    {
                        SetOtherEnd(member, item);
                    }
                }
            }
        }

        private void SetOtherEnd(MemberInfo member, object item)
        {
            PropertyInfo property = member as PropertyInfo;
            FieldInfo field = member as FieldInfo;
            object current = property != null ? property.GetValue(item, null) : field.GetValue(item);
            XPCollection other = current as XPCollection;
            if (other != null)
            {
                if (!other.InnerList.Contains(Owner))
                {
                    other.InnerList.Add(Owner);
                }
            }
            else if (property != null)
            {
                property.SetValue(item, Owner, null);
            }
            else
            {
                field.SetValue(item, Owner);
            }
        }
    }

    public class XPCollection<T> : XPCollection, IEnumerable<T>
    {
        internal XPCollection()
        {
        }

        public new IEnumerator<T> GetEnumerator()
        {
            return InnerList.Cast<T>().GetEnumerator();
        }
    }

    /// <summary>
    /// The saved objects of a type in a session, for LINQ to objects.
    /// </summary>
    public class XPQuery<T> : IEnumerable<T>
    {
        private readonly Session session;

        public XPQuery(Session session)
        {
            this.session = session;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return session.Store.Snapshot(typeof(T)).Cast<T>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
