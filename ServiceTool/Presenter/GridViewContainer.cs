#region using...


#endregion

namespace ServiceTool.Presenter
{
    /// <summary>
    /// To encapsulate a GridView together with its TopRowIndex so that the index can be conveniently restored
    /// </summary>
    public class GridViewContainer
    {
        DevExpress.XtraGrid.Views.Grid.GridView grid_view;
        int top_row_index;

        /// <summary>
        /// The grid view
        /// </summary>
        public DevExpress.XtraGrid.Views.Grid.GridView GridView
        {
            get { return grid_view; }
            set { grid_view = value; }
        }

        /// <summary>
        /// The TopRowIndex
        /// </summary>
        public int TopRowIndex
        {
            get { return top_row_index; }
            set { top_row_index = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public GridViewContainer()
        {
            grid_view = new DevExpress.XtraGrid.Views.Grid.GridView();
        }
    }
}
