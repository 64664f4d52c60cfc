/*
 * Maps a Selections row holding only an integer SelectionId and SelectionValue; the properties
 * read and write the backing fields directly, and the constructor leaves both at 0.
 */
using ServiceTool.DataAccess;
using System.Data;

namespace ServiceTool.Domain
{
    [DBTable("Selections", "dbo")]
    public class Selection
    {

        public Selection()
        {
        }

        #region Properties

        private int selection_id;
        private int selection_value;

        [DBColumn("SelectionId", SqlDbType.Int, true, false, false)]
        public int SelectionId
        {
            get { return selection_id; }
            set { selection_id = value; }
        }        
        [DBColumn("SelectionValue", SqlDbType.Int, true)]
        public int SelectionValue
        {
            get { return selection_value; }
            set { selection_value = value; }
        }
        #endregion Properties
    }
}
