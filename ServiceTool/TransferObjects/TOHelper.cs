/*
 * Maps transfer objects to and from domain objects and data rows by reflection. The DomainObject
 * attribute names a transfer object's domain type, which GetDomainTypeFromTO reads back. Every
 * Update method pairs properties by name: TO to domain copies only into properties marked
 * DBColumn, domain to TO copies into any TO property of the same name, and a DataRow fills the
 * properties whose names match column names. Binary columns are deserialized with a binder that
 * admits only the target property's type.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using System.IO;
using ServiceTool.DataAccess;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace ServiceTool.TransferObjects
{
    /// <summary>
    /// AllowMultiple false allows at most one per class; Inherited is true, but GetDomainTypeFromTO
    /// passes false, so only an attribute declared on the class itself is seen.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class,
   AllowMultiple = false, Inherited = true)]
    public class DomainObject : Attribute
    {
        protected Type domain_type;

        public Type DomainType
        {
            set
            {
                domain_type = value;
            }

            get
            {
                return domain_type;
            }
        }

        public DomainObject(Type type)
        {
            domain_type = type;
        }
    }

    public static class TOHelper
    {
        /// <summary>
        /// Returns null when the type has no DomainObject attribute of its own. The loop keeps the
        /// last match, and since AllowMultiple is false there is at most one.
        /// </summary>
        public static Type GetDomainTypeFromTO(Type to_type)
        {
            Type type = null;
            object[] attributes = to_type.GetCustomAttributes(false);
            foreach (Attribute at in attributes)
            {
                DomainObject dat = at as DomainObject;
                if (dat != null)
                {
                    type = dat.DomainType;
                }
            }
            return type;
        }

        /// <summary>
        /// For each TO property, the same-named property is looked up first on the domain object's
        /// base type and then on its actual type. GetProperty throws AmbiguousMatchException when
        /// several properties share a name, which is why each lookup swallows exceptions. A
        /// property with no match, or without a DBColumn attribute, is skipped. Errors from
        /// SetValue, such as a type mismatch or a missing setter, propagate to the caller.
        /// </summary>
        public static void UpdateDomainFromTO(object TOInstance, object domainInstance)
        {
            PropertyInfo[] properties = TOInstance.GetType().GetProperties();
            foreach (PropertyInfo pi in properties)
            {
                PropertyInfo domainProportyInfo = null;  //Get the field by looking at the property in the base domain object class
                try
                {
                    domainProportyInfo = domainInstance.GetType().BaseType.GetProperty(pi.Name);
                }
                catch
                {
                }
                if (domainProportyInfo == null)     //If not in the base class try getting the property from the actual type
                {
                    try
                    {
                        domainProportyInfo = domainInstance.GetType().GetProperty(pi.Name);
                    }
                    catch
                    {
                    }
                }
                if (domainProportyInfo != null)
                {
                    Boolean isDBColumn = false;
                    foreach (Attribute attr in domainProportyInfo.GetCustomAttributes(true))  //Check domain property is a database column
                    {
                        if (attr is DBColumn)
                        {
                            isDBColumn = true;
                            break;
                        }
                    }
                    if (isDBColumn)
                    {
                        object value = pi.GetValue(TOInstance, null); //get value from TO property
                        try
                        {
                            domainProportyInfo.SetValue(domainInstance, value, null);   //Set domain property with value from TO
                        }
                        catch
                        {
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies every readable domain property into the same-named TO property with no DBColumn
        /// filter; for example a domain int NodeId fills PointTO.NodeId. The value is not
        /// converted, so a type mismatch or a TO property without a setter makes SetValue throw
        /// ArgumentException.
        /// </summary>
        public static void UpdateTOFromDomain(object domainInstance, object TOInstance)
        {
            PropertyInfo[] properties = domainInstance.GetType().GetProperties();
            foreach (PropertyInfo pi in properties)
            {
                PropertyInfo TOProportyInfo = TOInstance.GetType().GetProperty(pi.Name);
                if (TOProportyInfo != null)
                {
                    object value = pi.GetValue(domainInstance, null);
                    TOProportyInfo.SetValue(TOInstance, value, null);
                }
            }
        }

        /// <summary>
        /// Columns with no same-named property are ignored. A DBNull becomes null, which sets a
        /// value-type property to its default, such as 0 or false.
        /// </summary>
        public static void UpdateTOFromDataSet(object TOInstance, DataColumnCollection columns, DataRow row)
        {
            object value;
            foreach (DataColumn column in columns)
            {
                PropertyInfo TOProportyInfo = TOInstance.GetType().GetProperty(column.ColumnName);
                if (TOProportyInfo != null)
                {
                    if (row.IsNull(column))
                    {
                        value = null;
                    }
                    else if (column.DataType == typeof(byte[]))
                    {
                        // The binder makes Deserialize throw SerializationException when the
                        // stream names any type other than the property's type.
                        BinaryFormatter formatter = new BinaryFormatter();
                        formatter.Binder = new PropertyTypeBinder(TOProportyInfo.PropertyType);
                        MemoryStream ms = new MemoryStream((byte[])row[column]);
                        ms.Position = 0;
                        value = formatter.Deserialize(ms);
                    }
                    else
                    {
                        // Converts to the property's type, for example an Int32 column value 5 for
                        // a ushort property gives 5; a value outside the target range throws
                        // OverflowException.
                        value = Convert.ChangeType(row[column.ColumnName], TOProportyInfo.PropertyType);
                    }
                    TOProportyInfo.SetValue(TOInstance, value, null);
                }
            }
        }

        /// <summary>
        /// Lets the formatter make no type but that of the property a binary column fills.
        /// </summary>
        private class PropertyTypeBinder : SerializationBinder
        {
            private readonly Type property_type;

            public PropertyTypeBinder(Type property_type)
            {
                this.property_type = property_type;
            }

            /// <summary>
            /// Only the full type name is compared and the assembly name is ignored, so the type
            /// returned is always the property's already-loaded type.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName != property_type.FullName)
                    throw new SerializationException(typeName);
                return property_type;
            }
        }
    }
}
