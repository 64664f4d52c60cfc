/*
 * Declares a backend contract whose operations are chosen by a .NET Type: build a DataTable,
 * create or clear a table, insert, update, delete or select one object, bulk insert with or
 * without a ref list of int identities, and run bulk updates, bulk deletes and raw queries that
 * return a DataSet.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data.SqlServerCe;

namespace ServiceTool.DataAccess
{
    public interface IDatabaseActions
    {
        DataTable CreateDataTable(Type type);
        void ClearTable(Type type);
        void CreateTable(Type type);
        int Insert(object obj, Type type);
        void Update(object obj, Type type);
        void Delete(object obj, Type type);
        DataSet Select(object obj, Type type);
        DataSet Select(object obj, Type type, string condition);
        void BulkInsert(IList<Object> objects, Type type, ref IList<int> identities);
        void BulkInsert(IList<Object> objects, Type type);
        void BulkUpdate(string source_query, Hashtable key_value_pairs);
        void BulkDelete(string source_query);
        DataSet Query(string query);
    }
}
