/*
 * Holds one saved filter row of the dbo.Filters table, plus two in-memory lists of groups and
 * operands that have no DBColumn tag. The InsertAfter overloads place a new group or operand by
 * the position of a chosen group, or append it when no group is chosen.
 */
using System.Collections.Generic;
using ServiceTool.DataAccess;
using System.Data;

namespace ServiceTool.Domain
{
    [DBTable("Filters", "dbo")]
    public class Filter
    {
        private int filter_id;
        private string title;
        private string description;
        private string query;
        private string filename;

        /// <summary>
        /// Both lists are created with the filter and exposed through get-only properties, so
        /// callers can change their contents but cannot replace them.
        /// </summary>
        private List<Group> groups = new List<Group>();
        private List<Operand> operands = new List<Operand>();

        public Filter() { }

        [DBColumn("FilterId", SqlDbType.Int, true, true, false)]
        public int FilterId
        {
            get
            {
                return this.filter_id;
            }
            set
            {
                this.filter_id = value;
            }
        }

        [DBColumn("Title", SqlDbType.NText, true)]
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
            }
        }

        [DBColumn("Description", SqlDbType.NText, true)]
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }

        [DBColumn("Query", SqlDbType.NText, true)]
        public string Query
        {
            get
            {
                return this.query;
            }
            set
            {
                this.query = value;
            }
        }

        [DBColumn("Filename", SqlDbType.NText, true)]
        public string Filename
        {
            get
            {
                return this.filename;
            }
            set
            {
                this.filename = value;
            }
        }

        public List<Group> Groups
        {
            get
            {
                return this.groups;
            }
        }

        public List<Operand> Operands
        {
            get
            {
                return this.operands;
            }
        }

        public void InsertAfter(Group selected_group, Group group)
        {
            if (selected_group == null)
            {
                this.groups.Add(group);
            }
            else
            {
                // The match is by reference, since Group does not overload ==. With [A, B, C] and
                // B chosen, index is 1 and X goes in at 2, giving [A, B, X, C]. A group that is
                // not in the list gives -1, so X goes to the front.
                int index = this.groups.FindIndex(
                    delegate(Group next_group)
                    {
                        return next_group == selected_group;
                    });

                this.groups.Insert(index + 1, group);
            }
        }

        public void InsertAfter(Group selected_group, Operand operand)
        {
            if (selected_group == null)
            {
                this.operands.Add(operand);
            }
            else
            {
                // The position found among groups is used directly as the index into operands, so
                // a chosen group at index 2 puts the operand at operands position 2. List.Insert
                // throws ArgumentOutOfRangeException when that index is -1 or greater than
                // operands.Count.
                int index = this.groups.FindIndex(
                    delegate(Group next_group)
                    {
                        return next_group == selected_group;
                    });

                this.operands.Insert(index, operand);
            }
        }
    } // Filter class
}
