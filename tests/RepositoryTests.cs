/*
 * Runs the Repository's create, insert, bulk insert, query, update and delete calls against a
 * database in a temporary folder. The tables used are made from the Site, Node and Category types
 * and from a nested Note type. The constructor creates these tables once per test, and Dispose
 * closes the connection before deleting the folder. Rows are read back as DataTables and checked
 * column by column, and a binary column is turned back into an object through TOHelper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using ServiceTool.DataAccess;
using ServiceTool.Domain;
using ServiceTool.TransferObjects;
using Xunit;

namespace ServiceTool.Tests
{
    public class RepositoryTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly Repository repository;

        public RepositoryTests()
        {
            Directory.CreateDirectory(folder);
            repository = new Repository(Repository.Repositories.Database, folder);
            // A type's table must be created before rows of that type can be inserted, read or
            // queried.
            repository.CreateTable(typeof(Site));
            repository.CreateTable(typeof(Node));
            repository.CreateTable(typeof(Category));
        }

        public void Dispose()
        {
            // The connection is disposed first, and only then is the folder holding the database
            // deleted.
            repository.DatabaseConnection.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void RowsAreInsertedReadUpdatedAndDeleted()
        {
            Site first = new Site { Name = "Site A" };
            Site second = new Site { Name = "Site B" };
            // Insert returns the new row's key, which starts at 1 on an empty table, and the test
            // stores it on the object for the later Update and Delete.
            first.SiteId = repository.Insert(first, typeof(Site));
            second.SiteId = repository.Insert(second, typeof(Site));
            Assert.Equal(1, first.SiteId);
            Assert.Equal(2, second.SiteId);

            second.Name = "Site B'";
            // Dirty is set before the update, and the row read back afterwards shows Dirty as
            // true.
            second.Dirty = true;
            repository.Update(second, typeof(Site));
            repository.Delete(first, typeof(Site));

            DataTable sites = repository.GetTable(typeof(Site));
            Assert.Equal(1, sites.Rows.Count);
            Assert.Equal("Site B'", sites.Rows[0]["Name"]);
            Assert.Equal(true, sites.Rows[0]["Dirty"]);
            // The columns of Site's table include "Empty".
            Assert.True(repository.GetTableColumns(typeof(Site)).Contains("Empty"));
            Assert.Equal(1, repository.Query(typeof(Site), "Name LIKE 'Site B%'").Tables[0].Rows.Count);
        }

        [Fact]
        public void BulkInsertsReturnTheKeysInOrder()
        {
            IList<object> nodes = new List<object> { new Node { SiteId = 1 }, new Node { SiteId = 1 }, new Node { SiteId = 2 } };
            IList<int> keys = new List<int>();
            // BulkInsert fills the key list by reference in the order the objects were given, here
            // 1, 2 and 3.
            repository.BulkInsert(nodes, typeof(Node), ref keys);
            Assert.Equal(new[] { 1, 2, 3 }, keys);

            Guid red = Guid.NewGuid();
            Guid blue = Guid.NewGuid();
            IList<object> categories = new List<object>
            {
                new Category { CategoryId = red, Title = "Red", Filename = "categories" },
                new Category { CategoryId = blue, Title = "Blue", Filename = "categories" },
            };
            IList<Guid> guids = new List<Guid>();
            // For categories the keys are the Guids already set on the objects, returned in the
            // same order.
            repository.BulkInsert(categories, typeof(Category), ref guids);
            Assert.Equal(new[] { red, blue }, guids);

            DataTable found = repository.Query(typeof(Category), "CategoryId = '" + blue + "'").Tables[0];
            Assert.Equal("Blue", found.Rows[0]["Title"]);
            Assert.Equal(blue, found.Rows[0]["CategoryId"]);

            repository.QueryUpdateColumn(typeof(Category), "Title", "CategoryId = '" + red + "'", "Green");
            Assert.Equal(1, repository.Query(typeof(Category), "Title = 'Green'").Tables[0].Rows.Count);
            // BulkUpdate gives the values, in order, to the rows of the SELECT. Sorted by title,
            // "Blue" comes before "Green", so Blue gets "first" and Green gets "second".
            repository.BulkUpdate("SELECT * FROM Categories ORDER BY Title", "Description", new List<object> { "first", "second" });
            Assert.Equal("first", repository.Query(typeof(Category), "Title = 'Blue'").Tables[0].Rows[0]["Description"]);
            Assert.Equal("second", repository.Query(typeof(Category), "Title = 'Green'").Tables[0].Rows[0]["Description"]);
            // SqlQuery runs the raw statement, and afterwards the Nodes table has no rows.
            repository.SqlQuery("DELETE Nodes");
            Assert.Equal(0, repository.GetTable(typeof(Node)).Rows.Count);
        }

        [Fact]
        public void ABinaryColumnKeepsItsWholeValueAndMakesOnlyItsPropertysType()
        {
            repository.CreateTable(typeof(Note));
            string text = new string('x', 200);
            // A 200-character string is stored in the binary column and read back whole into a new
            // Note.
            repository.BulkInsert(new List<object> { new Note { Value = text } }, typeof(Note));
            DataTable notes = repository.GetTable(typeof(Note));
            Note note = new Note();
            TOHelper.UpdateTOFromDataSet(note, notes.Columns, notes.Rows[0]);
            Assert.Equal(text, note.Value);

            // The cell is replaced with a serialized Version. Reading it into Note must then throw
            // SerializationException rather than assign some other type to Value.
            MemoryStream other = new MemoryStream();
            new BinaryFormatter().Serialize(other, new Version(1, 2));
            notes.Rows[0]["Value"] = other.ToArray();
            Assert.Throws<SerializationException>(() => TOHelper.UpdateTOFromDataSet(note, notes.Columns, notes.Rows[0]));
        }

        /// <summary>
        /// A table named Notes with an integer key and one binary column whose property is typed
        /// object.
        /// </summary>
        [DBTable("Notes", "dbo")]
        public class Note
        {
            [DBColumn("NoteId", SqlDbType.Int, true, true, false)]
            public int NoteId { get; set; }

            [DBColumn("Value", SqlDbType.Binary, true)]
            public object Value { get; set; }
        }
    }
}
