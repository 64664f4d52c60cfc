#region using...


#endregion

namespace ServiceTool.Presenter
{
    /// <summary>
    /// To encapsulate a one line GridView that can be added to a list box
    /// </summary>
    public class GridListItem
    {
        DevExpress.XtraGrid.GridControl grid_control;
        DevExpress.XtraGrid.Views.Grid.GridView grid_view;
        string text;

        /// <summary>
        /// The GridControl
        /// </summary>
        public DevExpress.XtraGrid.GridControl GridControl
        {
            get { return grid_control; }
            set { grid_control = value; }
        }
 
        /// <summary>
        /// The GridView
        /// </summary>
        public DevExpress.XtraGrid.Views.Grid.GridView GridView
        {
            get { return grid_view; }
            set { grid_view = value; }
        }

        /// <summary>
        /// The text to be displayed in the list box
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="text">text to be displayed in list box</param>
        /// <param name="grid_control">grid control of the list item</param>
        /// <param name="grid_view">grid view of the list item</param>
        public GridListItem(string text, DevExpress.XtraGrid.GridControl grid_control, DevExpress.XtraGrid.Views.Grid.GridView grid_view)
        {
            this.text = text;
            this.grid_control = grid_control;
            this.grid_view = grid_view;
        }
    }
}
